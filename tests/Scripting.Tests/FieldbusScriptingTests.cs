using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using BelneVel.Atoms.Device;
using BelneVel.CoreUtil.DependencyInjection;
using Landalia.WorkVisual.Scripting;
using Landalia.WorkVisual.Scripting.Extensions;
using Landalia.WorkVisual.ScriptingComponent;
using Microsoft.CodeAnalysis.Scripting;
using Moq;
using Syritia.Fdt.Container;
using Syritia.UIFramework;
using Xunit;

namespace Scripting.Tests
{
    /// <summary>
    /// Fieldbus configuration scripting (134, the "fieldbus" extension of wvsr.exe.config): the extension is loaded from
    /// the shipped configuration's list and its exports are registered and referenced by the script as the script
    /// execution service does (111 ScriptExecutionService.RegisterExtensionTypes/LoadScriptHost); a script run by 111's
    /// ScriptEngine reads the bus devices of the project's controller. The project's FDT container (a host of COM DTMs)
    /// and the user interface's active controller context are test doubles, and so is the script host's solution.
    /// </summary>
    public class FieldbusScriptingTests
    {
        private const string ActiveDeviceController = "BelneVel.ActiveDeviceController";

        /// <summary>
        /// The script lists the devices on the controller bus (KCB) of the active controller's project.
        /// </summary>
        [Fact]
        public void ScriptListsTheDevicesOfTheControllerBus()
        {
            var deviceController = Mock.Of<IDeviceController>();
            var engine = CreateEngine(deviceController, deviceController);

            IScriptSubmissionExecution execution = engine.ExecuteSubmission(
                "var bus = Solution.Cell.Controllers.First().GetFieldbusConfiguration().GetEtherCatCommunicationDtms().Single();\n" +
                "bus.BusType + \": \" + string.Join(\", \", bus.GetDevices().Select(d => d.DisplayName))");

            Assert.Empty(execution.Errors);
            Assert.Null(execution.Exception);
            Assert.Equal("ControllerBus: EK1100, EL1809", execution.ReturnValue);
        }

        /// <summary>
        /// The fieldbus configuration of a controller that is not the active one cannot be read.
        /// </summary>
        [Fact]
        public void AControllerThatIsNotActiveIsRefused()
        {
            var engine = CreateEngine(Mock.Of<IDeviceController>(), Mock.Of<IDeviceController>());

            IScriptSubmissionExecution execution = engine.ExecuteSubmission("Solution.Cell.Controllers.First().GetFieldbusConfiguration().GetCommunicationDtms()");

            Assert.Empty(execution.Errors);
            Assert.IsType<InvalidOperationException>(execution.Exception);
        }

        private static ScriptEngine CreateEngine(IDeviceController deviceController, IDeviceController activeController)
        {
            // The extension as wvsr.exe.config lists it.
            string assemblyName = XDocument.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "wvsr.exe.config"))
                .Descendants("ScriptingExtension").Select(e => (string)e.Attribute("Assembly"))
                .Single(a => a == "Landalia.WorkVisual.Scripting.FieldbusConfiguration");
            var extensionManager = new ScriptingExtensionManager(new[] { new ScriptingExtensionConfiguration { Assembly = assemblyName } });

            var container = new Container();
            foreach (IExportDescription description in extensionManager.GetExports())
            {
                container.Register(description.ExportType, description.Implementation);
            }

            var context = new Mock<IContext>();
            context.Setup(c => c.Value).Returns(activeController);
            var ui = new Mock<IUIFramework2>();
            ui.Setup(u => u.GetContext(ActiveDeviceController)).Returns(context.Object);
            container.Register<IUIFramework2>(ui.Object);
            container.Register<ISyritiaFdtContainer>(FdtProject());

            var controller = new Mock<IScriptingController>();
            controller.As<IExtendableScriptingObject>().Setup(c => c.Container).Returns(container);
            controller.As<IExtendableScriptingObject>().Setup(c => c.OriginalObject).Returns(deviceController);
            var controllers = new Mock<IScriptingControllersCollection>();
            controllers.Setup(c => c.GetEnumerator()).Returns(() => new List<IScriptingController> { controller.Object }.GetEnumerator());
            var solution = new Mock<IScriptingSolution>();
            solution.Setup(s => s.Cell.Controllers).Returns(controllers.Object);

            ScriptOptions options = ScriptOptions.Default.AddReferences(extensionManager.GetExtensionAssemblies()).AddReferences(typeof(ScriptRunner).Assembly)
                .AddImports(extensionManager.GetScriptImports()).AddImports("System.Linq");
            var host = new ScriptHost(new ScriptRunner(container, Mock.Of<IOptionPackageScripting>()), Mock.Of<IScriptRunnerEnvironment>(), solution.Object);
            return new ScriptEngine(host, options);
        }

        /// <summary>The project's FDT container: the controller bus with a coupler and an input terminal.</summary>
        private static ISyritiaFdtContainer FdtProject()
        {
            var devices = new[] { "EK1100", "EL1809" }.Select(name => Mock.Of<IDtmProxy>(d => d.Name == name)).ToList();
            var bus = new Mock<IDtmProxy>();
            bus.Setup(b => b.OriginalName).Returns("LANDALIA Controller Bus (KCB)");
            bus.Setup(b => b.DtmChildren).Returns(new ReadOnlyCollection<IDtmProxy>(devices));
            var project = new Mock<IProject>();
            project.Setup(p => p.Children).Returns(new ReadOnlyCollection<IProjectNode>(new List<IProjectNode> { bus.Object }));
            return Mock.Of<ISyritiaFdtContainer>(c => c.Project == project.Object);
        }
    }
}
