/*
 * Describes one parameter: its type, limits, step, unit, default, list entries, label, visibility,
 * enabled state and child descriptions. Maximum and Minimum are IComparable, so any comparable
 * type, such as int or double, can bound the value.
 */
using System;
using System.Collections.Generic;

namespace BelneVel.Common.Technology.Commands.Contracts
{
    public interface ICommandParameterDescription
    {
        IComparable Maximum { get; set; }

        IComparable Minimum { get; set; }

        string Name { get; }

        object Step { get; set; }

        string Unit { get; set; }

        bool IsRequired { get; }

        List<ICommandParameterDescription> Children { get; set; }

        Dictionary<string, string> ListDictionary { get; set; }

        string Label { get; set; }

        Type Type { get; }

        object DefaultValue { get; set; }

        bool IsEnabled { get; set; }

        bool IsVisible { get; set; }

        object Value { get; set; }
    }
}
