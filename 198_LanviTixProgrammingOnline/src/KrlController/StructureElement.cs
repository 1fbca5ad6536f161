/*
 * Immutable name and value pair for one element of a wrapped structure.
 */
using System;
using BelneVel.KrlController.Core.Memory;

namespace LanviTix.Programming.Online.KrlController
{
    internal class StructureElement : IStructureElementValue
    {
        public StructureElement(string name, object? value)
        {
            this.Name = name;
            this.Value = value;
        }

        public string Name { get; }

        public object? Value { get; }

        public override string ToString()
        {
            // A null Value gives an empty string through Convert.ToString.
            return Convert.ToString(this.Value)!;
        }
    }
}
