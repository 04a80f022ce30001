#region -- Using statements

using System;
using System.Collections.Generic;

#endregion

namespace Brimeto.Brasatec.Components.TargetConfiguration
{
    /// <summary>
    /// Implementation of <see cref="ITargetConfigurationGroup"/>.
    /// </summary>
    internal class TargetConfigurationGroup : ITargetConfigurationGroup
    {
        public string Name { get; private set; }
        public Type TargetType { get; private set; }
        /// <summary>
        /// Items holds the params array itself, not a copy. An array the caller passes explicitly
        /// stays shared, and a call with no items gives an empty array, not null.
        /// </summary>
        public IEnumerable<ITargetConfigurationItem> Items { get; private set;}

        /// <summary>
        /// Initializes a new instance of a configuration group with a given name,
        /// associated target type and a list of configuration items.
        /// </summary>
        /// <param name="name">The name of the configuration group.</param>
        /// <param name="targetType">The type of target this group of configuration items is associated with.</param>
        /// <param name="items">The collection of configuration items of the configuration group.</param>
        public TargetConfigurationGroup(string name, Type targetType, params ITargetConfigurationItem[] items)
        {
            Name = name;
            TargetType = targetType;
            Items = items;
        }

    }
}
