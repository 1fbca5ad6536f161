using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using Moq;
using Syritia.SignalConnection;
using Syritia.SignalConnectionImpl;
using Xunit;

namespace SignalConnection.Tests
{
    /// <summary>
    /// The connection assistants of 095's configuration that are no signal providers (149's general signal adapter)
    /// are asked by the connection tool (266) when signals are connected.
    /// </summary>
    public class ConnectionAssistantTests
    {
        private const string FdtAdapter = "Syritia.SignalConnection.Adapter.Fdt.FdtSignalAdapter";

        /// <summary>
        /// With the general signal adapter among the program's components, a controller input onto a device output
        /// of the same width (which the KRC I/O adapter lets pass) is refused with the adapter's message and not made.
        /// </summary>
        [Fact]
        public void AConnectionTheGeneralSignalAdapterRefusesIsNotMade()
        {
            var setup = new ConnectionToolTests.Setup();
            ConnectionTool tool = setup.Tool;
            ISignalProvider krc = tool.GetSignalProvider("KrcIoAdapter");
            IIOSignal input = krc.GetIOSignals(krc.TreeItems.First()).Single(s => s.Name == "$IN[2]");
            ConnectableSignal[] source = { tool.GetConnectableSignal(input.FullName, "KrcIoAdapter") };
            ConnectableSignal[] destination = { tool.GetConnectableSignal("EK1100/Term 3 (EL2008)/Output 1", FdtAdapter) };
            Assert.True(tool.CanConnectSignals(source, destination, new StringCollection()));

            // The program's framework holds the components of its configuration; the tool is sited in it.
            IComponent general = ConnectionToolTests.Setup.Create("GeneralSignalAdapter", setup.Services);
            ISite site = tool.Site;
            var framework = new Mock<ISite>();
            framework.Setup(s => s.GetService(It.IsAny<Type>())).Returns<Type>(site.GetService);
            framework.Setup(s => s.Container).Returns(Mock.Of<IContainer>(c => c.Components == new ComponentCollection(new[] { (IComponent)krc, general, tool })));
            tool.Site = framework.Object;

            var errors = new StringCollection();
            Assert.False(tool.ConnectSignals(source, destination, errors));
            Assert.Single(errors);
            Assert.Empty(tool.Connections.AllConnections);
        }
    }
}
