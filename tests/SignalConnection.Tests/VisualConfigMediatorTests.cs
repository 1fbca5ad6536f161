using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using BelneVel.VisualConfig.Mediator;
using Moq;
using Syritia.Components;
using Syritia.Fdt.Container;
using Syritia.Fdt.Mediator;
using Syritia.SignalConnection;
using Syritia.SignalConnectionImpl;
using Syritia.UIFramework;
using Syritia.UIFramework.Implementation;
using Xunit;

namespace SignalConnection.Tests
{
    /// <summary>
    /// The I/O mapping window's mediator (012, component "SignalConnectionMediator" of 095's configuration) over the
    /// connection service of 095's configuration (the KRC I/O adapter with two digital inputs and an EtherCAT device):
    /// the rule by which the window lets signals be connected (<see cref="ISignalConnectMediatorService.CanCombine"/>)
    /// and the project's modification state.
    /// </summary>
    public class VisualConfigMediatorTests
    {
        private const string FdtAdapter = "Syritia.SignalConnection.Adapter.Fdt.FdtSignalAdapter";

        /// <summary>
        /// After the program's start the mediator is the window's connect service: two controller inputs go onto two
        /// bits of a split device input byte, not onto one bit alone nor onto the whole byte; an input not yet mapped
        /// may feed a device output. Once they are connected (each input onto its bit) the project counts as modified
        /// and a mapped input no longer goes onto a device output. The connections, saved to the project's connection
        /// and split files and loaded, still name the split members; disconnecting one leaves the other.
        /// </summary>
        [Fact]
        public void TwoControllerInputsCombineWithTwoBitsOfASplitDeviceInput()
        {
            var setup = new ConnectionToolTests.Setup();
            ConnectionTool tool = setup.Tool;
            var framework = new Mock<ISyritiaComponentFramework>();
            var ui = new Mock<IUIFramework2> { DefaultValue = DefaultValue.Mock };
            ui.Setup(u => u.ControlBarFrameDictionary).Returns(new ControlBarFrameDictionary());
            ui.Setup(u => u.ApplicationName).Returns("WorkVisual");
            var services = new Dictionary<Type, object>(setup.Services)
            {
                [typeof(ISyritiaComponentFramework)] = framework.Object,
                [typeof(IUIFramework2)] = ui.Object,
                [typeof(ISignalConnectionService)] = tool,
                [typeof(IMessageLogs2)] = new Mock<IMessageLogs2> { DefaultValue = DefaultValue.Mock }.Object,
                [typeof(IProgress)] = new Mock<IProgress>().Object,
                [typeof(ISyritiaFdtContainer)] = new Mock<ISyritiaFdtContainer>().Object,
                [typeof(IFdtMediator2)] = new Mock<IFdtMediator2>().Object,
            };
            var mediator = (VisualConfigMediator)ConnectionToolTests.Setup.Create("SignalConnectionMediator", services);
            mediator.Initialize();
            framework.Raise(f => f.StartupCompleted += null, EventArgs.Empty);
            ISignalConnectMediatorService window = mediator;

            ConnectableSignal deviceByte = tool.GetConnectableSignal("EK1100/Term 2 (EL1008)/Inputs", FdtAdapter);
            ConnectableSignal output = tool.GetConnectableSignal("EK1100/Term 3 (EL2008)/Output 1", FdtAdapter);
            ConnectableSignal in1 = Krc(tool, "$IN[1]");
            ConnectableSignal in2 = Krc(tool, "$IN[2]");
            Assert.False(window.CanCombine(new[] { in1 }, new[] { deviceByte }), "byte");
            List<ConnectableSignal> bits = tool.SplitSignal(deviceByte, IecType.Bool).ToList();

            Assert.True(window.CanCombine(new[] { in1, in2 }, new[] { bits[0], bits[1] }));
            Assert.False(window.CanCombine(new[] { in1, in2 }, new[] { bits[0] }), "one bit");
            Assert.True(window.CanCombine(new[] { in1 }, new[] { output }), "output before mapping");

            Assert.True(tool.ConnectSignals(new[] { in1, in2 }, new[] { bits[0], bits[1] }, new StringCollection()));
            Assert.True(mediator.Modified);
            Assert.Equal(bits[0].SystemName, tool.Connections.GetConnections(in1).Single().To.SignalSystemName);
            Assert.False(window.CanCombine(new[] { in1 }, new[] { output }), "output");

            string project = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            try
            {
                ConnectionToolTests.Save(project + ".cnl", new SerializedConnectionList(), ((ConnectionList)tool.SaveConnections()).SerializableConnections);
                ConnectionToolTests.Save(project + ".spl", new SerializedSplitSignalList(), ((IConnectionToolPersistence)tool).SaveSplitInfo());
                var reopened = new ConnectionToolTests.Setup().Tool;
                ((IConnectionToolPersistence)reopened).LoadSplitInfo(ConnectionToolTests.Load<SerializedSplitSignalList>(project + ".spl"));
                Assert.True(reopened.LoadConnections(new ConnectionList(reopened) { SerializableConnections = ConnectionToolTests.Load<SerializedConnectionList>(project + ".cnl") }));
                Assert.Equal(0, reopened.ValidateConnections());
                ConnectableSignal loadedBit = reopened.GetConnectableSignal(bits[1].SystemName, FdtAdapter);
                Assert.Equal(SignalKind.SplitMember, loadedBit.SignalKind);
                Assert.Equal(1, loadedBit.SplitStartBit);

                reopened.DisconnectSignals(new[] { Krc(reopened, "$IN[2]") }, new[] { loadedBit });
                Assert.Equal("KrcIoAdapter", reopened.Connections.AllConnections.Single().From.SignalProviderSystemName);
            }
            finally
            {
                File.Delete(project + ".cnl");
                File.Delete(project + ".spl");
            }
        }

