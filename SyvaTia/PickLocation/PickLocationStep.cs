/*
 * Puts PickLocationPanel on the installer page named PickLocation; BuildGUI docks it to fill the
 * page, adds it and sets the title and description.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using InstallerCommon;

namespace SyvaTia.PickLocation
{
    public class PickLocationStep : InstallerStep
    {
        PickLocationPanel _panel;

        public PickLocationStep() : base("PickLocation") {
            _panel = new PickLocationPanel();
            // Unlike EULAStep and UserAreaStep, _target is the panel from construction on, not
            // only after BuildGUI.
            _target = _panel;
        }

        public override void BuildGUI(ref List<Control> controls, out string title, out string description)
        {
            _panel.Dock = DockStyle.Fill;
            controls.Add(_panel);
            title = "Pick Installation Location";
            description = "Select the location where you would like this application to be installed";
        }
    }
}
