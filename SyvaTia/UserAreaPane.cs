/*
 * Lets the user choose the user area folder, starting from the UserPath variable, and exposes it
 * as the UserPath field. Its validator ValidateTarget checks the text and creates the folder if it
 * is missing.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using InstallerCommon;
using System.IO;

namespace SyvaTia
{
    public partial class UserAreaPane : UserControl
    {
        public UserAreaPane()
        {
            InitializeComponent();
            // The box starts with whatever UserPath holds when the pane is built, e.g.
            // c:\oblazo\14.00 for product version 14.2.0.
            workspace_box.Text = InstallerGlobals.CustomVariables.GetVariable("UserPath").ToString();
        }

        private void browse_button_Click(object sender, EventArgs e)
        {
            using (var picker = new FolderBrowserDialog())
            {
                // The dialog is not seeded with the current text, unlike the location picker.
                picker.Description = "Select a target folder";
                picker.ShowNewFolderButton = true;

                // Cancelling leaves the box unchanged.
                if (picker.ShowDialog(this) != DialogResult.OK)
                    return;

                workspace_box.Text = picker.SelectedPath;
            }
        }

        /// <summary>
        /// Validator for UserPath. An empty box, characters from GetInvalidPathChars and a folder
        /// that cannot be created are rejected. A folder that does not exist yet is created here,
        /// before the install starts.
        /// </summary>
        public bool ValidateTarget()
        {
            string input = workspace_box.Text;

            // Only an exactly empty string is caught here; whitespace-only text goes on to the
            // checks below.
            if (input == "")
            {
                MessageBox.Show(this, "Please define your user area", InstallerGlobals.InstallerName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            char[] invalid_chars = Path.GetInvalidPathChars();

            // The characters are tested one at a time, and the first one found stops validation
            // with a message.
            foreach (char c in invalid_chars)
            {
                if (input.Contains(c))
                {
                    MessageBox.Show(this, "This path contains invalid characters!", InstallerGlobals.InstallerName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }

            try
            {
                // The folder is created during validation, so it exists even if the user then goes
                // back or cancels. Installer.BeforeCopyFiles checks for it again before files are
                // copied.
                if (!Directory.Exists(input))
                    Directory.CreateDirectory(input);
            }
            catch (Exception ex)
            {
                // The exception text is appended so the user sees the reason, such as a denied
                // access or a bad drive.
                MessageBox.Show(this, "This folder cannot be created! " + ex.Message, InstallerGlobals.InstallerName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            return true;
        }

        /// <summary>
        /// The property reads and writes the box text directly, so setting it replaces what the
        /// user typed.
        /// </summary>
        [InstallerField(Name = "UserPath", Validator = "ValidateTarget")]
        public string UserArea
        {
            get { return workspace_box.Text; }
            set { workspace_box.Text = value; }
        }
    }
}