        /// <summary>
        /// The host closes the I/O mapping window and then the project, as on shutting a project down: the project's
        /// connections are cleared.
        /// </summary>
        [Fact]
        public void HostClosesTheProjectAfterTheWindow()
        {
            var setup = new ConnectionToolTests.Setup();
            ConnectionTool tool = setup.Tool;
            var framework = new Mock<ISyritiaComponentFramework>();
            var ui = new Mock<IUIFramework2> { DefaultValue = DefaultValue.Mock };
            ui.Setup(u => u.ControlBarFrameDictionary).Returns(new ControlBarFrameDictionary());
            ui.Setup(u => u.ApplicationName).Returns("WorkVisual");
            var services = new Dictionary<Type, object>(setup.Services)
            {
                [typeof(ISyritiaComponentFramework)] = framework.Object,
                [typeof(IUIFramework2)] = ui.Object,
                [typeof(ISignalConnectionService)] = tool,
                [typeof(IMessageLogs2)] = new Mock<IMessageLogs2> { DefaultValue = DefaultValue.Mock }.Object,
                [typeof(IProgress)] = new Mock<IProgress>().Object,
                [typeof(ISyritiaFdtContainer)] = new Mock<ISyritiaFdtContainer>().Object,
                [typeof(IFdtMediator2)] = new Mock<IFdtMediator2>().Object,
            };
            var mediator = (VisualConfigMediator)ConnectionToolTests.Setup.Create("SignalConnectionMediator", services);
            mediator.Initialize();
            framework.Raise(f => f.StartupCompleted += null, EventArgs.Empty);
            ConnectableSignal output = tool.GetConnectableSignal("EK1100/Term 3 (EL2008)/Output 1", FdtAdapter);
            Assert.True(tool.ConnectSignals(new[] { Krc(tool, "$IN[1]") }, new[] { output }, new StringCollection()));

            mediator.CloseView();
            mediator.CloseProject();
            Assert.Empty(tool.Connections.AllConnections);
        }

        private static ConnectableSignal Krc(ConnectionTool tool, string name)
        {
            ISignalProvider krc = tool.GetSignalProvider("KrcIoAdapter");
            IIOSignal signal = krc.GetIOSignals(krc.TreeItems.First()).Single(s => s.Name == name);
            return tool.GetConnectableSignal(signal.FullName, "KrcIoAdapter");
        }
    }
}
