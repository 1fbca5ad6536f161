using System;
using System.IO;
using System.Linq;
using BelneVel.Technology;
using LanviTix.TechnologyManager.Ilf;
using LanviTix.TechnologyManager.Ilf.SoftKeys;
using Syritia.Components;
using Xunit;

namespace AddOns3D.Tests
{
    /// <summary>
    /// 135's ILF technology manager: its parts read the manager's shipped configuration (the embedded
    /// BuildInConfig.config). Without a component framework its BuildInConfigManager opens that file through
    /// <c>ExeConfigurationFileMap(string)</c>, which Mono's System.Configuration lacks, so here the configuration is
    /// served by a component framework started over the same file, as a host with the framework does. The forms'
    /// providers (106) return WPF controls, which Mono cannot load, so the fold a form writes is followed through
    /// the code (README).
    /// </summary>
    public class TechnologyManagerIlfTests : IDisposable
    {
        private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "Ilf" + Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose()
        {
            Directory.Delete(this.folder, true);
        }

        /// <summary>
        /// The inline form manager offers the editor the basis technology's logic forms of the shipped configuration
        /// for a program of the controller the manager assumes without a project (software 8.6); the soft key bar
        /// provider offers the same commands.
        /// </summary>
        [Fact]
        public void ShippedConfigurationOffersTheBasisLogicFormsForAProgram()
        {
            string config = Path.Combine(this.folder, "BuildInConfig.config");
            using (Stream resource = typeof(SimInlineFormManager).Assembly.GetManifestResourceStream("LanviTix.TechnologyManager.Ilf.Configuration.BuildInConfig.config"))
            using (Stream file = File.Create(config))
            {
                resource.CopyTo(file);
            }

            var framework = new SyritiaComponentFramework(config, Path.Combine(this.folder, "user.config"));
            framework.Init();

            IInlineFormManager manager = new SimInlineFormManager(framework, new SimControllerInfoProvider(null));
            IInlineFormDescription logic = Assert.Single(manager.GetGroupedInlineForms("R1/Program/Main.src"));
            Assert.Null(logic.Provider);
            Assert.Equal(new[] { "OUT", "TIMER", "WAIT" }, logic.Children.Select(c => c.Command));
            Assert.Equal("BelneVel.BasisTech.InlineForms.Logics.OutInlineForms.Out", logic.Children[0].Provider);
            Assert.Equal("BasisTech", logic.Children[0].Option);

            var softKeys = new SimSoftKeyBarProvider(framework, null, null, null);
            Assert.Equal(new[] { "Logic", "OUT", "TIMER", "WAIT" }, softKeys.InlineFormCommands.Select(c => c.DisplayName));
        }
    }
}
