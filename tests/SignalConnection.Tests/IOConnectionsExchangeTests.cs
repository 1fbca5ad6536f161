using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.Interfaces.ImportExportWizard;
using BelneVel.SignalConnection.Common.KrcSpecific;
using BelneVel.SignalConnection.ImportExportWizards;
using BelneVel.SignalConnection.ImportExportWizards.IOConnections.Export;
using BelneVel.SignalConnection.ImportExportWizards.IOConnections.Import;
using BelneVel.VisualConfig.Mediator;
using Moq;
using Syritia.Components;
using Syritia.Fdt.Container;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.SignalConnection;
using Syritia.SignalConnectionImpl;
using Syritia.UIFramework;
using Xunit;

namespace SignalConnection.Tests
{
    /// <summary>
    /// The I/O connections export and import of the import/export wizard (101, component "SignalConnectionImportExport"
    /// of 095's configuration) over the connection service of <see cref="ConnectionToolTests"/> (KRC I/O adapter with two
    /// digital inputs, an EtherCAT device).
    /// </summary>
    public class IOConnectionsExchangeTests
    {
        private const string FdtAdapter = "Syritia.SignalConnection.Adapter.Fdt.FdtSignalAdapter";

        /// <summary>
        /// Two controller inputs mapped onto the device's bit inputs are exported by the export filter into a file and
        /// imported by the import filter into another controller's mapping: the same two connections are made there.
        /// A file naming a device signal that the other project lacks leaves that connection out and ends on the
        /// error page.
        /// </summary>
        [Fact]
        public void ConnectionsExportedFromOneControllerAreImportedIntoAnother()
        {
            string file = Path.Combine(Path.GetTempPath(), "IOConnections" + Guid.NewGuid().ToString("N") + ".xml");
            var source = Project();
            ConnectionTool tool = source.Tool;
            Assert.True(tool.ConnectSignals(new[] { Krc(tool, "$IN[1]"), Krc(tool, "$IN[2]") },
                new[] { tool.GetConnectableSignal("EK1100/Term 2 (EL1008)/Input 2", FdtAdapter), tool.GetConnectableSignal("EK1100/Term 2 (EL1008)/Input 1", FdtAdapter) },
                new StringCollection()));

            var export = Filter<IOConnectionsExportFilter>(source);
            export.SelectedDeviceController = export.DeviceControllers.Single();
            export.FileName = file;
            export.NextPage();
            Assert.True(export.CanDoFinish);
            export.Finish();
            Assert.True(export.IsFinished);
            Assert.Contains("$IN[2]", File.ReadAllText(file));

            var target = Project();
            var import = Filter<IOConnectionsImportFilter>(target);
            import.SelectedDeviceController = import.DeviceControllers.Single();
            import.FileName = file;
            import.Finish();

            Assert.IsType<IOConnectionsImportSuccessPage>(import.CurrentPage);
            Assert.Equal(new[] { "$IN[1] -> EK1100/Term 2 (EL1008)/Input 2", "$IN[2] -> EK1100/Term 2 (EL1008)/Input 1" }, Pairs(target.Tool));

            File.WriteAllText(file, File.ReadAllText(file).Replace("Input 1", "Input 7"));
            var third = Project();
            import = Filter<IOConnectionsImportFilter>(third);
            import.SelectedDeviceController = import.DeviceControllers.Single();
            import.Finish();
            Assert.IsType<IOConnectionsImportErrorPage>(import.CurrentPage);
            Assert.Equal(new[] { "$IN[1] -> EK1100/Term 2 (EL1008)/Input 2" }, Pairs(third.Tool));
            File.Delete(file);
        }

        /// <summary>
        /// The analog scaling of a controller output (calibration factor and signed type, as its edit dialog sets
        /// them) is exported and set on the same output of another controller by the import.
        /// </summary>
        [Fact]
        public void AnAnalogOutputsScalingIsCarriedIntoAnotherController()
        {
            string file = Path.Combine(Path.GetTempPath(), "IOConnections" + Guid.NewGuid().ToString("N") + ".xml");
            var source = Project(1);
            IAnalogKrcSignal output = Analog(source.Tool);
            output.CalibrationFactor = 1000;
            output.SetDataType(IecType.Int);
            var export = Filter<IOConnectionsExportFilter>(source);
            export.SelectedDeviceController = export.DeviceControllers.Single();
            export.FileName = file;
            export.Finish();

            var target = Project(1);
            Assert.NotEqual(1000UL, Analog(target.Tool).CalibrationFactor);
            var import = Filter<IOConnectionsImportFilter>(target);
            import.SelectedDeviceController = import.DeviceControllers.Single();
            import.FileName = file;
            import.Finish();

            Assert.IsType<IOConnectionsImportSuccessPage>(import.CurrentPage);
            Assert.Equal(1000UL, Analog(target.Tool).CalibrationFactor);
            Assert.Equal(IecType.Int, Analog(target.Tool).DataType);
            File.Delete(file);
        }

