using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.CoreUtil.IO.Compression.Zip;
using BelneVel.SignalConnection.Common;
using BelneVel.SignalConnection.ImportExportWizards;
using BelneVel.SignalConnection.ImportExportWizards.MpProjectExport;
using BelneVel.SignalConnection.ImportExportWizards.MpProjectImport;
using BelneVel.SignalConnection.KrcIoAdapter.MpAdapter;
using Moq;
using Syritia.Components;
using Syritia.ComponentsImpl;
using Syritia.Fdt.Container;
using BelneVel.VisualConfig.Mediator;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using Syritia.SignalConnection;
using Syritia.SignalConnection.Controls;
using Syritia.UIFramework;
using Xunit;

namespace SignalConnection.Tests
{
    /// <summary>
    /// The soft-PLC mediator (030 <see cref="MpMediator"/>, component "MpMediator" of 095's configuration, with the IDE of
    /// "MpServiceProvider") as the KRC variables assistant and the PLC project import/export filters reach it, on the
    /// controller of <see cref="ConnectionToolTests.Setup"/>, which holds no PLC project; the soft-PLC IDE is not installed here.
    /// </summary>
    public class MpMediatorTests
    {
        private static readonly string ConfigFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../095_WorkVisual/WorkVisual.exe.config");

        /// <summary>
        /// The import filter unpacks the chosen packed PLC project and stops where the mediator needs the soft-PLC IDE to
        /// open it: the code's "not installed" exception; the wizard stays on its page and the controller gets no project.
        /// </summary>
        [Fact]
        public void TheProjectImportStopsWhereTheSoftPlcIdeIsMissing()
        {
            var env = new Environment();
            string file = PackedProject();
            var import = env.Filter<MpProjectImportFilter>();
            import.NextPage();
            import.GetType().GetProperty("FileName", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(import, file);
            Assert.True(import.CanDoFinish);

            var error = Assert.Throws<MpNotInstalledEception>(() => import.Finish());

            Assert.Equal("Multiprog.NotInstalled", error.Message);
            Assert.False(import.IsFinished);
            Assert.IsType<MpProjectImportPage1>(import.CurrentPage);
            Assert.False(env.Mediator.IsMultiprogProjectInController(env.Controller));
            File.Delete(file);
        }

        /// <summary>
        /// With no cell to import into, the import filter has no page to show and offers neither Next nor Finish.
        /// </summary>
        [Fact]
        public void TheProjectImportOffersNoStepWithoutACell()
        {
            var env = new Environment();
            env.Services[typeof(IAtomsServices)] = Mock.Of<IAtomsServices>();
            var import = env.Filter<MpProjectImportFilter>();

            Assert.False(import.CanDoNext);
            Assert.False(import.CanDoFinish);
            Assert.Null(import.CurrentPage);
        }

        /// <summary>
        /// The export filter asks the mediator whether the chosen controller holds a PLC project; it holds none, so the
        /// filter shows its "no project in controller" message and the wizard does not finish.
        /// </summary>
        [Fact]
        public void TheProjectExportStopsAtAControllerWithoutPlcProject()
        {
            var env = new Environment();
            using (var main = new Form())
            {
                Mock.Get(env.UI).Setup(u => u.UIParent).Returns(main);
                var export = env.Filter<MpProjectExportFilter>();
                var shown = new List<string>();
                var timer = new Timer { Interval = 50 };
                timer.Tick += (s, e) =>
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f != main).ToList())
                    {
                        shown.Add(form.Text);
                        form.Close();
                    }
                };
                timer.Start();
                try
                {
                    export.Finish();
                }
                finally
                {
                    timer.Stop();
                    timer.Dispose();
                }

