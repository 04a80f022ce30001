using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using InstallerCommon;
using Ionic.Zip;

namespace SyvaTia.PickLocation
{
    public partial class PickLocationPanel : UserControl
    {
        /// <summary>
        /// Sum of uncompressed archive sizes in bytes. It stays 0 if the archive cannot be read,
        /// and the free-space check then always passes.
        /// </summary>
        long _total_space = 0;

        public PickLocationPanel()
        {
            InitializeComponent();
            location_box.Text = InstallerGlobals.InstallationLocation;

            try
            {
                // Try to open the zip archive to calculate the required space to fit it
                using (ZipFile zip = ZipFile.Read(InstallerGlobals.ArchiveFile))
                {
                    _total_space = 0;
                    foreach (ZipEntry z in zip.Entries)
                        _total_space += z.UncompressedSize;

                    space_req_label.Text = string.Format(new FileSizeFormatProvider(), "{0:fs}", _total_space);
                }
            }
            catch
            {
                // Without a readable archive the required size is unknown, so both the value and
                // its caption are hidden.
                space_req_label.Visible = false;
                label3.Visible = false;
            }

            SetAvailable();
        }

        private void SetAvailable()
        {
            // Free space is read for the drive at the root of the typed path, e.g. C:\ for
            // C:\Program Files. A path with no drive, such as a network share, shows none.
            try
            {
                DriveInfo info = new DriveInfo(Path.GetPathRoot(location_box.Text));
                space_available_label.Text = string.Format(new FileSizeFormatProvider(), "{0:fs}", info.AvailableFreeSpace);
            }
            catch (Exception)
            {
                space_available_label.Text = "";
            }
        }

        private void pick_button_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog picker = new FolderBrowserDialog())
            {
                picker.Description = "Select installation location";
                picker.SelectedPath = location_box.Text;
                picker.ShowNewFolderButton = true;

                if (picker.ShowDialog(this) != DialogResult.OK)
                    return;

                location_box.Text = picker.SelectedPath;
                SetAvailable();
            }
        }

        public bool ValidatePanel()
        {
            if (location_box.Text == "") return false;

			string release = InstallerGlobals.ProductVersion.Split('.')[0];
			// For release 14 this is oblazo\12dmodel\14.00. The same ending with a trailing
			// backslash is also accepted.
			string search_for = @"oblazo\12dmodel\"+ release + ".00";
            if (!location_box.Text.EndsWith(search_for, StringComparison.InvariantCultureIgnoreCase)
                && !location_box.Text.EndsWith(search_for + @"\", StringComparison.InvariantCultureIgnoreCase))
            {
                if (MessageBox.Show("The installation path must end with "+search_for+"!\n" +
                    "Would you like to add this now?", InstallerGlobals.InstallerName, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                {
                    return false;
                }

                // C:\Apps becomes C:\Apps\oblazo\12dmodel\14.00. Returning false keeps the user
                // on the page to see the corrected path and confirm it.
                string new_path = Path.Combine(location_box.Text, search_for);
                location_box.Text = Path.GetFullPath(new_path);

                return false;
            }

            // A relative path, a network share or a missing drive has no free space to read.
            try
            {
                DriveInfo info = new DriveInfo(Path.GetPathRoot(location_box.Text));
                if (info.AvailableFreeSpace < _total_space)
                {
                    MessageBox.Show("There is not enough space available at that location!",
                        InstallerGlobals.InstallerName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }
            catch (Exception)
            {
                MessageBox.Show("The free space at that location cannot be read! Please choose a full path on a local drive.",
                    InstallerGlobals.InstallerName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            // The global location is updated only once every check has passed.
            InstallerGlobals.InstallationLocation = location_box.Text;
            return true;
        }

        [InstallerField(Name = "InstallerLocation", Validator = "ValidatePanel")]
        public string InstallerLocation
        {
            get { return location_box.Text; }
            set { location_box.Text = value; }
        }
    }
}
