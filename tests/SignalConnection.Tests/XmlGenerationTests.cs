using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using BelneVel.Atoms.Device;
using BelneVel.SignalConnection.Common;
using BelneVel.SignalConnection.Common.XmlGeneration;
using Moq;
using Syritia.Components;
using Syritia.Fdt.Container;
using Syritia.SignalConnection;
using Xunit;
using GenerationContext = BelneVel.SignalConnection.XmlGeneration.Providers.Context;

namespace SignalConnection.Tests
{
    /// <summary>
    /// The controller's I/O XML generation (137): the component 095's configuration lists, and the generation
    /// context it builds its connections with.
    /// </summary>
    public class XmlGenerationTests
    {
        private const string FdtAdapter = "Syritia.SignalConnection.Adapter.Fdt.FdtSignalAdapter";

        /// <summary>
        /// The connections of the signal connection service that the generation cannot use are left out before any
        /// file is built: an invalid connection (one whose signal is missing) is reported as a warning naming both
        /// ends and their adapters, connections of the KRC variables and controller-to-controller connections are
        /// dropped without a message. The generation component is the one 095's configuration names.
        /// </summary>
        [Fact]
        public void InvalidAndUnmappableConnectionsAreLeftOutAndTheInvalidOneIsReported()
        {
            string shipped = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../095_WorkVisual/WorkVisual.exe.config"));
            string typeName = Regex.Match(shipped, "<Component Name=\"XmlGeneration\" Type=\"([^\"]*)\"").Groups[1].Value;
            var generation = (IXmlGenerationService)Activator.CreateInstance(Type.GetType(typeName, true));

            var connections = new List<Syritia.SignalConnection.IConnection>
            {
                new Connection { From = new ConnectedSignal("$IN[1]", "KrcIoAdapter", "$IN[1]"), To = new ConnectedSignal("EK1100/Input 1", FdtAdapter, "EK1100/Input 1"), Error = true },
                new Connection { From = new ConnectedSignal("$IN[2]", "KrcIoAdapter", "$IN[2]"), To = new ConnectedSignal("$OUT[2]", "KrcIoAdapter", "$OUT[2]") },
                new Connection { From = new ConnectedSignal("Var1", "KrcVariablesAdapter", "Var1"), To = new ConnectedSignal("$IN[3]", "KrcIoAdapter", "$IN[3]") },
            };
            var connectionList = new Mock<IConnectionList>();
            connectionList.Setup(l => l.AllConnections).Returns(connections);
            var service = new Mock<ISignalConnection>();
            service.Setup(s => s.Connections).Returns(connectionList.Object);
            service.Setup(s => s.GetSignalProvider("KrcIoAdapter")).Returns(Mock.Of<ISignalProvider>(p => p.DisplayName == "Controller I/Os"));
            service.Setup(s => s.GetSignalProvider(FdtAdapter)).Returns(Mock.Of<ISignalProvider>(p => p.DisplayName == "Fieldbus"));
            var log = new Mock<IMessageLog2>();

            var context = new GenerationContext();
            context.Init(Mock.Of<IDeviceController>(), service.Object, Mock.Of<ISyritiaFdtContainer>(), null, generation, log.Object);

            Assert.Empty(context.Connections);
            log.Verify(l => l.LocalizableMessage("ConnectionInvalid@SignalConnectionResources", null, null, It.IsAny<Uri>(), MessageSeverity.Warning,
                new object[] { "$IN[1]", "EK1100/Input 1", "Controller I/Os", "Fieldbus" }), Times.Once);
            log.Verify(l => l.LocalizableMessage(It.IsAny<string>(), It.IsAny<object>(), It.IsAny<Uri>(), It.IsAny<Uri>(), It.IsAny<MessageSeverity>(), It.IsAny<object[]>()), Times.Once);
        }
    }
}