                Assert.Equal(new[] { "MPAdapter.MultiprogProject.Export" }, shown);
                Assert.False(export.IsFinished);
            }
        }

        /// <summary>
        /// The KRC variables assistant takes the mediator from the configuration: a selected PLC variable in the
        /// variables mode (the default) offers the switch to segments, not to variables; with no PLC project on the
        /// controller the switch leaves the mode as it is.
        /// </summary>
        [Fact]
        public void TheKrcVariablesAssistantFindsNoPlcProjectToSwitch()
        {
            var env = new Environment();
            var plcVariable = new ConnectableSignal(Mock.Of<IMpVariable>(v => v.Name == "bStart" && v.FullName == "Resource.bStart"));
            var view = Mock.Of<ISignalViewControlService>(v => v.FocusedConnectionControl == ConnectionControlEnum.Left
                && v.SelectedSignalsLeft == new List<ConnectableSignal> { plcVariable });
            env.Services[typeof(ISignalViewControlService)] = view;
            env.Services[typeof(ISyritiaCommandManager)] = new Mock<ISyritiaCommandManager> { DefaultValue = DefaultValue.Mock }.Object;
            env.Services[typeof(ISyritiaConfigurationService)] = new SyritiaConfigurationService(ConfigFile, null);
            var assistant = (SyritiaComponent)env.Create("KrcVariablesMpVariablesAssistant");
            int modeChanges = 0;
            env.Mediator.ConnectionModeChange += (s, e) => modeChanges++;

            var commands = assistant.Commands.Cast<Command>().ToDictionary(c => c.OriginalName);
            Assert.Equal(CommandStates.Enabled, commands["ConnectionTool.ActivateSegmentConnections"].GetCommandState(null));
            Assert.Equal(CommandStates.None, commands["ConnectionTool.ActivateVariablesConnections"].GetCommandState(null));
            commands["ConnectionTool.ActivateSegmentConnections"].Execute(null);

            Assert.False(env.Mediator.HasMultiprogProject);
            Assert.Null(env.Mediator.Project);
            Assert.Equal(MpConnectionMode.Variables, env.Mediator.ProjectSettings.ConnectionMode);
            Assert.Equal(0, modeChanges);
        }

        /// <summary>
        /// A controller holding a PLC project (its "MP" repository property and the project data stored in its "@MP"
        /// group) is reported from those data: the project is there, not opened, compiled as the stored flag says, its
        /// task names are the stored ones (also through the project data service of "MpServiceProvider"); compiling it
        /// needs the soft-PLC IDE.
        /// </summary>
        [Fact]
        public void AStoredPlcProjectIsReportedFromTheControllersDataAndCompilingItNeedsTheIde()
        {
            var env = new Environment();
            Mock.Get(env.Controller).As<IComposite>().Setup(c => c.ContainsProperty("MP")).Returns(true);
            var group = new Mock<ISignalsGroup>();
            var stored = new Dictionary<string, object> { { "TaskNames", new[] { "Cyclic" } }, { "IsMPProjectCompiled", true } };
            group.As<IComposite>().Setup(c => c.ContainsProperty(It.IsAny<string>())).Returns<string>(stored.ContainsKey);
            foreach (var entry in stored)
            {
                var property = new Mock<IObject>();
                property.As<IProperty>().Setup(p => p.Value).Returns(entry.Value);
                group.As<IComposite>().Setup(c => c[entry.Key]).Returns(property.Object);
            }

            var groups = new Mock<IDomainObjectList<ISignalsGroup>>();
            groups.Setup(g => g.Contains("@MP")).Returns(true);
            groups.Setup(g => g["@MP"]).Returns(group.Object);
            Mock.Get(env.Controller).Setup(c => c.SignalGroups).Returns(groups.Object);

            Assert.True(env.Mediator.HasMultiprogProject);
            Assert.False(env.Mediator.IsMultiprogProjectOpened);
            Assert.True(env.Mediator.IsMultiprogProjectCompiled);
            Assert.False(env.Mediator.IsMultiprogProjectSynchronized);
            Assert.Equal(new[] { "Cyclic" }, env.Mediator.Project.TaskNames);
            Assert.Equal(new[] { "Cyclic" }, ((IMpProjectData)env.Provider.GetService(typeof(IMpProjectData))).TaskNames);
            Assert.Throws<MpNotInstalledEception>(() => env.Mediator.Recompile(new List<IMpIOConfiguration>(), new List<IMpIOConfiguration>(),
                new Dictionary<string, string>(), new List<string>()));
        }

        /// <summary>A packed PLC project as the import reads it: an archive holding the zipped project (.zwp).</summary>
        private static string PackedProject()
        {
            string folder = Path.Combine(Path.GetTempPath(), "MpProject" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string inner = Path.Combine(folder, "Plc.zwp");
            using (var zip = new ZipFile(inner))
            {
                zip.AddEntry("Plc.mwt", "project");
                zip.AddEntry("Plc/Plc.pro", "resource");
                zip.Save();
            }

            string file = folder + ".zip";
            using (var zip = new ZipFile(file))
            {
                zip.AddFile(inner);
                zip.Save();
            }

            Directory.Delete(folder, true);
            return file;
        }

        /// <summary>
        /// The program's services of <see cref="ConnectionToolTests.Setup"/> (its controller is the cell's only and the
        /// active one) with the components "MpServiceProvider" and "MpMediator" of 095's configuration; a service no
        /// entry holds is asked of the service provider component, as the component framework does.
        /// </summary>
        private sealed class Environment
        {
            public Environment()
            {
                var setup = new ConnectionToolTests.Setup();
                this.Services = new Dictionary<Type, object>(setup.Services);
                this.UI = (IUIFramework2)this.Services[typeof(IUIFramework2)];
                this.Controller = (IDeviceController)this.UI.GetContext("BelneVel.ActiveDeviceController").Value;
                Mock.Get(this.Controller).Setup(c => c.DisplayName).Returns("KRC1");
                Mock.Get(this.Controller).DefaultValue = DefaultValue.Mock;
                var controller = this.Controller;
                var controllers = new Mock<IDomainObjectList<IDeviceController>>();
                controllers.As<IEnumerable<IDeviceController>>().Setup(l => l.GetEnumerator()).Returns(() => new List<IDeviceController> { controller }.GetEnumerator());
                controllers.As<ICollection<IDeviceController>>().Setup(l => l.Count).Returns(1);
                controllers.As<ICollection<IDeviceController>>().Setup(l => l.CopyTo(It.IsAny<IDeviceController[]>(), It.IsAny<int>()))
                    .Callback<IDeviceController[], int>((array, index) => array[index] = controller);
                this.Services[typeof(IAtomsServices)] = Mock.Of<IAtomsServices>(a => a.TheCell == Mock.Of<ICell>(c => c.DeviceControllers == controllers.Object));
                this.Services[typeof(IObjectStore)] = new Mock<IObjectStore>().Object;
                this.Services[typeof(IMessageLogs2)] = new Mock<IMessageLogs2> { DefaultValue = DefaultValue.Mock }.Object;
                this.Services[typeof(ISignalConnectionService)] = setup.Tool;
                this.Services[typeof(ISyritiaFdtContainer)] = new Mock<ISyritiaFdtContainer>().Object;
                this.Services[typeof(IVisualConfig)] = new Mock<IVisualConfig>().Object;
                this.provider = (IServiceProvider)this.Create("MpServiceProvider");
                this.Mediator = (MpMediator)this.Create("MpMediator");
                this.Services[typeof(IMpMediator)] = this.Mediator;
            }

            public Dictionary<Type, object> Services { get; }

            public IUIFramework2 UI { get; }

            public IDeviceController Controller { get; }

            public MpMediator Mediator { get; }

            private readonly IServiceProvider provider;

            /// <summary>The component "MpServiceProvider" (the IDE, the project settings and data of the mediator).</summary>
            public IServiceProvider Provider => this.provider;

            public IComponent Create(string componentName)
            {
                string typeName = Regex.Match(File.ReadAllText(ConfigFile), "<Component Name=\"" + Regex.Escape(componentName) + "\" Type=\"([^\"]*)\"").Groups[1].Value;
                var component = (IComponent)Activator.CreateInstance(Type.GetType(typeName, true));
                var site = new Mock<ISite>();
                site.Setup(s => s.GetService(It.IsAny<Type>())).Returns<Type>(t => this.Services.TryGetValue(t, out var service) ? service : this.provider?.GetService(t));
                component.Site = site.Object;
                return component;
            }

            /// <summary>The filter of type T of the wizard component "SignalConnectionImportExport".</summary>
            public T Filter<T>()
            {
                var component = (ImportExportWizardsComponent)this.Create("SignalConnectionImportExport");
                return component.GetImportExportFilter().OfType<T>().Single();
            }
        }
    }
}
