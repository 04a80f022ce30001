/*
 * Builds a Windows Forms drop-down list filled from Items, preselects SelectedItem, and can bind
 * the selection to a member of a data source.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brimeto.Brasatec.Components.ControlBuilder.Builders;
using WF = System.Windows.Forms;

namespace Brimeto.Brasatec.Components.ControlBuilder.Win32.Builders
{
    internal class Win32ComboBoxBuilder : IComboBoxBuilder
    {
        public bool ReadOnly { get; set; }
        public IList<object> Items { get; set; }
        public object SelectedItem { get; set; }
        public string DisplayMember { get; set; }
        public object DataSource { get; set; }
        public string DataMember { get; set; }
        
        public object BuildControl()
        {
            // DropDownList style stops free-text entry, so only listed items can be chosen;
            // ReadOnly disables the whole control.
            var comboBox = new WF.ComboBox()
                           {
                               DropDownStyle = WF.ComboBoxStyle.DropDownList,
                               DisplayMember = DisplayMember,
                               Enabled = !ReadOnly,
                           };
            // Items must be set before building, because ToArray on a null list throws
            // ArgumentNullException.
            comboBox.Items.AddRange( Items.ToArray() );
            // The selection is set after the items are added, since only an item already in the
            // list can be selected; an item that is not listed leaves nothing selected.
            comboBox.SelectedItem = SelectedItem;
            if ( null != DataSource && !String.IsNullOrEmpty( DataMember ) )
            {
                // The last argument turns formatting on, so the binding can convert between the
                // source value and the item.
                comboBox.DataBindings.Add( "SelectedItem", DataSource, DataMember, true );
            }
            return comboBox;
        }
    }
}
