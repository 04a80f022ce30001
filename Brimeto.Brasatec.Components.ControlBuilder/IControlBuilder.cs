namespace Brimeto.Brasatec.Components.ControlBuilder
{
    /// <summary>
    /// Defines a control builder.
    /// </summary>
    public interface IControlBuilder
    {
        /// <summary>
        /// Indicates if the builder should build a read only control.
        /// </summary>
        bool ReadOnly { get; set; }

        /// <summary>
        /// Builds a control.
        /// </summary>
        /// <returns>The control object.</returns>
        object BuildControl();
    }
}
