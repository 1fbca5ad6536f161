/*
 * Exposes a simulation component to the field bus I/O mapping as a node tree, reports its existing
 * signal connections, and creates or removes connections by handing each signal pair to the
 * connect-logic manager. One instance serves as signal manager, node provider and connections
 * manager, and returns itself from the Get...Manager and GetNodeProvider methods. The controller
 * ident held by the sim signal manager selects which world component is shown and acted on. After
 * Connect or DeleteConnections, OnContentChanged resets the robot controller and publishes a
 * content-changed event. Grouping, splitting, modifying and the tech-packet variants return false,
 * yield nothing or do nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Syritia.ObjectStore;
using Caliburn.Micro;
using LanviTix.CellDiagram.Extension;
using LanviTix.FieldBus.Behavior;
using LanviTix.FieldBus.Enum;
using LanviTix.FieldBus.Extensions;
using LanviTix.FieldBus.Infrastructure;
using LanviTix.FieldBus.Interfaces;
using LanviTix.FieldBus.Sim.Implementation.Extension;
using LanviTix.FieldBus.Sim.Implementation.Sim.Signal;
using LanviTix.FieldBus.Sim.Interfaces;
using LanviTix.FieldBus.UI.IoMapping.Interface;
using LanviTix.FieldBus.UI.IoMapping.ViewModel;
using LanviTix.FieldBus.UI.IoMapping.ViewModel.Selection;
using TelveVo.Create3D;
using TelveVo.UX.Shared;
using ISignal = LanviTix.FieldBus.Interfaces.ISignal;

namespace LanviTix.FieldBus.Sim.Implementation
{
	internal class SimConnectionManager : ISimFieldBusProvider, IFieldBusProvider, IPlugin, INodeProvider, IConnectionsManager, ISignalManager
	{
		private readonly IApplication application;
		private readonly IEventAggregator eventAggregator;
		private readonly IPlugAndPlayHelper helper;
		private readonly ISimConnectLogicManager simConnectLogicManager;
		/// <summary>
		/// Not readonly because SetSimSignalManager can replace it; its ControllerIdent decides
		/// which component GetNodes and SimComponent use.
		/// </summary>
		private ISimSignalManager simSignalManager;

		public SimConnectionManager(IApplication application,
			IEventAggregator eventAggregator,
			IPlugAndPlayHelper helper,
			ISimSignalManager simSignalManager,
			ISimConnectLogicManager simConnectLogicManager)
		{
			this.application = application;
			this.eventAggregator = eventAggregator;
			this.helper = helper;
			this.simSignalManager = simSignalManager;
			this.simConnectLogicManager = simConnectLogicManager;
		}
		/// <summary>
		/// Signals are paired by position, left i with right i. Counts that differ, or any
		/// IProjectFdtSignal on either side, reject the whole batch; otherwise every pair must pass
		/// the private per-pair check. Example: left [a, b] and right [c] gives 2 != 1 and returns
		/// false. Two empty lists return true.
		/// </summary>
		public bool CanConnect(IEnumerable<ISignal> signalsLeft, IEnumerable<ISignal> signalsRight, ISimComponent simComponentLeft, ISimComponent simComponentRight)
		{

			var anyStiSignalExist = (signalsLeft.Any(x => x is IProjectFdtSignal) || signalsRight.Any(x => x is IProjectFdtSignal));

			if (signalsLeft.Count() != signalsRight.Count() || anyStiSignalExist)
			{
				return false;
			}
			for (int i = 0; i < signalsLeft.Count(); i++)
			{
				if (!CanConnect(signalsLeft.ElementAt(i), signalsRight.ElementAt(i), simComponentLeft, simComponentRight))
				{
					return false;
				}
			}
			return true;
		}
		public bool CanConnectTechPacketAndFdtSignals(IEnumerable<ISignal> signalsLeft, IEnumerable<ISignal> signalsRight, ISimComponent simComponentLeft, ISimComponent simComponentRight)
		{
			return false;
		}
		public bool CanConnectTechPacketAndKrcSignals(IEnumerable<ISignal> signalsLeft, IEnumerable<ISignal> signalsRight, ISimComponent simComponentLeft, ISimComponent simComponentRight)
		{
			return false;
		}
		/// <summary>
		/// The whole batch is validated first, so either every pair is connected or none is; a
		/// rejected batch returns without publishing the change event.
		/// </summary>
		public void Connect(IEnumerable<ISignal> signalsLeft, IEnumerable<ISignal> signalsRight, ISimComponent simComponentLeft, ISimComponent simComponentRight)
		{
			if (!CanConnect(signalsLeft, signalsRight, simComponentLeft, simComponentRight))
			{
				return;
			}
			for (int i = 0; i < signalsLeft.Count(); i++)
			{
				Connect(signalsLeft.ElementAt(i), signalsRight.ElementAt(i), simComponentLeft, simComponentRight);
			}
			// Runs once after all pairs. It also runs for two empty lists, because the batch check
			// returns true for them.
			OnContentChanged();
		}
		public void ConnectTechPacketAndFdtSignals(IEnumerable<ISignal> signalsLeft, IEnumerable<ISignal> signalsRight, ISimComponent simComponentLeft, ISimComponent simComponentRight)
		{
		}
		public void ConnectTechPacketAndKrcSignals(IEnumerable<ISignal> signalsLeft, IEnumerable<ISignal> signalsRight, ISimComponent simComponentLeft, ISimComponent simComponentRight)
		{
		}
		/// <summary>
		/// For each connection, two component signals use the non-robot disconnect and skip the KRC
		/// checks. Otherwise both-KRC and A-only-KRC ends choose their disconnect; a connection
		/// with only SignalB as KRC reaches neither disconnect call.
		/// </summary>
		public void DeleteConnections(IEnumerable<IConnection> connections)
		{
			foreach (var connection in connections)
			{
				var signalLeft = connection.SignalA as ISimComponentSignal;
				if (signalLeft != null)
				{
					var signalRight = connection.SignalB as ISimComponentSignal;
					if (signalRight != null)
					{
						simConnectLogicManager.DisconnectTwoNotRobotSignals(helper, signalLeft, signalRight);
						continue;
					}

				}
				if (connection.SignalA.IsKrcSignal && connection.SignalB.IsKrcSignal)
				{
					// The KRC disconnects receive the SimComponent property, the component
					// matching the controller ident, and not a component taken from the
					// connection.
					simConnectLogicManager.DisconnectTwoKrcSignals(SimComponent, connection);
				}
				else if (connection.SignalA.IsKrcSignal)
				{
					simConnectLogicManager.DisconnectRobotWithNotRobotSignal(SimComponent, connection);
				}
			}
			// Published once per call, even if no connection matched a branch.
			OnContentChanged();
		}
		/// <summary>
		/// Analog signals yield nothing. A component signal with an original signal first yields
		/// one SimConnection per signal the helper reports as connected to it. Every non-analog
		/// signal then also yields the sim signal manager's connections, looked up by its Input
		/// flag, KRC index and map name. A single signal can therefore produce results from both
		/// sources.
		/// </summary>
		public IEnumerable<IConnection> GetConnections(PanelPositionType panelPositionType, ISignal signal)
		{
			if (signal.SignalType == SignalType.Analog)
			{
				yield break;
			}

			var connectionSignal = signal as ISimComponentSignal;
			if (connectionSignal != null)
			{
				var originalSignal = connectionSignal.OriginalSignal;
				if (originalSignal != null)
				{
					// These three lists are output buffers filled by GetSignalConnectionInterface;
					// only the signals list is read afterwards.
					IList<ISimInterface> endPoints = new List<ISimInterface>();
					IList<TelveVo.Create3D.ISignal> signals = new List<TelveVo.Create3D.ISignal>();
					IList<ISimInterface> interfaces = new List<ISimInterface>();
					if (helper.IsSignalConnected(originalSignal) && helper.GetSignalConnectionInterface(originalSignal, endPoints, signals, interfaces))
					{
						foreach (var otherSignal in signals)
						{
							yield return new SimConnection(originalSignal, otherSignal);
						}
					}
				}
			}

			foreach (var otherSignal in simSignalManager.GetSignalConnection(signal.Input, signal.GetKrcIndex(), signal.GetSignalMapName()))
			{
				yield return new SimConnection(signal.Input, signal.GetKrcIndex(), otherSignal);
			}

		}
		/// <summary>
		/// The node is flattened to KRC base signals through this instance's GetKrcBaseSignals, so
		/// only digital KRC signals contribute. Each is looked up under the map name derived from
		/// the node itself.
		/// </summary>
		public IEnumerable<IConnection> GetConnections(PanelPositionType panelPositionType, INode node)
		{
			var signals = GetSignalIds(node, GetSignalManager());

			foreach (var simSignal in signals)
			{
				foreach (var otherSignal in simSignalManager.GetSignalConnection(simSignal.Input, simSignal.Index, GetSignalMapName(node)))
				{
					yield return new SimConnection(simSignal.Input, simSignal.Index, otherSignal);
				}
			}
		}
		/// <summary>
		/// KRC digital input and output nodes map back to the behavior names "Inputs" and "Outputs"
		/// that GetNodeType turns into those node types. Every other node uses its own Name.
		/// </summary>
		private static string GetSignalMapName(INode node)
		{
			switch (node.BusNodeType)
			{
				case NodeType.Krc_Input_Digital:
					return "Inputs";
				case NodeType.Krc_Output_Digital:
					return "Outputs";
			}
			return node.Name;
		}
		public ISignalProvider GetSignalProvider(ISignal signal)
		{
			return null;
		}
		/// <summary>
		/// Yields at most one root node. A robot component with the ident is preferred, then any
		/// component with that ident; if neither exists, the sequence is empty.
		/// </summary>
		public IEnumerable<INode> GetNodes()
		{
			var simComponent = ApplicationExtension.GetSimRobotComponent(this.application, simSignalManager.ControllerIdent);
			// might be robot laready got deleted from cell.
			// proceed with non robot component.
			if (simComponent == null)
			{
				simComponent = ApplicationExtension.GetSimComponent(this.application, simSignalManager.ControllerIdent);
			}

			if (simComponent != null)
			{
				var children = CreateSimNodes(simComponent);
				yield return new SimBusNode(NodeType.SimComponent, simComponent, children);
			}
		}
		public void Initialize()
		{
		}
		public void Exit()
		{
		}
		/// <summary>
		/// A signal belongs here if it is of any of the three sim signal types or is flagged as a
		/// KRC signal.
		/// </summary>
		public bool IsMySignal(ISignal signal)
		{
			return signal is ISimComponentSignal || signal is ISimActionSignal || signal is ISimSignal || signal.IsKrcSignal;
		}
		public bool CanGroupSignals(ISignalProvider provider, IEnumerable<ISignal> signals)
		{
			return false;
		}
		public bool CanSplitSignals(ISignalProvider provider, IEnumerable<ISignal> signals, IDataType dataType)
		{
			return false;
		}
		public bool CanUnGroupSignals(ISignalProvider provider, IEnumerable<ISignal> signals)
		{
			return false;
		}
		/// <summary>
		/// Only digital KRC signals yield a description, exactly one; all other signals yield
		/// nothing. GetSignalIds relies on this when it flattens a node.
		/// </summary>
		public IEnumerable<IKrcBaseSignalDescription> GetKrcBaseSignals(ISignal signal)
		{
			if (signal.IsKrcSignal && signal.SignalType == SignalType.Digital)
			{
				yield return new SimSignal(signal.Input, signal.GetKrcIndex());
			}
		}
		public IEnumerable<IDataType> GetToSplitSignalTypes(IDataType dataType)
		{
			yield break;
		}
		public IEnumerable<IDataType> GetToGroupSignalTypes(ISignalProvider provider, IEnumerable<ISignal> signals)
		{
			yield break;
		}
		public bool GroupSignals(ISignalProvider provider, IEnumerable<ISignal> signals, IDataType toDataType)
		{
			return false;
		}
		public bool SplitSignals(ISignalProvider provider, IEnumerable<ISignal> signals, IDataType dataType)
		{
			return false;
		}
		public bool UnGroupSignals(ISignalProvider provider, IEnumerable<ISignal> signals)
		{
			return false;
		}
		public bool UnSplitSignals(ISignalProvider provider, IEnumerable<ISignal> signals)
		{
			return false;
		}
		public IEnumerable<IDataType> GetCompatibleTypes(IDataType dataType)
		{
			yield break;
		}
		public bool ModifySignal(ISignal signal, IEnumerable<Tuple<PropertyInfo, object>> propertyValues)
		{
			return false;
		}
		/// <summary>
		/// Searches the world's components on every access for the first whose CreateKey equals the
		/// controller ident; gives null if none matches.
		/// </summary>
		public ISimComponent SimComponent => application.World.Components.FirstOrDefault(x => x.CreateKey() == simSignalManager.ControllerIdent);
		public ISimSignalManager GetSimSignalManager()
		{
			return simSignalManager;
		}
		public void SetSimSignalManager(ISimSignalManager signalManager)
		{
			simSignalManager = signalManager;
		}
		public string GetName => "SIM";
		public bool IsAvailable => true;
		public ConnectionManagerType ManagerType => ConnectionManagerType.SIM;
		/// <summary>
		/// Lists every component in the world as a VCID-to-Name pair, not only robots. The pairs
		/// are a plain sequence, so equal VCIDs are not merged.
		/// </summary>
		public IEnumerable<KeyValuePair<string, string>> GetDeviceControllers()
		{
			foreach (var component in this.application.World.Components)
			{
				yield return new KeyValuePair<string, string>(component.VCID, component.Name);
			}
		}
		public void Initialize(IControllerViewModel controllerViewModel, ComponentFilter componentFilter)
		{
		}
		/// <summary>
		/// Clears the robot controller state without publishing the content-changed event that
		/// OnContentChanged sends.
		/// </summary>
		public void Reset()
		{
			this.simSignalManager.ResetRobotController();
		}
		public ISignalManager GetSignalManager()
		{
			return this;
		}
		public INodeProvider GetNodeProvider(IoFilter ioFilter)
		{
			return this;
		}
		public IConnectionsManager GetConnectionsManager()
		{
			return this;
		}
		// ## Utilities
		static NodeType GetNodeType(IBehavior behavior)
		{
			// The names "Inputs" and "Outputs" are checked before the behavior's type, so those
			// maps become KRC nodes whatever their direction. Other boolean signal maps are typed
			// by direction; anything else gets None.
			switch (behavior.Name)
			{
				case "Inputs":
					return NodeType.Krc_Input_Digital;
				case "Outputs":
					return NodeType.Krc_Output_Digital;
				default:
					{
						if (behavior is IBooleanSignalMap booleanSignalMap)
						{
							if (booleanSignalMap.Direction == SignalMapDirection.Input)
							{
								return NodeType.GenericInputDigital;
							}
							else
							{
								return NodeType.GenericOutputDigital;
							}
						}
						break;
					}
			}
			return NodeType.None;
		}
		/// <summary>
		/// Analog signals, unequal bit lengths and two ends on the same component are rejected
		/// first. The KRC tests come before the ISimComponentSignal test, so a KRC signal is always
		/// routed to a KRC rule. A pair matching none of the cases returns false.
		/// </summary>
		private bool CanConnect(ISignal signalLeft, ISignal signalRight, ISimComponent simComponentLeft, ISimComponent simComponentRight)
		{
			if (IsSignalAnalog(signalLeft, signalRight) || !signalLeft.IsBitLengthEqual(signalRight) ||
				simComponentLeft.IsSameComponent(simComponentRight))
			{
				return false;
			}
			if (signalLeft.IsKrcSignal && signalRight.IsKrcSignal)
			{
				return simConnectLogicManager.CanConnectTwoKrcSignals(signalLeft, signalRight, simComponentLeft, simComponentRight);
			}
			if (signalLeft.IsKrcSignal || signalRight.IsKrcSignal)
			{
				return simConnectLogicManager.CanConnectRobotWithNotRobotSignal(signalLeft, signalRight, simComponentLeft, simComponentRight);
			}
			if (signalLeft is ISimComponentSignal simSignalLeft && signalRight is ISimComponentSignal simSignalRight)
			{
				return simConnectLogicManager.CanConnectTwoNotRobotSignals(helper, simSignalLeft, simSignalRight, simComponentLeft, simComponentRight);
			}
			return false;
		}
		private static bool IsSignalAnalog(ISignal signalLeft, ISignal signalRight)
		{
			return (signalLeft.IsSignalAnalog() || signalRight.IsSignalAnalog());
		}

		/// <summary>
		/// Uses the same dispatch order as the per-pair check but does not re-validate, so it
		/// expects the batch CanConnect to have passed. A non-KRC pair that is not two component
		/// signals is skipped silently.
		/// </summary>
		private void Connect(ISignal signalLeft, ISignal signalRight, ISimComponent simComponentLeft, ISimComponent simComponentRight)
		{
			if (signalLeft.IsKrcSignal && signalRight.IsKrcSignal)
			{
				simConnectLogicManager.ConnectTwoKrcSignals(signalLeft, signalRight, simComponentLeft, simComponentRight);
			}
			else if (signalLeft.IsKrcSignal || signalRight.IsKrcSignal)
			{
				simConnectLogicManager.ConnectRobotWithNotRobotSignal(signalLeft, signalRight, simComponentLeft, simComponentRight);
			}
			else
			{
				if (signalLeft is ISimComponentSignal simSignalLeft && signalRight is ISimComponentSignal simSignalRight)
				{
					simConnectLogicManager.ConnectTwoNotRobotSignals(helper, simSignalLeft, simSignalRight);
				}
			}
		}
		/// <summary>
		/// Because &amp;&amp; binds tighter than ||, a GenericBehavior qualifies on its own, while
		/// a Custom behavior also needs ISignalBehavior. Only non-robot components get the grouped
		/// "Behaviors" node. Each ISignalMap behavior, robot or not, then becomes its own node
		/// typed by GetNodeType.
		/// </summary>
		private IEnumerable<INode> CreateSimNodes(ISimComponent component)
		{
			var isRobot = ApplicationExtension.IsSimRobot(this.application, component);
			if (!isRobot && component.Behaviors.Any(x => x.Type == BehaviorType.GenericBehavior || x.Type == BehaviorType.Custom && x is ISignalBehavior))
			{
				yield return new SimBusNode(NodeType.Behaviors, "Behaviors", component.Behaviors.Where(x => x.Type == BehaviorType.GenericBehavior || x.Type == BehaviorType.Custom && x is ISignalBehavior));
			}

			if (component.Behaviors.Any(x => x is ISignalMap))
			{
				foreach (var behavior in component.Behaviors.Where(x => x is ISignalMap))
				{
					var nodeType = GetNodeType(behavior);
					yield return new SimBusNode(nodeType, behavior as ISignalMap);
				}
			}
		}
		/// <summary>
		/// Recursive: a null node yields nothing, and a node that provides signals expands those
		/// signals into KRC base signals. Only other nodes recurse into their children, so a
		/// signal-providing node's children are never visited.
		/// </summary>
		private IEnumerable<IKrcBaseSignalDescription> GetSignalIds(INode busNode, ISignalManager signalManager)
		{
			if (busNode == null)
			{
				yield break;
			}

			if (busNode is ISignalProvider signals)
			{
				foreach (var signal in signals.Signals)
				{
					foreach (var krcBaseSignal in signalManager.GetKrcBaseSignals(signal))
					{
						yield return krcBaseSignal;
					}
				}
			}
			else
			{
				foreach (var node in busNode.Children)
				{
					foreach (var signal in GetSignalIds(node, signalManager))
					{
						yield return signal;
					}
				}
			}
		}
		/// <summary>
		/// The robot controller is reset before the event is published, so the reset has already
		/// happened when subscribers are notified.
		/// </summary>
		private void OnContentChanged()
		{
			simSignalManager.ResetRobotController();
			eventAggregator.Publish(EventType.SimContentChanged);
		}
	}
}
