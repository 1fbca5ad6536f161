/*
 * Pairs a structure component name with its wrapped value; ToString uses Convert.ToString, so a
 * null value renders as an empty string.
 */
using System;
using BelneVel.KrlController.Core.Memory;

namespace BelneVel.KrlController.Memory
{
    internal class StructureElement : IStructureElementValue
    {
        public StructureElement(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; }

        public object Value { get; }

        public override string ToString()
        {
            return Convert.ToString(Value);
        }
    }
}
