/*
 * Finds the signals connected to a controller port in the simulation. For a robot controller, the
 * results combine named actions from the robot's action container (for the Outputs map only) with
 * signals from the robot's signal maps. Otherwise the controller component's signal map of the
 * given name is searched. The robot controller is resolved lazily and is cleared whenever the
 * controller identifier changes. Action descriptions are grouped per port in a dictionary cached
 * per controller identification.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syritia.Components;
using Syritia.SignalConnection;
using LanviTix.FieldBus.Implementation;
using LanviTix.FieldBus.Interfaces;
using LanviTix.FieldBus.Sim.Implementation.Sim.Signal;
using LanviTix.FieldBus.Sim.Interfaces;
using LanviTix.CellDiagram.Extension;
using TelveVo.Create3D;
using ISignal = LanviTix.FieldBus.Interfaces.ISignal;

namespace LanviTix.FieldBus.Sim.Implementation
{
    internal class SimSignalManager : ISimSignalManager
    {
        /// <summary>
        /// These are the action property names read when building action descriptions and grouping
        /// actions by port.
        /// </summary>
        private const string ActionPropertyForInterface = "Interface";
        private const string ActionPropertyForPort = "Port";
        private const string ActionPropertyForUsingTool = "UsingTool";
        private const string ActionPropertyForValue = "Value";

        /// <summary>
        /// These map names fall back to the controller's digital input or output maps instead of a
        /// lookup by name.
        /// </summary>
        private readonly string[] knownSignalMaps = { "Inputs", "Outputs" };
        private readonly IApplication application;
        /// <summary>
        /// Cache keyed by controller identification that maps each port to the descriptions of the
        /// actions using it. Each entry is built once and is never rebuilt or removed by this
        /// class.
        /// </summary>
        private readonly IDictionary<string, IDictionary<int, IList<string>>> signalComponentDictionary;
        private string controllerIdent;
        private SimRobotController robotController;

        public SimSignalManager(IApplication application, string controllerIdent)
        {
            this.application = application;
            signalComponentDictionary = new Dictionary<string, IDictionary<int, IList<string>>>();
            // The assignment goes through the property setter so that the cached robot controller
            // is cleared.
            ControllerIdent = controllerIdent;
        }

        /// <summary>
        /// RobotController is resolved immediately, but both paths return lazy sequences that are
        /// evaluated only on enumeration.
        /// </summary>
        public IEnumerable<ISignal> GetSignalConnection(bool input, int port, string signalMapName)
        {
            if (RobotController != null)
            {
                return GetSignalConnectionsForRobotComponent(input, port, signalMapName);
            }

            return GetSignalConnectionsForNotRobotComponent(port, signalMapName);
        }


        private IEnumerable<ISignal> GetSignalConnectionsForRobotComponent(bool input, int port, string signalMapName)
        {
            // Action descriptions are added only for the Outputs map, and they are yielded before
            // the map connections.
            if (String.Equals(signalMapName, "Outputs"))
            {
                var behaviorSignals = GetBehaviors(port, RobotController)
                    .Where(x => x != null)
                    .Select(x => new SimActionSignal(x));
                foreach (var behaviorSignal in behaviorSignals)
                {
                    yield return behaviorSignal;
                }
            }
            // The input direction and the map name select which robot signal map is queried.
            var signals = GetExecutor(input, port, RobotController, signalMapName).Where(x => x != null);
            foreach (var signal in signals)
            {
                yield return signal;
            }
        }

        private IEnumerable<ISignal> GetSignalConnectionsForNotRobotComponent(int port, string signalMapName)
        {
            // Without a robot, the controller component's signal map behavior with the given name
            // is used; an unknown name yields no signals.
            var signalMap = application.GetSimComponent(ControllerIdent).Behaviors
                .FirstOrDefault(x => x.Type == BehaviorType.SignalMap && x.Name == signalMapName);
            if (signalMap is ISignalMap map)
            {
                var signalMapConnectedExternalDevices = map.ConnectedExternalPorts.Where(x => x.Item1 == port && x.Item2 != null);
                // Each port tuple holds the port, the external map and a KRC index. A positive
                // index produces an indexed KRC signal; otherwise a plain signal named after the
                // external map's component is produced.
                foreach (var (_, externalSignalMap, krcSignalIndex) in signalMapConnectedExternalDevices)
                {
                    yield return krcSignalIndex > 0
                        ? (ISignal)new SimComponentKrcSignal(krcSignalIndex, new DataType(IecType.BOOL, 1), externalSignalMap)
                        : new SimComponentSignal(externalSignalMap.Node.Component, new DataType(IecType.BOOL, 1), null);
                }

                // Directly connected external signals become provider-and-name pairs, with a null
                // provider when the signal has no node.
                var signalMapConnectedExternalSignals = map.ConnectedExternalSignals.Where(x => x.Item1 == port && x.Item2 != null);
                foreach (var (_, externalSignal) in signalMapConnectedExternalSignals)
                {
                    yield return new SimExternalSignal(Tuple.Create(externalSignal.Node?.Name, externalSignal.Name));
                }
            }
        }

        public string ControllerIdent
        {
            get => controllerIdent;
            private set
            {
                controllerIdent = value;
                ResetRobotController();
            }
        }

        /// <summary>
        /// Forces the next RobotController read to look the controller up again.
        /// </summary>
        public void ResetRobotController()
        {
            robotController = null;
        }

        /// <summary>
        /// Creates the controller lazily. A null result is not cached, so the lookup repeats on
        /// each access until a robot component is found.
        /// </summary>
        public SimRobotController RobotController =>
            robotController ?? (robotController = GetRobotController());

        /// <summary>
        /// Null values stay null instead of becoming an empty string.
        /// </summary>
        private static string GetValueText(object value)
        {
            if (value == null)
            {
                return null;
            }

            return value.ToString();
        }

        /// <summary>
        /// New entries are appended to the existing list for a port, so duplicate descriptions on
        /// the same port are all kept.
        /// </summary>
        private void AddSignal(IDictionary<int, IList<string>> signalsDic, int index, string signal)
        {
            if (signalsDic.TryGetValue(index, out var signalList))
            {
                signalList.Add(signal);
            }
            else
            {
                signalsDic.Add(index, new List<string> { signal });
            }
        }

        /// <summary>
        /// Only actions in the behavior named Actions whose Port property holds an int are indexed;
        /// other actions are skipped. For example, two actions with Port 3 yield key 3 with both
        /// descriptions in order.
        /// </summary>
        private IDictionary<int, IList<string>> BuildSignalDictionary(ISimComponent simComponent)
        {
            var signalsDic = new Dictionary<int, IList<string>>();
            var actionContainer =
                simComponent.Behaviors.FirstOrDefault(b =>
                    b.Type == BehaviorType.ActionDictionary && b.Name == "Actions") as
                    IActionContainer;
            if (actionContainer != null)
            {
                foreach (var childSimAction in actionContainer.Actions)
                {
                    var childP = childSimAction.Properties;
                    var portProperty = childP.FirstOrDefault(x => x.Name == ActionPropertyForPort)?.Value;
                    if (portProperty is int)
                    {
                        var port = (int)portProperty;
                        AddSignal(signalsDic, port, GetSignalString(childP, childSimAction));
                    }
                }
            }

            return signalsDic;
        }

        private IEnumerable<string> GetBehaviors(int index, SimRobotController simRobotController)
        {
            // The dictionary is built on first use for this controller and reused afterwards.
            var getSignalNamesByIndex = GetComponentSignalDictionary(simRobotController);
            if (getSignalNamesByIndex.TryGetValue(index, out var signalNamesForIndex))
            {
                foreach (var signalName in signalNamesForIndex)
                {
                    yield return signalName;
                }
            }
        }

        private IDictionary<int, IList<string>> GetComponentSignalDictionary(SimRobotController simRobotController)
        {
            if (!signalComponentDictionary.TryGetValue(simRobotController.ControllerIdentification, out var dict))
            {
                dict = BuildSignalDictionary(simRobotController.RobotComponent);
                signalComponentDictionary.Add(simRobotController.ControllerIdentification, dict);
            }

            return dict;
        }

        private IEnumerable<ISignal> GetExecutor(bool input, int index, SimRobotController simRobotController, string signalMapName)
        {
            // A controller without a robot component yields no signals.
            if (simRobotController?.RobotComponent == null)
                return Array.Empty<ISignal>();

            var signalsPorts = GetSignalMapForExternalPorts(simRobotController, input, index, signalMapName);

            var signalsSignals = GetSignalMapForExternalSignals(simRobotController, input, index, signalMapName);

            return signalsPorts.Concat(signalsSignals);
        }

        private SimRobotController GetRobotController()
        {
            if (application != null && ControllerIdent != null)
            {
                var robotComponent = application.GetSimRobotComponent(ControllerIdent);
                if (robotComponent != null)
                {
                    return new SimRobotController(ControllerIdent, robotComponent);
                }
            }

            return null;
        }

        private IEnumerable<ISignal> GetSignalMapForExternalPorts(SimRobotController simRobotController, bool input, int index, string signalMapName)
        {
            IReadOnlyCollection<Tuple<int, ISignalMap, int>> connectedExternalPorts = null;
            // For a custom map name, the robot's boolean signal map of that name is preferred.
            // Inputs, Outputs, or a name with no such map fall back to the controller's digital
            // input or output map, chosen by direction.
            if (!knownSignalMaps.Contains(signalMapName))
            {
                if (simRobotController.RobotComponent.Behaviors
                        .FirstOrDefault(x => x?.Name == signalMapName) is IBooleanSignalMap booleanSignalMap)
                {
                    connectedExternalPorts = booleanSignalMap.ConnectedExternalPorts;
                }
            }

            if (connectedExternalPorts == null)
            {
                connectedExternalPorts = input
                    ? simRobotController.SignalMapForDigitalInputSignalsConnectedExternalPorts
                    : simRobotController.SignalMapForDigitalOutputSignalsConnectedExternalPorts;
            }

            if (connectedExternalPorts == null || !connectedExternalPorts.Any())
            {
                return Array.Empty<ISignal>();
            }

            // Only tuples for this port with a non-null map are kept. A KRC index above zero, such
            // as 4, gives an indexed KRC signal; zero or less gives a plain signal named after the
            // connected component.
            return connectedExternalPorts
                .Where(x => x.Item1 == index && x.Item2 != null)
                .Select(tuple => tuple.Item3 > 0
                    ? new SimComponentKrcSignal(tuple.Item3, new DataType(IecType.BOOL, 1), tuple.Item2)
                    : new SimComponentSignal(tuple.Item2.Node.Component, new DataType(IecType.BOOL, 1), null));
        }

        private IEnumerable<ISignal> GetSignalMapForExternalSignals(SimRobotController simRobotController, bool input, int index, string signalMapName)
        {
            // Mirrors the port lookup above, but for signals connected directly rather than
            // through another map.
            IReadOnlyCollection<Tuple<int, TelveVo.Create3D.ISignal>> connectedExternalSignals = null;
            if (!knownSignalMaps.Contains(signalMapName))
            {
                if (simRobotController.RobotComponent.Behaviors
                        .FirstOrDefault(x => x?.Name == signalMapName) is IBooleanSignalMap booleanSignalMap)
                {
                    connectedExternalSignals = booleanSignalMap.ConnectedExternalSignals;
                }
            }

            if (connectedExternalSignals == null)
            {
                connectedExternalSignals = input
                    ? simRobotController.SignalMapForDigitalInputSignalsConnectedExternalSignals
                    : simRobotController.SignalMapForDigitalOutputSignalsConnectedExternalSignals;
            }

            if (connectedExternalSignals == null || !connectedExternalSignals.Any())
            {
                return Array.Empty<ISignal>();
            }

            // Each match becomes an external signal with its node's name as the provider (null
            // when it has no node) and the signal's own name.
            return connectedExternalSignals
                .Where(x => x.Item1 == index && x.Item2 != null)
                .Select(tuple => new SimExternalSignal(Tuple.Create(tuple.Item2.Node?.Name, tuple.Item2.Name)));
        }

        /// <summary>
        /// Builds a description from the value, a colon and the action name, adding the UsingTool
        /// value in parentheses, or failing that the Interface value. For example, value true,
        /// action Grip and tool Gripper1 give "True: Grip (Gripper1)".
        /// </summary>
        private string GetSignalString(IList<IProperty> properties, ISimAction action)
        {
            var valueProperty = properties.FirstOrDefault(x => x.Name == ActionPropertyForValue);
            var usingToolProperty = properties.FirstOrDefault(x => x.Name == ActionPropertyForUsingTool);
            if (usingToolProperty != null)
            {
                return $"{GetValueText(valueProperty?.Value)}: {action.Name} ({usingToolProperty.Value})";
            }

            var interfaceProperty = properties.FirstOrDefault(x => x.Name == ActionPropertyForInterface);
            if (interfaceProperty != null)
            {
                return $"{GetValueText(valueProperty?.Value)}: {action.Name} ({interfaceProperty.Value})";
            }

            return GetValueText(valueProperty?.Value) + ": " + action.Name;
        }
    }
}
