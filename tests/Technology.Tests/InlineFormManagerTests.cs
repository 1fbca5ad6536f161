using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using BelneVel.Common.KfdXml.ParameterLists;
using BelneVel.Contracts.DeviceInfo;
using BelneVel.EditorsAdapter.Common;
using BelneVel.Technology;
using Syritia.Components;
using Xunit;

namespace Technology.Tests
{
    public class InlineFormManagerTests : IDisposable
    {
        private const string ShippedConfig = "../../../../bin/WorkVisual.exe.config";
        private const string Program = "KRC1/R1/Program/Main.src";

        private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "InlineForms" + Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose()
        {
            Directory.Delete(this.folder, true);
        }

        /// <summary>
        /// Controllers before 8.6 have no inline forms; a KRC5 controller takes the VW technology, so the basis forms are
        /// offered only when it has the basis technology as an option.
        /// </summary>
        [Fact]
        public void FormsDependOnTheControllersVersionAndTechnology()
        {
            Assert.Empty(this.StartManager(new ControllerInfo(ControllerType.KRC, new Version(8, 5, 9))).GetAvailableInlineForms(Program));
            Assert.Empty(this.StartManager(new ControllerInfo(ControllerType.KRC5, new Version(8, 6))).GetAvailableInlineForms(Program));
            Assert.Equal(3, this.StartManager(new ControllerInfo(ControllerType.KRC5, new Version(8, 6), "BasisTech")).GetAvailableInlineForms(Program).Count());
        }

        /// <summary>
        /// The inline form manager as the technology handler manager of the shell's configuration creates it (over the
        /// configuration service of the component framework), next to the configured parameter list service the forms
        /// show their parameters in. The manager component itself holds the WPF popup manager, which Mono cannot load,
        /// so it is started on Windows only; here the framework starts without it.
        /// </summary>
        private IInlineFormManager StartManager(ControllerInfo controller)
        {
            string text = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ShippedConfig));
            Assert.Contains("<Component Name=\"TechnologyHandlerManager\" Type=\"BelneVel.Technology.TechnologyHandlerManger, BelneVel.Technology\"", text);
            text = Regex.Replace(text, "\\s*<Component Name=\"([^\"]*)\"[^>]*/>", m => m.Groups[1].Value == "ParameterList" ? m.Value : string.Empty);
            string config = Path.Combine(this.folder, Guid.NewGuid().ToString("N") + ".config");
            File.WriteAllText(config, text);

            var framework = new SyritiaComponentFramework(config, Path.Combine(this.folder, "user.config"));
            framework.Add(new ControllerInfoProviderComponent(controller), "ControllerInfoProvider");
            framework.Init();
            Assert.IsType<ParamListViewModel>(framework.GetService<IParameterList>());
            return new InlineFormManager(framework.GetService<ISyritiaConfigurationService>(), framework.GetService<IControllerInfoProvider>());
        }

        /// <summary>
        /// The controllers of the project, as the editors adapter (068, not built yet) tells them for a file.
        /// </summary>
        private sealed class ControllerInfoProviderComponent : SyritiaComponent, IControllerInfoProvider
        {
            private readonly IControllerInfo controller;

            public ControllerInfoProviderComponent(IControllerInfo controller)
            {
                this.controller = controller;
            }

            public IControllerInfo GetControllerInfo(string path)
            {
                return path.StartsWith("KRC1/", StringComparison.Ordinal) ? this.controller : null;
            }
        }

        private sealed class ControllerInfo : IControllerInfo
        {
            public ControllerInfo(ControllerType type, Version version, params string[] options)
            {
                this.Type = type;
                this.Version = version;
                this.Options = options;
            }

            public IReadOnlyCollection<string> Options { get; }

            public ControllerType Type { get; }

            public Version Version { get; }
        }
    }
}
