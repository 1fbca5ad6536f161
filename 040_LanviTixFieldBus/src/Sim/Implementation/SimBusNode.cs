/*
 * Builds a node of the simulated bus tree in one of three ways: from a signal map, with one
 * boolean signal per port; from a simulated component with its child nodes; or from component
 * behaviors, where signal and technology packet behaviors become signals and other behavior types
 * are skipped. Every public constructor first chains to the private one, which sets the name,
 * makes the node visible and gives it empty children and signals. Each path then overwrites only
 * what it supplies. The node never carries an image.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media.Imaging;
using LanviTix.FieldBus.Behavior;
using LanviTix.FieldBus.Implementation;
using LanviTix.FieldBus.Interfaces;
using LanviTix.FieldBus.Sim.Implementation.Sim.Signal;
using LanviTix.FieldBus.Sim.Interfaces;
using TelveVo.Create3D;
using ISignal = LanviTix.FieldBus.Interfaces.ISignal;

namespace LanviTix.FieldBus.Sim.Implementation
{
    internal class SimBusNode : ISimBusNode
    {
        /// <summary>
        /// Robot nodes IO map
        /// </summary>
        public SimBusNode(NodeType nodeType, ISignalMap signalMap)
            : this(signalMap.Name)
        {
            this.BusNodeType = nodeType;
            // ToList runs the lazy iterator once, so the port signals are created here and not
            // again on every read of Signals.
            Signals = CreateSignals(signalMap).ToList();
        }

        /// <summary>
        /// Component
        /// </summary>
        public SimBusNode(
            NodeType nodeType,
            ISimComponent simComponent,
            IEnumerable<INode> children)
            : this(simComponent.Name)
        {
            this.BusNodeType = nodeType;
            this.SimComponent = simComponent;
            // A null children argument leaves Children null, replacing the empty array set by the
            // private constructor.
            this.Children = children?.ToList();
        }

        /// <summary>
        /// VFM Component Behaviors
        /// </summary>
        public SimBusNode(NodeType nodeType, string name, IEnumerable<IBehavior> componentBehaviors)
            : this(name)
        {
            BusNodeType = nodeType;
            var signals = new List<ISignal>();
            foreach (var componentBehavior in componentBehaviors)
            {
                // Each behavior becomes at most one signal, and the order of the signals follows
                // the order of the behaviors.
                if (componentBehavior.Type == BehaviorType.Signal)
                {
                    signals.Add(new SimComponentSignal(componentBehavior.Name, new DataType(Syritia.SignalConnection.IecType.BOOL, 1),
                        componentBehavior as TelveVo.Create3D.ISignal));
                }
                else if (componentBehavior.Type == BehaviorType.TechnologyPacket)
                {
                    // A technology packet behavior that does not implement ISignalBehavior is
                    // dropped without adding a signal.
                    if (componentBehavior is ISignalBehavior technologyPacket)
                    {
                        signals.Add(new SimTechPacketSignal(technologyPacket));
                    }
                }
            }

            Signals = signals;
        }

        private SimBusNode(string name)
        {
            Name = name;
            IsVisible = true;

            Children = new INode[0];

            Signals = new List<ISignal>();
        }

        public ISimComponent SimComponent { get; }
        /// <summary>
        /// A node built from a component is identified by the component's metadata name, and any
        /// other node by its own name.
        /// </summary>
        public string SelectionIdentification => SimComponent != null ? SimComponent.ComponentMetadata.Name : Name;
        public IList<INode> Children { get; }
        public NodeType BusNodeType { get; }
        public string Name { get; }
        public BitmapImage Image => null;
        public bool IsVisible { get; set; }
        public IEnumerable<ISignal> Signals { get; }

        private IEnumerable<ISignal> CreateSignals(ISignalMap signalMap)
        {
            // The loop runs from StartIndex over PortCount ports, so PortCount acts as a count;
            // StartIndex 1 with PortCount 4 gives ports 1, 2, 3
            // and 4.
            for (var i = signalMap.StartIndex; i < signalMap.StartIndex + signalMap.PortCount; i++)
            {
                yield return new SimComponentKrcSignal(
                    i,
                    new DataType(Syritia.SignalConnection.IecType.BOOL, 1),
                    signalMap);
            }
        }
    }
}
