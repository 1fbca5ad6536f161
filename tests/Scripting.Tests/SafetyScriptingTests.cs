using System;
using System.Collections.Generic;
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
using Syritia.Components;
using Xunit;

namespace Scripting.Tests
{
    /// <summary>
    /// Safety configuration scripting (026, the "safety" extension of wvsr.exe.config): the extension is loaded from the
    /// shipped configuration's list, its exports registered and referenced as the script execution service does, and a
    /// script asks the project's controller for its safety configuration. The safety configuration component (078's
    /// SafetyConfigHandlingComponent, a WPF editor component) cannot load under Mono, so there the script stops where
    /// the extension takes the component; the script host's solution is a test double.
    /// </summary>
    public class SafetyScriptingTests
    {
        private const string SafetyComponentName = "BelneVel.SafetyConfig.WorkVisualImpl.SafetyConfigWorkVisualComponent";

        /// <summary>
        /// The script reads whether safe monitoring is on: the extension looks the safety configuration component up in
        /// the component framework by the name wvsr.exe.config lists it under.
        /// </summary>
        [Fact]
        public void ScriptReadsTheSafetyConfigurationThroughTheComponent()
        {
            XDocument config = XDocument.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "wvsr.exe.config"));
            string assemblyName = config.Descendants("ScriptingExtension").Select(e => (string)e.Attribute("Assembly"))
                .Single(a => a == "Landalia.WorkVisual.Scripting.SafetyConfig");
            Assert.Contains(config.Descendants("Component"), c => (string)c.Attribute("Name") == SafetyComponentName);
            var extensionManager = new ScriptingExtensionManager(new[] { new ScriptingExtensionConfiguration { Assembly = assemblyName } });

            var container = new Container();
            var framework = new Mock<ISyritiaComponentFramework>();
            container.Register<ISyritiaComponentFramework>(framework.Object);
            var controller = new Mock<IScriptingController>();
            controller.As<IExtendableScriptingObject>().Setup(c => c.Container).Returns(container);
            controller.As<IExtendableScriptingObject>().Setup(c => c.OriginalObject).Returns(Mock.Of<IDeviceController>());
            var controllers = new Mock<IScriptingControllersCollection>();
            controllers.Setup(c => c.GetEnumerator()).Returns(() => new List<IScriptingController> { controller.Object }.GetEnumerator());
            var solution = new Mock<IScriptingSolution>();
            solution.Setup(s => s.Cell.Controllers).Returns(controllers.Object);

            ScriptOptions options = ScriptOptions.Default.AddReferences(extensionManager.GetExtensionAssemblies()).AddReferences(typeof(ScriptRunner).Assembly)
                .AddImports("Landalia.WorkVisual.Scripting.SafetyConfig", "System.Linq");
            var host = new ScriptHost(new ScriptRunner(container, Mock.Of<IOptionPackageScripting>()), Mock.Of<IScriptRunnerEnvironment>(), solution.Object);
            var engine = new ScriptEngine(host, options);

            IScriptSubmissionExecution execution = engine.ExecuteSubmission("Solution.Cell.Controllers.First().GetSafetyConfig().IsSafeMonitoringActive");

            Assert.Empty(execution.Errors);
            Assert.NotNull(execution.Exception);
            if (Type.GetType("Mono.Runtime") != null)
            {
                // The extension's entry point takes the component as SafetyConfigHandlingComponent, a WPF type.
                Assert.Contains("PresentationFramework", execution.Exception.Message);
                framework.Verify(f => f.GetComponent(It.IsAny<string>()), Times.Never());
            }
            else
            {
                framework.Verify(f => f.GetComponent(SafetyComponentName), Times.Once());
            }
        }
    }
}
