using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using BelneVel.Atoms.Device;
using BelneVel.CodeGeneration;
using BelneVel.SignalConnection.XmlGeneration;
using BelneVel.SignalConnection.Common;
using BelneVel.SignalConnection.Common.KrcSpecific;
using BelneVel.SignalConnection.Common.XmlGeneration;
using Moq;
using Syritia.Components;
using Syritia.ComponentsImpl;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;
using Syritia.SignalConnection;
using Syritia.SignalConnectionImpl;
using Syritia.UIFramework;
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

        /// <summary>
        /// A context set up through the Init without a message log (the one IXmlGenerationContext offers first) still
        /// leaves an invalid connection out, with nothing to report it to.
        /// </summary>
        [Fact]
        public void AnInvalidConnectionIsLeftOutWhenTheContextHasNoMessageLog()
        {
            var connections = new List<Syritia.SignalConnection.IConnection>
            {
                new Connection { From = new ConnectedSignal("$IN[1]", "KrcIoAdapter", "$IN[1]"), To = new ConnectedSignal("EK1100/Input 1", FdtAdapter, "EK1100/Input 1"), Error = true },
            };
            var connectionList = new Mock<IConnectionList>();
            connectionList.Setup(l => l.AllConnections).Returns(connections);
            var service = new Mock<ISignalConnection>();
            service.Setup(s => s.Connections).Returns(connectionList.Object);
            service.Setup(s => s.GetSignalProvider(It.IsAny<string>())).Returns(Mock.Of<ISignalProvider>(p => p.DisplayName == "Provider"));

            var context = new GenerationContext();
            context.Init(Mock.Of<IDeviceController>(), service.Object, Mock.Of<ISyritiaFdtContainer>(), null, Mock.Of<IXmlGenerationService>());

            Assert.Empty(context.Connections);
        }

        /// <summary>
        /// A connection of a controller input with a PLC output (two applications) is replaced by a signal of the
        /// virtual I/O bus at the input's index: the signal is returned, and both ends are linked to it in the
        /// virtual connections, in place of the removed connection.
        /// </summary>
        [Fact]
        public void AControllerToPlcConnectionIsReplacedByAVirtualSignalThatBothEndsAreLinkedTo()
        {
            var setup = new ConnectionToolTests.Setup();
            ISignalProvider krc = setup.Tool.GetSignalProvider("KrcIoAdapter");
            IIOSignal input = krc.GetIOSignals(krc.TreeItems.First()).Single(s => s.Name == "$IN[2]");
            var controllerEnd = new ConnectedSignal(input.FullName, "KrcIoAdapter", "$IN[2]");
            var plcEnd = new ConnectedSignal("PLC_OUT_1", "Syritia.SignalConnection.Adapter.MP.MPSignalAdapter", "PLC_OUT_1");
            var interApplication = new List<Syritia.SignalConnection.IConnection> { new Connection { From = controllerEnd, To = plcEnd } };
            var virtualConnections = new List<Syritia.SignalConnection.IConnection>();
            var connections = new Dictionary<ConnectionType, IList<Syritia.SignalConnection.IConnection>>
            {
                [ConnectionType.InterApplication] = interApplication,
                [ConnectionType.IoLink] = new List<Syritia.SignalConnection.IConnection>(),
                [ConnectionType.Virtual] = virtualConnections,
            };

            var create = typeof(XmlGenerationComponent).Assembly.GetType("BelneVel.SignalConnection.XmlGeneration.Context.VirtualSignal", true).GetMethod("Create");
            var signals = (IList<IFieldbusSignal>)create.Invoke(null, new object[] { connections, 0L, 0, setup.Services[typeof(ISignalConnection)] });

            IFieldbusSignal signal = Assert.Single(signals);
            Assert.Equal(2, signal.Address.TotalBitOffset);
            Assert.Equal(1, signal.UsedBitWidth);
            Assert.Empty(interApplication);
            Assert.Equal(new[] { controllerEnd, plcEnd }, virtualConnections.Select(c => c.From));
            Assert.All(virtualConnections, c => Assert.Equal((signal.FullName, "VIO-USER-BUS"), (c.To.SignalSystemName, c.To.SignalProviderSystemName)));
        }

        /// <summary>
        /// The occurrence of an EtherCAT device counts the devices of the same vendor and type before it along the
        /// bus chain. A terminal behind a disconnectable coupler is found there too: with a terminal of the same type
        /// at the head of the chain, it is the second one (occurrence 1).
        /// </summary>
        [Fact]
        public void ADeviceBehindADisconnectableNodeGetsItsOccurrence()
        {
            var master = new Mock<IDtmProxy>();
            master.Setup(d => d.DtmType).Returns(DtmType.Communication);
            master.Setup(d => d.SystemTag).Returns("MASTER");
            var head = ChainDevice(master.Object, "HEAD", "EL1008", "MASTER", "A", false);
            var coupler = ChainDevice(master.Object, "COUPLER", "EK1100", "HEAD", "B", true);
            var terminal = ChainDevice(master.Object, "TERMINAL", "EL1008", "COUPLER", "B", false);
            master.Setup(d => d.DtmChildren).Returns(new ReadOnlyCollection<IDtmProxy>(new[] { head, coupler, terminal }));

            Assert.Equal(1, new OccuranceHelper().GetOccurance(terminal));
        }

        private static IDtmProxy ChainDevice(IDtmProxy master, string systemTag, string type, string parentTag, string parentPort, bool disconnectable)
        {
            XNamespace ecat = "x-schema:FDTEtherCATParameterSchema.xml";
            XNamespace fdt = "x-schema:FDTDataTypesSchema.xml";
            var parameters = new XElement("Parameters", new XElement(ecat + "EtherCATDeviceIdentity",
                new XAttribute("disconnectable", disconnectable ? "1" : "0"),
                new XElement(ecat + "PreviousPort", new XAttribute(fdt + "systemTag", parentTag), new XAttribute("port", parentPort))));
            var device = new Mock<IDtmProxy>();
            device.Setup(d => d.DtmType).Returns(DtmType.Device);
            device.Setup(d => d.SystemTag).Returns(systemTag);
            device.Setup(d => d.DeviceTypeId).Returns(type);
            device.Setup(d => d.XmlDtmInfo).Returns("<DtmInfo manufacturerId=\"2\" />");
            device.Setup(d => d.GetParametersAsString()).Returns(parameters.ToString());
            device.Setup(d => d.ParentDtm).Returns(master);
            device.Setup(d => d.DtmChildren).Returns(new ReadOnlyCollection<IDtmProxy>(new IDtmProxy[0]));
            return device.Object;
        }

        /// <summary>
        /// The code generation of a controller whose two digital inputs are mapped (crossed) onto the two bit inputs of
        /// an EtherCAT terminal: the component from 095's configuration, with the section
        /// "BelneVel.SignalConnection.XmlGeneration.Configuration" read from the shipped file, writes KRC_IO.xml (the KRC
        /// I/O target with its XML provider and validator). The EtherCAT address provider of that section places the
        /// terminal's signals, so the file names the driver's segment and maps $IN[1] onto bit 1 and $IN[2] onto bit 0.
        /// </summary>
        [Fact]
        public void TheKrcIoFileHoldsTheMappedSignals()
        {
            var setup = new ConnectionToolTests.Setup();
            Connect(setup, 1, 2);
            Connect(setup, 2, 1);
            var model = new Mock<IPlatformModel>();
            var written = new List<IBuildResult>();
            model.Setup(m => m.AddBuildResults(It.IsAny<IEnumerable<IBuildResult>>())).Callback<IEnumerable<IBuildResult>>(written.AddRange);

            Generate(setup, out var log).Process(Controller(setup), model.Object);

            var result = (IConfigurationBuildResult)written.Single();
            Assert.Equal("KRC_IO.xml", result.FileName);
            var file = XDocument.Load(result.TargetPath);
            ((BelneVel.SignalConnection.XmlGeneration.BuildResult)result).Clean();
            var segment = file.Root.Element("ProcessData").Element("Segment");
            Assert.Equal("ECatIODriver", (string)segment.Attribute("drvName"));
            Assert.Equal("SYS-X44", (string)segment.Attribute("busInstanceName"));
            var inputs = file.Root.Element("Mapping").Element("Input").Element("Digital").Elements("In").ToList();
            Assert.Equal(new[] { "1", "2" }, inputs.Select(i => (string)i.Attribute("krcStartIndex")));
            Assert.Equal(new[] { "1", "0" }, inputs.Select(i => (string)i.Element("Start").Attribute("segmentBitOffset")));
            log.Verify(l => l.Message(It.IsAny<string>(), It.IsAny<MessageSeverity>()), Times.Never);
        }

        /// <summary>
        /// The KRC I/O validator of the shipped configuration refuses a mapping the controller's I/O driver cannot take:
        /// 101 controller inputs mapped onto device bits two bytes apart give 101 segments, one more than allowed. The
        /// file is not written, the validator's message is logged, and the generation fails as a whole.
        /// </summary>
        [Fact]
        public void TheKrcIoValidatorRefusesMoreSegmentsThanTheDriverTakes()
        {
            var setup = new ConnectionToolTests.Setup(101);
            for (int i = 1; i <= 101; i++)
            {
                Connect(setup, i, i);
            }

            var generation = Generate(setup, out var log, bit => (bit - 1) * 16);

            var error = Assert.Throws<XmlGenerationException>(() => generation.Process(Controller(setup), Mock.Of<IPlatformModel>()));
            Assert.Equal("XmlGeneration.GlobalFailure", error.Message);
            log.Verify(l => l.Message(It.Is<string>(m => m.Contains("XmlGeneration.KrcOutMultipleConnectionsMaxSignalsReached")), MessageSeverity.Error), Times.Once);
        }

        private static void Connect(ConnectionToolTests.Setup setup, int input, int deviceBit)
        {
            ConnectionTool tool = setup.Tool;
            ISignalProvider krc = tool.GetSignalProvider("KrcIoAdapter");
            IIOSignal signal = krc.GetIOSignals(krc.TreeItems.First()).Single(s => s.Name == "$IN[" + input + "]");
            var errors = new StringCollection();
            Assert.True(tool.ConnectSignals(
                new[] { tool.GetConnectableSignal(signal.FullName, "KrcIoAdapter") },
                new[] { tool.GetConnectableSignal("EK1100/Term 2 (EL1008)/Input " + deviceBit, FdtAdapter) },
                errors), string.Join("; ", errors.Cast<string>()));
        }

        private static IDeviceController Controller(ConnectionToolTests.Setup setup)
        {
            return (IDeviceController)((IUIFramework2)setup.Services[typeof(IUIFramework2)]).GetContext("BelneVel.ActiveDeviceController").Value;
        }

        /// <summary>
        /// The generation component of 095's configuration, sited with the program's services over the setup's project:
        /// the shipped configuration file, and an FDT project of an EtherCAT master (206's communication DTM class) with
        /// the terminal whose bit inputs the FDT adapter shows (the terminal's input byte and bits at the given offsets).
        /// </summary>
        private static ITransformer<IDeviceController, IPlatformModel> Generate(ConnectionToolTests.Setup setup, out Mock<IMessageLog2> log, Func<int, int> bitOffset = null)
        {
            var master = Dtm(DtmType.Communication, new EtherCatMasterDtm(), supported: true);
            var terminal = Dtm(DtmType.Device, new object(), supported: false);
            master.Setup(d => d.DtmChildren).Returns(new ReadOnlyCollection<IDtmProxy>(new[] { terminal.Object }));
            terminal.Setup(d => d.ParentDtm).Returns(master.Object);
            terminal.Setup(d => d.DtmChildren).Returns(new ReadOnlyCollection<IDtmProxy>(new IDtmProxy[0]));

            foreach (var signal in setup.DeviceSignals.Cast<IFdtSignal>())
            {
                var match = Regex.Match(signal.FullName, "Input (\\d+)$");
                int offset = match.Success ? (bitOffset ?? (bit => bit - 1))(int.Parse(match.Groups[1].Value)) : 0;
                Mock.Get(signal).Setup(s => s.Address).Returns(new SignalAddress(offset));
                Mock.Get(signal).Setup(s => s.ParentDtm).Returns(terminal.Object);
            }

            var node = Mock.Of<ITreeItem>(t => t.Tag == terminal.Object && t.DisplayName == "EK1100" && t.SubItems == new ITreeItem[0]);
            setup.Device.Setup(d => d.TreeItems).Returns(new[] { node });
            setup.Device.Setup(d => d.GetIOSignals(node)).Returns(setup.DeviceSignals.ToList());

            var project = new Mock<IProject>();
            project.Setup(p => p.Children).Returns(new ReadOnlyCollection<IProjectNode>(new IProjectNode[] { master.Object }));
            var container = new Mock<ISyritiaFdtContainer>();
            container.Setup(c => c.Project).Returns(project.Object);
            container.Setup(c => c.EnsureIsInitialized(It.IsAny<IDtmProxy>())).Returns(true);

            var messageLog = log = new Mock<IMessageLog2>();
            var services = new Dictionary<Type, object>(setup.Services)
            {
                [typeof(ISyritiaConfigurationService)] = new SyritiaConfigurationService(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../095_WorkVisual/WorkVisual.exe.config"), null),
                [typeof(ISyritiaFdtContainer)] = container.Object,
                [typeof(IMessageLogs2)] = Mock.Of<IMessageLogs2>(l => l.GetMessageLog("CodeGeneration") == messageLog.Object),
            };
            var generation = (XmlGenerationComponent)ConnectionToolTests.Setup.Create("XmlGeneration", services);
            generation.Initialize();
            Mock.Get((ISyritiaComponentFramework)services[typeof(ISyritiaComponentFramework)]).Raise(f => f.StartupCompleted += null, EventArgs.Empty);
            return generation.GetTransformer<IDeviceController>().Single();
        }

        private static Mock<IDtmProxy> Dtm(DtmType type, object dtm, bool supported)
        {
            var proxy = new Mock<IDtmProxy>();
            var etherCat = Mock.Of<IBusCategory>(c => c.BusCategoryValue == new Guid("F3D5F96F-BB67-4210-9A8A-0D98B4C426DA") && c.Supported == supported && c.Required == !supported);
            var categories = new ReadOnlyCollection<IBusCategory>(new[] { etherCat });
            proxy.Setup(d => d.DtmType).Returns(type);
            proxy.Setup(d => d.ClassId).Returns(dtm.GetType().GUID.ToString());
            proxy.Setup(d => d.Name).Returns(type.ToString());
            proxy.Setup(d => d.OriginalName).Returns(type.ToString());
            proxy.Setup(d => d.EncapsulatedObject).Returns(dtm);
            proxy.Setup(d => d.BusCategories).Returns(categories);
            proxy.As<IProjectNode>().Setup(n => n.EncapsulatedObject).Returns(dtm);
            proxy.As<IProjectNode>().Setup(n => n.BusCategories).Returns(categories);
            return proxy;
        }

        /// <summary>
        /// The FDT project's EtherCAT master as the container hands it over: an object of 206's communication DTM class
        /// (its COM class id), which the configuration's communication DTM entry names.
        /// </summary>
        [Guid("F1835815-BDDF-45d6-9870-E534358AD1E2")]
        private sealed class EtherCatMasterDtm
        {
        }
    }
}
