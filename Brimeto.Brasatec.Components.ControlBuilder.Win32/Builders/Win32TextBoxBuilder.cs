/*
 * Builds a Windows Forms text box and can bind its Text to a member of a data source.
 */
using System;
using Brimeto.Brasatec.Components.ControlBuilder.Builders;
using WF = System.Windows.Forms;

namespace Brimeto.Brasatec.Components.ControlBuilder.Win32.Builders
{
    internal class Win32TextBoxBuilder : ITextBoxBuilder
    {
        public bool ReadOnly { get; set; }
        public string Text { get; set; }
        public object DataSource { get; set; }
        public string DataMember { get; set; }

        public object BuildControl()
        {
            // Unlike the other builders, this uses the control's own ReadOnly, so the box stays
            // enabled and its text can still be selected but not edited.
            var textBox = new WF.TextBox()
                          {
                              Text = Text,
                              ReadOnly = this.ReadOnly
                          };
            // Binding needs both a source and a non-empty member name.
            if ( null != DataSource && !String.IsNullOrEmpty( DataMember ) )
            {
                textBox.DataBindings.Add( "Text", DataSource, DataMember );
            }
            return textBox;
        }
    }
}
