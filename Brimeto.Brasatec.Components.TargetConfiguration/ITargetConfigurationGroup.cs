#region -- Using statements

using System;
using System.Collections.Generic;

#endregion

namespace Brimeto.Brasatec.Components.TargetConfiguration
{
    /// <summary>
    /// Interface for a target configuration group.
    /// </summary>
    public interface ITargetConfigurationGroup
    {
        /// <summary>
        /// Name of the configuration group.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Type of target the configuration group is associated with.
        /// </summary>
        Type TargetType { get; }

        /// <summary>
        /// Available configuration items.
        /// </summary>
        IEnumerable<ITargetConfigurationItem> Items { get; }

    }
}
