/*
 * Decides for KRC signals whether a set can be split to, or grouped into, a data type, by
 * converting the signals to connectable signals and asking the connection service.
 */
namespace LanviTix.FieldBus.Wov.Implementation.SignalLogic
{
    using System.Collections.Generic;
    using System.Linq;
    using Syritia.SignalConnection;
    using LanviTix.FieldBus.Interfaces;
    using LanviTix.FieldBus.Wov.Interfaces;
    using static LanviTix.FieldBus.Wov.Implementation.Extension.SignalsExtension;

    internal class KrcSignalLogic : ISignalLogic
    {
        private readonly ISignalConnectionService service;

        public KrcSignalLogic(ISignalConnectionService service)
        {
            this.service = service;
        }

        /// <summary>
        /// Fails on the first signal that cannot be split; an empty set returns true.
        /// </summary>
        public bool CanSplitSignals(IEnumerable<ISignal> signals, IDataType dataType)
        {
            var convertedSignals = signals.ConvertFromSignalToConnectableSignal();
            foreach (var convertedSignal in convertedSignals)
            {
                // The target is the default type for dataType's bit width, not dataType itself.
                var defaultDataTypeDestination = dataType.BitLength.GetDefaultDataTypeFromBitWidth();

                if (!this.service.CanSplitSignal(convertedSignal, defaultDataTypeDestination))
                {
                    return false;
                }
            }

            return true;
        }

        public bool CanGroupSignals(IEnumerable<ISignal> signals)
        {
            var listSignals = signals.ToList();

            // A mixed set of inputs and outputs can never be grouped.
            if (!listSignals.All(x => x.Input) && !listSignals.All(x => !x.Input))
            {
                return false;
            }

            var conSignals = listSignals.ConvertFromSignalToConnectableSignal().ToList();

            var dataType = listSignals.GetDataTypeFromSignals();

            // At least two converted signals are required, grouped into the type derived from the
            // original signals.
            return conSignals.Any() && conSignals.Count > 1 && this.service.CanGroupSignals(conSignals, dataType);
        }
    }
}
