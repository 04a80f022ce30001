/*
 * Mutable holder that pairs a label text with the control builder that renders it; the factory
 * sets both properties after construction.
 */
#region -- Using statements

using Brimeto.Brasatec.Components.ControlBuilder;

#endregion

namespace Brimeto.Brasatec.Components.TargetConfiguration
{
    /// <summary>
    /// Implementation of <see cref="ITargetConfigurationItem"/>.
    /// </summary>
    internal class TargetConfigurationItem : ITargetConfigurationItem
    {
        public string Text { get; set; }
        public IControlBuilder ControlBuilder { get; set; }
    }
}
