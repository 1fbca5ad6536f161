/*
 * Holds the metadata for one command parameter: the name and type are fixed and required at
 * construction, while bounds, step, unit, label, default, value, flags and child descriptions are
 * all settable.
 */
using System;
using System.Collections.Generic;
using BelneVel.Common.Technology.Commands.Contracts;

namespace BelneVel.Common.Technology.Commands
{
    public class CommandParameterDescription : ICommandParameterDescription
    {
        public CommandParameterDescription(string name, Type type)
        {
            // Both throw ArgumentNullException on null, so every description has a name and a
            // type.
            Name = name ?? throw new ArgumentNullException(nameof(name));
            Type = type ?? throw new ArgumentNullException(nameof(type));
        }

        public IComparable Maximum { get; set; }

        public IComparable Minimum { get; set; }

        public string Name { get; }

        public object Step { get; set; }

        public string Unit { get; set; }

        public bool IsRequired { get; set; }

        /// <summary>
        /// Starts as an empty list rather than null, though the setter can still replace it with
        /// null.
        /// </summary>
        public List<ICommandParameterDescription> Children { get; set; } = new List<ICommandParameterDescription>();

        public Dictionary<string, string> ListDictionary { get; set; }

        public string Label { get; set; }

        public Type Type { get; }

        public object DefaultValue { get; set; }

        public bool IsEnabled { get; set; } = true;

        public bool IsVisible { get; set; } = true;

        public object Value { get; set; }
    }
}
