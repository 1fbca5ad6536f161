using System;
using System.Globalization;
using System.IO;
using System.Linq;
using BelneVel.Common.ResourceAccess;
using BelneVel.Vrp.CommandInfo.Language;
using Syritia.Components;
using Xunit;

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
