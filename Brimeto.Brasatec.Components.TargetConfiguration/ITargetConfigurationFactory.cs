#region -- Using statements

using System.Collections.Generic;
using Brimeto.Brasatec.Components.ControlBuilder;
using Brimeto.Brasatec.Interfaces.TotalStation.Targets;

#endregion

namespace Brimeto.Brasatec.Components.TargetConfiguration
{
    /// <summary>
    /// Interface for a factory of <see cref="ITargetConfigurationGroup"/>.
    /// </summary>
    public interface ITargetConfigurationFactory
    {
        /// <summary>
        /// Creates a collection of <see cref="ITargetConfigurationGroup"/>
        /// based on a given target.
        /// </summary>
        /// <param name="target">The target to build configuration groups for.</param>
        /// <param name="controlBuilderFactory">A control builder factory. Used to build configuration items.</param>
        /// <returns>A collection of configuration groups containing configuration items for the given target.</returns>
        IEnumerable<ITargetConfigurationGroup> CreateConfigurationGroups(ITarget target, IControlBuilderFactory controlBuilderFactory);
    }
}
