/*
 * Shows the license text from eula.rtf in the package folder in a read-only box and exposes the
 * acceptance checkbox as the EulaAccepted field, whose validator ValidateEula holds the user back
 * until the box is ticked.
 */
using System.Windows.Forms;
using InstallerCommon;

namespace SyvaTia
{
    public partial class EULAPane : UserControl
    {
        public EULAPane()
        {
            InitializeComponent();
            // RichTextBox.LoadFile throws when the file is absent or unreadable, so a missing
            // eula.rtf makes constructing the pane fail.
            edit_box.LoadFile(InstallerGlobals.PackagePath + @"\eula.rtf");
        }

        [InstallerField(Name = "EulaAccepted", Validator = "ValidateEula")]
        public bool IsAccepted
        {
            get { return accept_box.Checked; }
            set { accept_box.Checked = value; }
        }

        public bool ValidateEula()
        {
            // A ticked box passes at once; otherwise the user is told why before false is
            // returned.
            if (accept_box.Checked) return true;
            MessageBox.Show("You must accept the terms and conditions before installing!",
                InstallerGlobals.InstallerName, MessageBoxButtons.OK, MessageBoxIcon.Information);
            return false;
        }
    }
}
