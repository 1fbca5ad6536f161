using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;
using BelneVel.Atoms.Device;
using BelneVel.CodeGeneration;
using BelneVel.SignalConnection.Common;
using BelneVel.SignalConnection.Common.KrcSpecific;
using BelneVel.SignalConnection.XmlGeneration;
using Jigfdt.Fdt100;
using Moq;
using Syritia.Components;
using Syritia.ComponentsImpl;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;
using Syritia.SignalConnection;
using Syritia.UIFramework;
using Xunit;

namespace SignalConnection.Tests
{
    /// <summary>
    /// The PROFINET part of the controller's I/O XML generation (137): the PROFINET controller DTM class, the PROFINET
    /// fieldbus with 137's address provider, and its driver file with the PNIO driver validator, as 095's configuration
    /// lists them.
    /// </summary>
    public class ProfinetXmlGenerationTests
    {
        private const string FdtTypes = "x-schema:FDTDataTypesSchema.xml";

        /// <summary>
        /// The code generation of a controller whose FDT project holds a PROFINET controller (185's communication DTM
        /// class) with one I/O device on its network: the component from 095's configuration writes PNIODriver.xml
        /// besides KRC_IO.xml, with the controller's station name, its controller instance and the device with its
        /// station name and AR user id.
        /// </summary>
        [Fact]
        public void ThePnioDriverFileNamesTheControllerAndItsDevice()
        {
            var setup = new ConnectionToolTests.Setup();
            var model = new Mock<IPlatformModel>();
            var written = new List<IBuildResult>();
            model.Setup(m => m.AddBuildResults(It.IsAny<IEnumerable<IBuildResult>>())).Callback<IEnumerable<IBuildResult>>(written.AddRange);

            Generate(setup, out var log).Process(Controller(setup), model.Object);

            Assert.Equal(new[] { "KRC_IO.xml", "PNIODriver.xml" }, written.Cast<IConfigurationBuildResult>().Select(r => r.FileName).OrderBy(n => n));
            var result = written.Cast<IConfigurationBuildResult>().Single(r => r.FileName == "PNIODriver.xml");
            var file = XDocument.Load(result.TargetPath);
            foreach (var each in written)
            {
                ((BelneVel.SignalConnection.XmlGeneration.BuildResult)each).Clean();
            }

            Assert.Equal("krc-pnio", (string)file.Root.Element("PROFINET").Attribute("PNIODeviceName"));
            var controller = file.Root.Element("ControllerInstance");
            Assert.Equal("PNIO-CTRL", (string)controller.Attribute("Name"));
            var device = Assert.Single(controller.Elements("Device"));
            Assert.Equal("io-device", (string)device.Attribute("Name"));
            Assert.Equal("3", (string)device.Attribute("ARUserID"));
            log.Verify(l => l.Message(It.IsAny<string>(), It.IsAny<MessageSeverity>()), Times.Never);
        }

        /// <summary>
        /// The PNIO driver validator of the shipped configuration refuses a device with more byte swaps than the driver
        /// takes: 65 signals of the device that swap their two bytes, one more than allowed. The validator's message is
        /// logged and the generation fails as a whole.
        /// </summary>
        [Fact]
        public void ThePnioDriverValidatorRefusesMoreSwapsThanADeviceTakes()
        {
            var setup = new ConnectionToolTests.Setup();

            var generation = Generate(setup, out var log, swappedSignals: 65);

            var error = Assert.Throws<XmlGenerationException>(() => generation.Process(Controller(setup), Mock.Of<IPlatformModel>()));
            Assert.Equal("XmlGeneration.GlobalFailure", error.Message);
            log.Verify(l => l.Message(It.Is<string>(m => m.Contains("XmlGeneration.PnIoDriverMaxSwapsCountReached")), MessageSeverity.Error), Times.Once);
        }

        private static IDeviceController Controller(ConnectionToolTests.Setup setup)
        {
            return (IDeviceController)((IUIFramework2)setup.Services[typeof(IUIFramework2)]).GetContext("BelneVel.ActiveDeviceController").Value;
        }

