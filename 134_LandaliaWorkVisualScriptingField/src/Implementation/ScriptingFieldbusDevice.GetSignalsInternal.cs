using System.Collections.Generic;
using Syritia.SignalConnection;

namespace Landalia.WorkVisual.Scripting.FieldbusConfiguration.Implementation
{
    internal partial class ScriptingFieldbusDevice
    {
        /// <summary>
        /// The signals of this device: those of its tree item and of its sub items, depth first, as connectable
        /// signals of the connection service.
        /// </summary>
        private IEnumerable<ConnectableSignal> GetSignalsInternal()
        {
            var signals = new List<IIOSignal>();
            CollectSignals(item, signals);
            return ConnectionService.GetConnectableSignalsFromOriginalSignals(signals);
        }

        private void CollectSignals(ITreeItem node, List<IIOSignal> signals)
        {
            signals.AddRange(FieldBusProvider.GetIOSignals(node));
            foreach (var child in node.SubItems)
            {
                CollectSignals(child, signals);
            }
        }
    }
}
