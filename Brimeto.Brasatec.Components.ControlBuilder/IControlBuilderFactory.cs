namespace Brimeto.Brasatec.Components.ControlBuilder
{
    /// <summary>
    /// Defines a control builder factory.
    /// </summary>
    public interface IControlBuilderFactory
    {
        /// <summary>
        /// Creates a control builder of a specific type.
        /// </summary>
        /// <typeparam name="TControlBuilder">Type of the control builder to create.</typeparam>
        /// <returns>A control builder.</returns>
        TControlBuilder CreateControlBuilder<TControlBuilder>() where TControlBuilder : IControlBuilder;
    }
}
