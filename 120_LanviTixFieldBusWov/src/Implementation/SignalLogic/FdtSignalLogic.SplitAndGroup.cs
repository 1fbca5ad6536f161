namespace LanviTix.FieldBus.Wov.Implementation.SignalLogic
{
    using System.Collections.Generic;
    using System.Linq;
    using LanviTix.FieldBus.Interfaces;
    using LanviTix.FieldBus.Wov.Implementation.Extension;

    /// <summary>
    /// The grouping rules of FDT (bus device) signals: as for controller signals, but the signals of a
    /// group must also follow each other without a gap in the device's address space.
    /// </summary>
    internal partial class FdtSignalLogic
    {
        public bool CanSplitSignals(IEnumerable<ISignal> signals, IDataType dataType)
        {
            var defaultDataTypeDestination = dataType.BitLength.GetDefaultDataTypeFromBitWidth();
            return signals.ConvertFromSignalToConnectableSignal()
                .All(convertedSignal => this.service.CanSplitSignal(convertedSignal, defaultDataTypeDestination));
        }

        public bool CanGroupSignals(IEnumerable<ISignal> signals)
        {
            var listSignals = signals.ToList();

            // Inputs and outputs are never grouped together.
            if (!listSignals.All(x => x.Input) && !listSignals.All(x => !x.Input))
            {
                return false;
            }

            if (!CheckContinuousSignals(listSignals))
            {
                return false;
            }

            var conSignals = listSignals.ConvertFromSignalToConnectableSignal().ToList();
            return conSignals.Count > 1 && this.service.CanGroupSignals(conSignals, listSignals.GetDataTypeFromSignals());
        }
    }
}
