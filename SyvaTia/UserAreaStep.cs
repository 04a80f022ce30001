/*
 * Puts UserAreaPane on the installer page named UserAreaStep: BuildGUI sets the title and
 * description, docks the pane to fill the page and adds it.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using InstallerCommon;

namespace SyvaTia
{
	class UserAreaStep : InstallerStep
    {
        UserAreaPane _pane;
        public UserAreaStep()
            : base("UserAreaStep")
        {
            _pane = new UserAreaPane();
            _target = this;
        }

        public override void BuildGUI(ref List<Control> controls, out string title, out string description)
        {
            title = "Select User Area";
            description = "Select the path where your User and User Lib folders will reside";

            _pane.Dock = DockStyle.Fill;

            controls.Add(_pane);

            // _target moves from the step to the pane only here, after the pane is in the controls
            // list.
            _target = _pane;
        }
    }
}
