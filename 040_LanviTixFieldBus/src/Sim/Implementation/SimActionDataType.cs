/*
 * Describes a one-bit data type whose display text is the second item of the given string pair;
 * the first item is not used.
 */
using System;
using LanviTix.FieldBus.Interfaces;

namespace LanviTix.FieldBus.Sim.Implementation
{
    internal class SimActionDataType : IDataType
    {
        public SimActionDataType(Tuple<string, string> tuple)
        {
            DisplayText = tuple.Item2;
        }

        public string DisplayText { get; }
        public uint BitLength { get => 1; }
    }
}
