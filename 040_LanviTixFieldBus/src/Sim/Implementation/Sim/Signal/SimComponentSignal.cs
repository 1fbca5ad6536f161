/*
 * Wraps a signal tied to a simulation component, or to a bare name, as a read-only ISignal whose
 * display and selection names are the original name. Derived classes override the input direction,
 * signal type, node type and KRC flag, and may set the signal map.
 */
using System;
using TelveVo.Create3D;
using LanviTix.FieldBus.Sim.Interfaces;
using LanviTix.FieldBus.Interfaces;
using ISignal = TelveVo.Create3D.ISignal;

namespace LanviTix.FieldBus.Sim.Implementation.Sim.Signal
{
    internal class SimComponentSignal : ISimComponentSignal
    {
        public SimComponentSignal(string name, IDataType dataType, ISignal originalSignal) : this(name, dataType)
        {
            OriginalSignal = originalSignal;
        }

        /// <summary>
        /// Takes its name from the component; a null component yields a null name rather than an
        /// exception.
        /// </summary>
        public SimComponentSignal(ISimComponent simComponent, IDataType dataType, ISignal originalSignal)
            : this(simComponent?.Name, dataType) => (SimComponent, OriginalSignal) = (simComponent,
                    originalSignal);

        /// <summary>
        /// Both public constructors chain here to set the name and type before they store the
        /// component or the original signal.
        /// </summary>
        protected SimComponentSignal(string name, IDataType dataType) => (OriginalName,
            Type) = (name,
            dataType);

        public string SelectionIdentification => OriginalName;
        public string DisplayName => OriginalName;
        public virtual bool Input => false;
        public string OriginalName { get; }
        public virtual Enum.SignalType SignalType => Enum.SignalType.SimSignal;

        public bool MultiConnected => false;

        public ISimComponent SimComponent { get; }
        public IDataType Type { get; }

        public virtual NodeType NodeType => NodeType.SimSignal;

        public bool IsGrouped => false;

        /// <summary>
        /// Reports read-only for every connection site, unlike the action-based signals, which
        /// report false.
        /// </summary>
        public bool IsReadOnly(IConnectionSite connectionSite) => true;

        public bool IsSafety => false;

        public bool IsSplitted => false;

        public virtual bool IsKrcSignal => false;

        public string DisplayAddress => null;

        public ISignal OriginalSignal { get; }

        public ISignalMap SignalMap { get; protected set; }
    }
}
