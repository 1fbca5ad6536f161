/*
 * Gives name-only simulation signals a fixed ISignal shape. The given name serves as the original,
 * display and selection name. Every flag reports false, the display address is null, and the node
 * and signal types are both SimSignal.
 */
using System;
using LanviTix.FieldBus.Interfaces;
using LanviTix.FieldBus.Implementation;

namespace LanviTix.FieldBus.Sim.Implementation.Sim.Signal
{
    internal class SimActionSignalBase : ISignal
    {
        protected SimActionSignalBase(string name)
        {
            OriginalName = name;
            // The data type is built from a tuple that pairs the name with itself.
            Type = new SimActionDataType(Tuple.Create(name, name));
        }

        public string SelectionIdentification => OriginalName;
        public string OriginalName { get; }
        public bool MultiConnected => false;
        public IDataType Type { get; }

        public NodeType NodeType => NodeType.SimSignal;

        public bool IsGrouped => false;

        public bool IsReadOnly(IConnectionSite connectionSite) => false;

        public bool IsSafety => false;

        public bool IsSplitted => false;

        public bool IsKrcSignal => false;

        public string DisplayAddress => null;

        public string DisplayName => OriginalName;
        public Enum.SignalType SignalType => Enum.SignalType.SimSignal;
        public bool Input => false;
    }
}
