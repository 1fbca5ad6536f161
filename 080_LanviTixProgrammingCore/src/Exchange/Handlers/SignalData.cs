/*
 * Captures a robot's digital I/O wiring and its action container so they can be put back on a
 * component later. Create records every external connection of the executor's input and output
 * signal maps as SignalMapEntry objects. RestoreSignalMapConnections replays those entries onto
 * the executor of the component passed in. HaveActionScriptsDifferentContent compares two action
 * containers by pairing their actions on Port and Value.
 */
using System.Collections.Generic;
using System.Linq;

using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore.Exchange.Handlers
{
    internal class SignalData
    {
        private SignalData(IList<SignalMapEntry> signalMapEntries, IActionContainer actionContainer)
        {
            this.SignalMapEntries = signalMapEntries;
            this.ActionContainer = actionContainer;
        }

        public IList<SignalMapEntry> SignalMapEntries { get; }
        public IActionContainer ActionContainer { get; }

        public static SignalData Create(ISimComponent component)
        {
            var executor = component.GetRobot().Executor;

            var inputSignals = executor.DigitalInputSignals;
            var outputSignals = executor.DigitalOutputSignals;

            var signalMapEntries = new List<SignalMapEntry>();
            // Connections are captured only when both maps exist; if either is missing, the list
            // stays empty.
            if ((inputSignals != null) && (outputSignals != null))
            {
                signalMapEntries.AddRange(StoreSignalMapConnections(inputSignals, true));
                signalMapEntries.AddRange(StoreSignalMapConnections(outputSignals, false));
            }

            // Null when the component has no action container behavior.
            var actionContainer = component.Behaviors.OfType<IActionContainer>().FirstOrDefault();

            return new SignalData(signalMapEntries, actionContainer);
        }

        public static bool HaveActionScriptsDifferentContent(IActionContainer actionContainerA, IActionContainer actionContainerB)
        {
            // Actions in A without Port or Value are ignored, so an empty container A, or one with
            // no such actions, gives false.
            foreach (var actionA in actionContainerA.Actions)
            {
                var portProperty = actionA.GetProperty("Port");
                var valueProperty = actionA.GetProperty("Value");

                if ((portProperty == null) || (valueProperty == null))
                {
                    continue;
                }

                // The property values are cast directly, so a Port that is not an int or a Value
                // that is not a bool throws InvalidCastException.
                var portA = (int)portProperty.Value;
                var valueA = (bool)valueProperty.Value;

                var matchingActionB = actionContainerB.Actions.FirstOrDefault(
                    actionB =>
                        {
                            // Actions in the second container lacking Port or Value are skipped.
                            var portPropertyB = actionB.GetProperty("Port");
                            var valuePropertyB = actionB.GetProperty("Value");
                            return (portPropertyB != null) && (valuePropertyB != null) &&
                                   (int)portPropertyB.Value == portA &&
                                   (bool)valuePropertyB.Value == valueA;
                        });

                // A difference is reported only for a matched pair whose property name sequences
                // differ in content or order. For example, A's action with names Port, Value,
                // Delay against B's Port 3, Value true action with names Port, Value returns true.
                // An action with no match in B is not counted as a difference.
                if ((matchingActionB != null) && !actionA.PropertyNames.SequenceEqual(matchingActionB.PropertyNames))
                {
                    return true;
                }
            }

            return false;
        }

        public void RestoreSignalMapConnections(ISimComponent component)
        {
            var executor = component.GetRobot().Executor;
            foreach (var signalMapEntry in this.SignalMapEntries)
            {
                // The map is chosen on the target executor through IsInputMap rather than taken
                // from the stored SignalMap, so entries apply to the component being restored.
                var signalMap = signalMapEntry.IsInputMap ? executor.DigitalInputSignals : executor.DigitalOutputSignals;
                // Entries whose port is above the target map's port count are skipped. With 16
                // ports, an entry for port 20 is dropped while port 16 is still connected.
                if (signalMap.PortCount < signalMapEntry.Port)
                {
                    continue;
                }

                // An entry holds either a direct signal or a map-and-port link; a null signal
                // means the map link is used.
                if (signalMapEntry.ConnectedSignal != null)
                {
                    signalMap.Connect(signalMapEntry.Port, signalMapEntry.ConnectedSignal);
                }
                else
                {
                    signalMap.Connect(signalMapEntry.Port, signalMapEntry.ConnectedMap, signalMapEntry.ConnectedMapPort);
                }
            }
        }

        /// <summary>
        /// Port-to-port links are collected first and port-to-signal links after. In each tuple,
        /// the first item is the port on this map.
        /// </summary>
        private static IEnumerable<SignalMapEntry> StoreSignalMapConnections(ISignalMap signalMap, bool isInputMap)
        {
            var signalMapEntries = new List<SignalMapEntry>();

            var connectedExternalPorts = signalMap.ConnectedExternalPorts;
            var connectedExternalSignals = signalMap.ConnectedExternalSignals;

            foreach (var connectedExternalPort in connectedExternalPorts)
            {
                var signalMapEntry = new SignalMapEntry
                {
                    SignalMap = signalMap,
                    Port = connectedExternalPort.Item1,
                    IsInputMap = isInputMap,
                    ConnectedMap = connectedExternalPort.Item2,
                    ConnectedMapPort = connectedExternalPort.Item3
                };

                signalMapEntries.Add(signalMapEntry);
            }

            foreach (var connectedExternalSignal in connectedExternalSignals)
            {
                var signalMapEntry = new SignalMapEntry
                {
                    SignalMap = signalMap,
                    IsInputMap = isInputMap,
                    Port = connectedExternalSignal.Item1,
                    ConnectedSignal = connectedExternalSignal.Item2
                };

                signalMapEntries.Add(signalMapEntry);
            }

            return signalMapEntries;
        }
    }

    /// <summary>
    /// One external connection of a signal map: Port on SignalMap links either to ConnectedSignal
    /// or to ConnectedMapPort on ConnectedMap, and the unused side keeps its default value.
    /// </summary>
    internal class SignalMapEntry
    {
        public ISignalMap SignalMap { get; set; }
        public int Port { get; set; }
        public bool IsInputMap { get; set; }
        public ISignal ConnectedSignal { get; set; }
        public ISignalMap ConnectedMap { get; set; }
        public int ConnectedMapPort { get; set; }
    }
}
