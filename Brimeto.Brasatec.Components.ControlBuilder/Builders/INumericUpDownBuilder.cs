namespace Brimeto.Brasatec.Components.ControlBuilder.Builders
{
    /// <summary>
    /// Defines a numeric up-down control builder.
    /// </summary>
    public interface INumericUpDownBuilder : ISimpleBindingBuilder
    {
        /// <summary>
        /// Value shown in the numeric up-down.
        /// </summary>
        double Value { get; set; }

        /// <summary>
        /// Lowest value that can be chosen.
        /// </summary>
        double MinValue { get; set; }

        /// <summary>
        /// Highest value that can be chosen.
        /// </summary>
        double MaxValue { get; set; }

        /// <summary>
        /// Number of decimal places shown.
        /// </summary>
        int DecimalPlaces { get; set; }

        /// <summary>
        /// Step of the up and down buttons.
        /// </summary>
        double Increment { get; set; }
    }
}