        private static IAnalogKrcSignal Analog(ConnectionTool tool)
        {
            ISignalProvider krc = tool.GetSignalProvider("KrcIoAdapter");
            return krc.TreeItems.SelectMany(i => krc.GetIOSignals(i)).OfType<IAnalogKrcSignal>().Single();
        }

        private static IEnumerable<string> Pairs(ConnectionTool tool)
        {
            return tool.Connections.AllConnections.Select(c => c.From.SignalSystemName.Split('/').Last() + " -> " + c.To.SignalSystemName).OrderBy(p => p);
        }

        private static ConnectableSignal Krc(ConnectionTool tool, string name)
        {
            ISignalProvider krc = tool.GetSignalProvider("KrcIoAdapter");
            IIOSignal signal = krc.GetIOSignals(krc.TreeItems.First()).Single(s => s.Name == name);
            return tool.GetConnectableSignal(signal.FullName, "KrcIoAdapter");
        }

        /// <summary>
        /// The project of <see cref="ConnectionToolTests.Setup"/>; the device's signals are listed in one tree item and
        /// named by their last path element, as the FDT adapter lists and names a device's.
        /// </summary>
        internal static ConnectionToolTests.Setup Project(int analogOutputs = 0)
        {
            var setup = new ConnectionToolTests.Setup(analogOutputs: analogOutputs);
            var item = new Mock<ITreeItem>();
            item.Setup(i => i.SubItems).Returns(new List<ITreeItem>());
            setup.Device.Setup(d => d.TreeItems).Returns(new List<ITreeItem> { item.Object });
            setup.Device.Setup(d => d.GetIOSignals(item.Object)).Returns(setup.DeviceSignals.ToList());
            foreach (IIOSignal signal in setup.DeviceSignals)
            {
                Mock.Get(signal).As<IIOSignal>().Setup(s => s.Name).Returns(signal.FullName.Split('/').Last());
            }

            return setup;
        }

        /// <summary>
        /// The wizard component from 095's configuration, sited with the program's services (the controller of the
        /// setup is the cell's only one and the active one; the I/O mapping window is a mock), and its filter of type T.
        /// </summary>
        private static T Filter<T>(ConnectionToolTests.Setup setup) where T : IImportExportFilter
        {
            var ui = (IUIFramework2)setup.Services[typeof(IUIFramework2)];
            var controller = (IDeviceController)ui.GetContext("BelneVel.ActiveDeviceController").Value;
            Mock.Get(controller).Setup(c => c.DisplayName).Returns("KRC1");
            Mock.Get(controller).DefaultValue = DefaultValue.Mock;
            var controllers = new Mock<IDomainObjectList<IDeviceController>>();
            controllers.As<IEnumerable<IDeviceController>>().Setup(l => l.GetEnumerator()).Returns(() => new List<IDeviceController> { controller }.GetEnumerator());
            controllers.As<ICollection<IDeviceController>>().Setup(l => l.Count).Returns(1);
            controllers.As<ICollection<IDeviceController>>().Setup(l => l.CopyTo(It.IsAny<IDeviceController[]>(), It.IsAny<int>()))
                .Callback<IDeviceController[], int>((array, index) => array[index] = controller);
            var cell = Mock.Of<ICell>(c => c.DeviceControllers == controllers.Object);
            var services = new Dictionary<Type, object>(setup.Services)
            {
                [typeof(IAtomsServices)] = Mock.Of<IAtomsServices>(a => a.TheCell == cell),
                [typeof(IObjectStore)] = new Mock<IObjectStore>().Object,
                [typeof(ISignalConnectionService)] = setup.Tool,
                [typeof(ISyritiaFdtContainer)] = new Mock<ISyritiaFdtContainer>().Object,
                [typeof(IVisualConfig)] = new Mock<IVisualConfig>().Object,
                [typeof(IMessageLogs2)] = new Mock<IMessageLogs2> { DefaultValue = DefaultValue.Mock }.Object,
            };
            var component = (ImportExportWizardsComponent)ConnectionToolTests.Setup.Create("SignalConnectionImportExport", services);
            return component.GetImportExportFilter().OfType<T>().Single();
        }
    }
}
