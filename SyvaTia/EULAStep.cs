/*
 * Puts EULAPane on the installer page named EULAStep: the pane is built in the constructor, and
 * BuildGUI sets the title and description, docks the pane to fill the page and adds it.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using InstallerCommon;

namespace SyvaTia
{
    class EULAStep : InstallerStep
    {
        EULAPane _pane;
        public EULAStep()
            : base("EULAStep")
        {
            _pane = new EULAPane();
            _target = this;
        }

        public override void BuildGUI(ref List<Control> controls, out string title, out string description)
        {
            title = "oblazo Model End User License Acceptance";
            description = "Please read the terms and conditions of use for oblazo Model. Installing this product is considered acceptance of this license.";

            _pane.Dock = DockStyle.Fill;
            // _target refers to the step itself until BuildGUI runs, and to the pane from then on.
            _target = _pane;

            controls.Add(_pane);
        }
    }
}
