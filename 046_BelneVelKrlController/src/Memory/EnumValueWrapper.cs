/*
 * Holds a KRL enum literal as text and makes sure it starts with '#'; both "RED" and "#RED" become
 * "#RED", and null, empty or whitespace input throws.
 */
using System;
using BelneVel.KrlController.Core.Memory;

namespace BelneVel.KrlController.Memory
{
    /// <summary>
    /// Internal class to set values for structures.
    /// </summary>
    internal class EnumValueWrapper : IEnumValue
    {
        public EnumValueWrapper(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(value));
            }

            Value = value.StartsWith("#") ? value : "#" + value;
        }

        public string Value { get; }

        public override string ToString()
        {
            return Value;
        }
    }
}
