using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.Extensions;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.Common.KfdXml.ParameterLists;
using BelneVel.Contracts.DeviceInfo;
using BelneVel.EditorsAdapter;
using BelneVel.EditorsAdapter.Common;
using BelneVel.Technology;
using Syritia.Components;
using Syritia.ObjectStore;
using Xunit;

namespace Technology.Tests
{
    public class InlineFormManagerTests : IDisposable
    {
        private const string ShippedConfig = "../../../../bin/WorkVisual.exe.config";
        private const string MainSrc = @"KRC\R1\Program\Main.src";

        /// <summary>The path the editors give for the Main.src of the project's controller KRC1.</summary>
        private static readonly string Program = ExternalFilesUtilities.CreateArchiveFileUri(@"KRC1\ExternalFiles\" + MainSrc).OriginalString;

        private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "InlineForms" + Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose()
        {
            Directory.Delete(this.folder, true);
        }

        /// <summary>
        /// Controllers before 8.6 have no inline forms; from 8.6 on a KR C4 controller is offered the basis forms.
        /// </summary>
        [Fact]
        public void FormsDependOnTheControllersVersionAndTechnology()
        {
            Assert.Empty(this.StartManager(new ControllerInfo(ControllerType.KRC, new Version(8, 5, 9))).GetAvailableInlineForms(Program));
            Assert.Equal(3, this.StartManager(new ControllerInfo(ControllerType.KRC, new Version(8, 6))).GetAvailableInlineForms(Program).Count());
        }

        /// <summary>
        /// The inline form manager as the technology handler manager of the shell's configuration creates it (over the
        /// configuration service of the component framework and the controller info provider the shell's editor
        /// component, 068's EditorsAdapter, serves), next to the configured parameter list service the forms show their
        /// parameters in, for a project whose controller KRC1 (of the given type and version) holds the program. The
        /// manager component itself holds the WPF popup manager, which Mono cannot load, so it is started on Windows
        /// only; here the framework starts without it. The editor component's start (its StartupCompleted handler)
        /// creates the editor manager over 062's EditorControlFactory, whose methods have WPF types, which Mono cannot
        /// load (TypeLoadException), so the component is sited in the framework without being started.
        /// </summary>
        private IInlineFormManager StartManager(ControllerInfo controller)
        {
            string text = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ShippedConfig));
            Assert.Contains("<Component Name=\"TechnologyHandlerManager\" Type=\"BelneVel.Technology.TechnologyHandlerManger, BelneVel.Technology\"", text);
            Assert.Contains("<Component Name=\"EditorsAdapter\" Type=\"BelneVel.EditorsAdapter.EditorsAdapterComponent, BelneVel.EditorsAdapter\"", text);
            string[] components = { "ObjectStore", "AtomsServices", "ParameterList" };
            text = Regex.Replace(text, "\\s*<Component Name=\"([^\"]*)\"[^>]*/>", m => components.Contains(m.Groups[1].Value) ? m.Value : string.Empty);
            string config = Path.Combine(this.folder, Guid.NewGuid().ToString("N") + ".config");
            File.WriteAllText(config, text);

            var framework = new SyritiaComponentFramework(config, Path.Combine(this.folder, "user.config"));
            framework.Add(new EditorsAdapterComponent(), "EditorsAdapter");
            Assembly.Load("BelneVel.AtomsImpl");
            framework.Init();
            Assert.IsType<ParamListViewModel>(framework.GetService<IParameterList>());

            var store = framework.GetService<IObjectStore>();
            store.Solution.New(Path.Combine(this.folder, Guid.NewGuid().ToString("N") + ".wvs"));
            var cell = (ICell)store.DomainObjectManager.AddNew(typeof(ICell), "Cell");
            var krc = store.CreateDomainObject<IDeviceController>("KRC1");
            krc.ControllerType = controller.Type == ControllerType.KRC ? "KR C4" : controller.Type.ToString();
            krc.FirmwareVersion = controller.Version.ToString();
            cell.DeviceControllers.Add(krc);
            string file = Path.Combine(this.folder, Guid.NewGuid().ToString("N") + ".src");
            File.WriteAllText(file, "DEF Main( )\r\nEND\r\n");
            CommandProvider.GetInstance(store).GetCommand<IAddExternalFileCommand>().Execute(krc, new ExternalFileManifest("File", "Copy", @"KRC:\R1\Program\Main.src", null, null, null), file, MainSrc);
            Assert.Equal(Program, ExternalFilesUtilities.CreateArchiveFileUri(store.GetExternalFilesRepository(krc).GetFile(MainSrc).FullName).OriginalString);

            return new InlineFormManager(framework.GetService<ISyritiaConfigurationService>(), framework.GetService<IControllerInfoProvider>());
        }

        /// <summary>The type and version of the project's controller.</summary>
        private sealed class ControllerInfo
        {
            public ControllerInfo(ControllerType type, Version version)
            {
                this.Type = type;
                this.Version = version;
            }

            public ControllerType Type { get; }

            public Version Version { get; }
        }
    }
}
