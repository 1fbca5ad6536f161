/*
 * Checks the plug-and-play helper's signal linking against two component sides built with Moq.
 * Each side is a node whose behaviors hold one signal and one interface, and the interface's
 * single field carries the signal's name. The interfaces record their peers in the shared Links
 * table, so a connect made from one side is visible from the other. One test gets the helper
 * through MEF and runs a connect, query and disconnect cycle. The other checks that sides
 * reporting incompatibility are never linked.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using LanviTix.FieldBus.Implementation;
using LanviTix.FieldBus.Interfaces;
using Moq;
using TelveVo.Create3D;
using Xunit;
using ISignal = TelveVo.Create3D.ISignal;

namespace AddOns3D.Tests
{
    /// <summary>
    /// 040's plug-and-play helper as the host composes it (MEF export of IPlugAndPlayHelper): a
    /// conveyor's sensor signal is linked to the input of an EtherCAT device (EL1008) through the
    /// signal interfaces of the two components.
    /// </summary>
    public class PlugAndPlayTests
    {
        [Fact]
        public void ConnectsTheSensorToTheEtherCatInputThroughTheirSignalInterfaces()
        {
            // The catalog holds only PlugAndPlayHelper, so GetExportedValue succeeds only if that
            // type exports IPlugAndPlayHelper exactly once.
            var helper = new CompositionContainer(new TypeCatalog(typeof(PlugAndPlayHelper)))
                .GetExportedValue<IPlugAndPlayHelper>();
            var device = Side("EL1008", "DI_1", compatible: true);
            var conveyor = Side("Conveyor", "SensorOut", compatible: true);

            // The starting state matters, because a later true result can then only come from
            // ConnectSignals.
            Assert.False(helper.IsSignalConnected(conveyor.Signal));
            helper.ConnectSignals(conveyor.Signal, device.Signal);

            Assert.True(helper.IsSignalConnected(conveyor.Signal));
            var endPoints = new List<ISimInterface>();
            var signals = new List<ISignal>();
            var interfaces = new List<ISimInterface>();
            // The three lists are output parameters: the peer interface, the peer signal, and the
            // conveyor's own interface through which the link runs.
            Assert.True(helper.GetSignalConnectionInterface(conveyor.Signal, endPoints, signals, interfaces));
            Assert.Same(device.Interface, endPoints.Single());
            Assert.Same(device.Signal, signals.Single());
            Assert.Same(conveyor.Interface, interfaces.Single());

            // The check is made from the device side, which proves that the disconnect removed the
            // link in both directions.
            helper.DisconnectSignals(conveyor.Signal, device.Signal);
            Assert.False(helper.IsSignalConnected(device.Signal));
        }

        [Fact]
        public void IncompatibleInterfacesStayApart()
        {
            // This test builds the helper directly, without composition.
            var helper = new PlugAndPlayHelper();
            var device = Side("EL1008", "DI_1", compatible: false);
            var conveyor = Side("Conveyor", "SensorOut", compatible: false);

            // Both interfaces answer IsCompatibleWith with false, so the helper is expected to
            // leave them unconnected.
            helper.ConnectSignals(conveyor.Signal, device.Signal);

            Assert.False(helper.IsSignalConnected(conveyor.Signal));
        }

        // The host's record of which interfaces are plugged together (both ends see the link).
        private static readonly Dictionary<ISimInterface, List<ISimInterface>> Links = new Dictionary<ISimInterface, List<ISimInterface>>();

        /// <summary>
        /// This pairs a side's signal with its interface, so assertions can compare identities with
        /// Assert.Same.
        /// </summary>
        private sealed class ComponentSide
        {
            public ISignal Signal;
            public ISimInterface Interface;
        }

        // A component node holding one signal and one one-to-one interface whose signal field names it.
        private static ComponentSide Side(string component, string signalName, bool compatible)
        {
            // Signal and interface share this list as the node's behaviors, which is how the
            // interface can be reached from the signal through its Node.
            var behaviors = new List<IBehavior>();
            var node = new Mock<ISimNode>();
            node.Setup(n => n.Behaviors).Returns(behaviors);

            var signal = new Mock<IBehavior>();
            // As<ISignal> adds ISignal to the same IBehavior mock, so one object serves as both
            // behavior and signal.
            signal.As<ISignal>().Setup(s => s.Name).Returns(signalName);
            signal.As<ISignal>().Setup(s => s.Node).Returns(node.Object);

            // The field's Name equals the signal name and its type is SignalString, which ties the
            // interface to this signal.
            var field = new Mock<ISimInterfaceField>();
            field.Setup(f => f.Name).Returns(signalName);
            field.Setup(f => f.Type).Returns(SimInterfaceFieldType.SignalString);
            var section = new Mock<ISimInterfaceSection>();
            section.Setup(s => s.Fields).Returns(new List<ISimInterfaceField> { field.Object });

            // This list is the interface's only connection state. ConnectedInterfaces and
            // IsConnected read it through lambdas, so every query sees its current contents.
            var connected = new List<ISimInterface>();
            var simInterface = new Mock<ISimInterface>();
            simInterface.Setup(i => i.Node).Returns(node.Object);
            simInterface.Setup(i => i.Sections).Returns(new List<ISimInterfaceSection> { section.Object });
            simInterface.Setup(i => i.ConnectedInterfaces).Returns(() => connected.AsReadOnly());
            simInterface.Setup(i => i.IsConnected).Returns(() => connected.Count > 0);
            // Compatibility is fixed per side, whatever interface is passed in.
            simInterface.Setup(i => i.IsCompatibleWith(It.IsAny<ISimInterface>())).Returns(compatible);
            Links[simInterface.Object] = connected;
            // Connect ignores the notify flag, records the link on both ends and always returns
            // true. The peer must have come from Side, or the Links lookup throws
            // KeyNotFoundException.
            simInterface.Setup(i => i.Connect(It.IsAny<ISimInterface>(), It.IsAny<bool>()))
                .Returns((ISimInterface other, bool notify) =>
                {
                    connected.Add(other);
                    Links[other].Add(simInterface.Object);
                    return true;
                });
            // Disconnect removes this interface from every peer's list before clearing its own, so
            // neither end keeps a stale link.
            simInterface.Setup(i => i.Disconnect()).Callback(() =>
            {
                connected.ForEach(other => Links[other].Remove(simInterface.Object));
                connected.Clear();
            });

            behaviors.Add(signal.Object);
            behaviors.Add(simInterface.Object);
            // The signal is returned through its ISignal view, the same object the node's
            // behaviors hold.
            return new ComponentSide { Signal = signal.As<ISignal>().Object, Interface = simInterface.Object };
        }
    }
}
