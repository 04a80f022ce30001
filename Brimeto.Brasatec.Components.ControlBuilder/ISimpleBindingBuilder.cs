namespace Brimeto.Brasatec.Components.ControlBuilder
{
    /// <summary>
    /// Defines a simple bind control builder.
    /// </summary>
    public interface ISimpleBindingBuilder : IControlBuilder
    {
        /// <summary>
        /// Data source of the data bound property.
        /// </summary>
        object DataSource { get; set; }

        /// <summary>
        /// Member of the data source that should be used for binding.
        /// </summary>
        string DataMember { get; set; }
    }
}
