using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using BelneVel.Common.ResourceAccess;
using BelneVel.Common.Tracing;
using BelneVel.Vrp.CommandInfo.Language;
using BelneVel.Vrp.CommandInfo.Troubleshooting;
using BelneVel.Vrp.Tracing;
using Syritia.Components;
using Xunit;

// The test classes share static stores (command provider, component framework): they run one after the other.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Diagnosis.Tests
{
    public class VirtualRemotePendantCommandTests
    {
        /// <summary>
        /// Language change: the language command switches the pendant's culture; afterwards only the active
        /// language's entry is enabled.
        /// </summary>
        [Fact]
        public void TheLanguageCommandSwitchesTheCultureAndEnablesOnlyTheActiveLanguage()
        {
            var before = CultureSwitch.CurrentCulture;
            var defaultBefore = CultureInfo.DefaultThreadCurrentUICulture;
            var command = new LanguageSelectorImpl().Commands.Cast<Command>().Single();
            try
            {
                command.Execute(null, "de-DE");
                Assert.Equal("de-DE", CultureSwitch.CurrentCulture.Name);
                Assert.Equal(CommandStates.Visible | CommandStates.Enabled, command.GetCommandState(null, "de-DE"));
                Assert.Equal(CommandStates.Visible, command.GetCommandState(null, "en-US"));
            }
            finally
            {
                CultureSwitch.CurrentCulture = before;
                CultureInfo.DefaultThreadCurrentUICulture = defaultBefore;
            }
        }

        /// <summary>
        /// Diagnosis package: the command is offered once the pendant's log file (the flat file listener of the system
        /// trace) has been written, and the package is a copy of that log, as the command saves it after its dialog.
        /// </summary>
        [Fact]
        public void TheDiagnosisPackageIsOfferedOnceTheLogIsWrittenAndCopiesIt()
        {
            string folder = Path.Combine(Path.GetTempPath(), "VrpDiag" + Guid.NewGuid().ToString("N"));
            var source = TraceSourceFactory.GetSource(PredefinedTraceSource.SystemTrace);
            var level = source.Switch.Level;
            var listener = new FlatFileTraceListener(Path.Combine(folder, "Vrp.log"));
            source.Listeners.Add(listener);
            source.Switch.Level = SourceLevels.All;
            try
            {
                Assert.Equal(CommandStates.Disabled, new DiagProviderImpl().Commands.Cast<Command>().Single().GetCommandState(null));

                source.TraceEvent(TraceEventType.Error, 0, "Controller 127.0.0.1 not reachable");
                var command = new DiagProviderImpl().Commands.Cast<Command>().Single();
                Assert.Equal("DiagProvider.CreateDiag", command.OriginalName);
                Assert.Equal(CommandStates.Enabled, command.GetCommandState(null));

                var package = Path.Combine(folder, "Diag.log");
                Assert.True(listener.TryCopyTo(package));
                Assert.Contains("Controller 127.0.0.1 not reachable", File.ReadAllText(package));
            }
            finally
            {
                source.Listeners.Remove(listener);
                source.Switch.Level = level;
                if (Directory.Exists(folder))
                {
                    Directory.Delete(folder, true);
                }
            }
        }

        /// <summary>
        /// Licences list: the licence provider component (created from the configuration as the pendant's start does)
        /// offers its command only while the licence folder exists.
        /// </summary>
        [Fact]
        public void TheLicencesCommandIsEnabledOnlyForAnExistingLicenceFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "VrpLic" + Guid.NewGuid().ToString("N"));
            string licences = Path.Combine(folder, "Licenses");
            Directory.CreateDirectory(licences);
            string config = Path.Combine(folder, "VirtualRemotePendant.exe.config");
            File.WriteAllText(config, "<configuration><configSections>"
                + "<section name=\"Syritia.SyritiaComponentFramework.Components\" type=\"Syritia.Internal.ConfigurationSectionHandler, Syritia.Components\" /></configSections>"
                + "<Syritia.SyritiaComponentFramework.Components type=\"Syritia.Components.ComponentReferenceConfiguration, Syritia.Components\">"
                + "<Component Name=\"LicenseProvider\" Type=\"BelneVel.Vrp.CommandInfo.Licenses.LicensesProviderImpl, VirtualRemotePendant\" LoadOnDemand=\"false\" />"
                + "</Syritia.SyritiaComponentFramework.Components></configuration>");
            try
            {
                using (var framework = new SyritiaComponentFramework(config, null))
                {
                    framework.Init();
                    var command = ((SyritiaComponent)framework.GetComponent("LicenseProvider")).Commands.Cast<Command>().Single();
                    Assert.Equal("LicenseProvider.ShowLicenses", command.OriginalName);
                    Assert.Equal(CommandStates.Enabled, command.GetCommandState(null, licences));
                    Assert.Equal(CommandStates.Disabled, command.GetCommandState(null, Path.Combine(folder, "Missing")));
                }
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