        /// <summary>
        /// The generation component of 095's configuration over the setup's services, with an FDT project of a PROFINET
        /// controller and one device on its network (the DTMs' parameter documents as the container hands them over).
        /// </summary>
        private static ITransformer<IDeviceController, IPlatformModel> Generate(ConnectionToolTests.Setup setup, out Mock<IMessageLog2> log, int swappedSignals = 0)
        {
            var device = new Mock<IDtm>();
            string deviceParameters = Parameters("io-device", ("ArId", "3"));
            device.As<IDtmParameter>().Setup(d => d.GetParameters("FDT")).Returns(deviceParameters);
            device.As<IDtmChannel>().Setup(d => d.GetChannels()).Returns(Mock.Of<IFdtChannelCollection>(c => c.GetEnumerator() == new object[0].GetEnumerator()));
            var controllerDtm = Dtm(DtmType.Communication, new ProfinetControllerDtm(), Parameters(null, ("StationName", "krc-pnio")), supported: true);
            var deviceDtm = Dtm(DtmType.Device, device.Object, deviceParameters, supported: false);
            controllerDtm.Setup(d => d.DtmChildren).Returns(new ReadOnlyCollection<IDtmProxy>(new[] { deviceDtm.Object }));
            deviceDtm.Setup(d => d.ParentDtm).Returns(controllerDtm.Object);
            deviceDtm.Setup(d => d.DtmChildren).Returns(new ReadOnlyCollection<IDtmProxy>(new IDtmProxy[0]));

            // The FDT adapter shows the device's signals (here words that swap their two bytes) under the device's tree item.
            var signals = Enumerable.Range(0, swappedSignals).Select(i => (IIOSignal)Mock.Of<IFdtSignal>(s => s.Name == "Word " + i && s.FullName == "Device\\Word " + i
                && s.SignalProviderSystemName == "Syritia.SignalConnection.Adapter.Fdt.FdtSignalAdapter" && s.IOType == IOType.Input && s.DataType == IecType.Word
                && s.SwappedBytes == 2 && s.Address == new SignalAddress(i * 16) && s.ParentDtm == deviceDtm.Object)).ToList();
            var node = Mock.Of<ITreeItem>(t => t.Tag == deviceDtm.Object && t.DisplayName == "Device" && t.SubItems == new ITreeItem[0]);
            setup.Device.Setup(d => d.TreeItems).Returns(new[] { node });
            setup.Device.Setup(d => d.GetIOSignals(node)).Returns(signals);

            var project = new Mock<IProject>();
            project.Setup(p => p.Children).Returns(new ReadOnlyCollection<IProjectNode>(new IProjectNode[] { controllerDtm.Object }));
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

        /// <summary>A DTM of the PROFINET bus (category PROFINET IO), supporting it (the controller) or requiring it.</summary>
        private static Mock<IDtmProxy> Dtm(DtmType type, object dtm, string parameters, bool supported)
        {
            var proxy = new Mock<IDtmProxy>();
            var profinet = Mock.Of<IBusCategory>(c => c.BusCategoryValue == new Guid("DFC98364-DAB8-493B-BB92-23B3F92FEBCD") && c.Supported == supported && c.Required == !supported);
            var categories = new ReadOnlyCollection<IBusCategory>(new[] { profinet });
            proxy.Setup(d => d.DtmType).Returns(type);
            proxy.Setup(d => d.ClassId).Returns(dtm.GetType().GUID.ToString());
            proxy.Setup(d => d.Name).Returns(type.ToString());
            proxy.Setup(d => d.OriginalName).Returns(type.ToString());
            proxy.Setup(d => d.SystemTag).Returns(type.ToString());
            proxy.Setup(d => d.EncapsulatedObject).Returns(dtm);
            proxy.Setup(d => d.BusCategories).Returns(categories);
            proxy.Setup(d => d.GetParametersAsString()).Returns(parameters);
            proxy.As<IProjectNode>().Setup(n => n.EncapsulatedObject).Returns(dtm);
            proxy.As<IProjectNode>().Setup(n => n.BusCategories).Returns(categories);
            return proxy;
        }

        /// <summary>
        /// A DTM's FDT parameter document: the exported variables and, for a PROFINET device, its network settings.
        /// </summary>
        private static string Parameters(string stationName, params (string Name, string Value)[] variables)
        {
            string exported = string.Concat(variables.Select(v => "<fdt:DtmVariable name=\"" + v.Name + "\"><fdt:Value><fdt:Display string=\"" + v.Value
                + "\"/><fdt:Variant dataType=\"ascii\"><fdt:StringData string=\"" + v.Value + "\"/></fdt:Variant></fdt:Value></fdt:DtmVariable>"));
            string bus = stationName == null ? string.Empty
                : "<BusInformation><UserDefinedBus><DeviceList xmlns=\"x-schema:FDTProfinetIOParameterSchema.xml\"><Network nameOfStation=\"" + stationName
                  + "\" dynIpAddress=\"false\" ipAddress=\"127.0.0.1\" ipSubnetMask=\"255.0.0.0\" ipDefaultGateway=\"0.0.0.0\" extAddrSupported=\"false\"/></DeviceList></UserDefinedBus></BusInformation>";
            return "<FDT xmlns=\"x-schema:DTMParameterSchema.xml\" xmlns:fdt=\"" + FdtTypes + "\" fdt:storageState=\"persistent\" fdt:dataSetState=\"allDataLoaded\">"
                + "<DtmDevice fdt:tag=\"Device\">" + bus + "<ExportedVariables><fdt:DtmVariables name=\"Exported\">" + exported + "</fdt:DtmVariables></ExportedVariables></DtmDevice></FDT>";
        }

        /// <summary>
        /// The FDT project's PROFINET controller as the container hands it over: an object of 185's communication DTM class
        /// (its COM class id), which the configuration's communication DTM entry names.
        /// </summary>
        [Guid("7CC21B3C-AA89-4AE1-B4EF-730214B574DE")]
        private sealed class ProfinetControllerDtm
        {
        }
    }
}
