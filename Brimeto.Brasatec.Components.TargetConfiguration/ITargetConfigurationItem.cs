#region -- Using statements

using Brimeto.Brasatec.Components.ControlBuilder;

#endregion

namespace Brimeto.Brasatec.Components.TargetConfiguration
{
    /// <summary>
    /// Interface for a target configuration item.
    /// </summary>
    public interface ITargetConfigurationItem
    {
        /// <summary>
        /// Text of the configuration item.
        /// </summary>
        string Text { get; set; }

        /// <summary>
        /// Control builder of the configuration item.
        /// </summary>
        IControlBuilder ControlBuilder { get; set; }

    }
}
