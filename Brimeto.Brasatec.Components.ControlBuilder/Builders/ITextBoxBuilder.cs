namespace Brimeto.Brasatec.Components.ControlBuilder.Builders
{
    /// <summary>
    /// Defines a text box control builder.
    /// </summary>
    public interface ITextBoxBuilder : ISimpleBindingBuilder
    {
        /// <summary>
        /// Text to be displayed in the text box.
        /// </summary>
        string Text { get; set; }
    }
}
