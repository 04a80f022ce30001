/*
 * Builds a Windows Forms check box from properties assigned before BuildControl is called, and can
 * bind its Checked state to a member of a data source.
 */
using System;
using Brimeto.Brasatec.Components.ControlBuilder.Builders;
using WF = System.Windows.Forms;

namespace Brimeto.Brasatec.Components.ControlBuilder.Win32.Builders
{
    internal class Win32CheckBoxBuilder : ICheckBoxBuilder
    {
        public bool ReadOnly { get; set; }
        public bool Checked { get; set; }
        public string Text { get; set; }
        public object DataSource { get; set; }
        public string DataMember { get; set; }
        
        public object BuildControl()
        {
            // CheckBox has no ReadOnly property, so read-only is shown by disabling the control
            // instead.
            var checkBox = new WF.CheckBox()
                           {
                               Text = Text,
                               Checked = Checked,
                               Enabled = !ReadOnly,
                           };
            // Binding is added only when both a source and a non-empty member name are set;
            // otherwise the box keeps the initial Checked value.
            if ( null != DataSource && !String.IsNullOrEmpty( DataMember ) )
            {
                checkBox.DataBindings.Add( "Checked", DataSource, DataMember );
            }
            return checkBox;
        }
    }
}
