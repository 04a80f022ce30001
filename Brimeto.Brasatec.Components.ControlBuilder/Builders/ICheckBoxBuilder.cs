namespace Brimeto.Brasatec.Components.ControlBuilder.Builders
{
    /// <summary>
    /// Defines a check box control builder.
    /// </summary>
    public interface ICheckBoxBuilder : ISimpleBindingBuilder
    {
        /// <summary>
        /// Indicates if the check box is checked.
        /// </summary>
        bool Checked { get; set; }

        /// <summary>
        /// Text to be displayed for the check box.
        /// </summary>
        string Text { get; set; }
    }
}
