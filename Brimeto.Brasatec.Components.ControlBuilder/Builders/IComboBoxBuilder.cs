using System.Collections.Generic;

namespace Brimeto.Brasatec.Components.ControlBuilder.Builders
{
    /// <summary>
    /// Defines a combo box control builder.
    /// </summary>
    public interface IComboBoxBuilder : ISimpleBindingBuilder
    {
        /// <summary>
        /// Items to be shown in the combo box.
        /// </summary>
        IList<object> Items { get; set; }

        /// <summary>
        /// Selected item of the combo box.
        /// </summary>
        object SelectedItem { get; set; }

        /// <summary>
        /// Member of a data source that should be displayed in the combo box.
        /// </summary>
        string DisplayMember { get; set; }
    }
}
