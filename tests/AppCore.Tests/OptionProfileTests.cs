using System.IO;
using BelneVel.AFApplicationCore.OptionHandling;
using Syritia.ComponentsImpl;
using Xunit;

namespace AppCore.Tests
{
    /// <summary>
    /// The option profile selection at start: the profile name saved in the user config through the configuration
    /// service is read back from the file before the component framework runs. (OptionProfileSelector itself needs
    /// TheApplication, which Mono cannot load: its interface methods name WPF types.)
    /// </summary>
    public class OptionProfileTests
    {
        [Fact]
        public void SavedProfileIsSelectedAtTheNextStart()
        {
            using (var temp = new TempFolder())
            {
                string appConfig = Path.Combine(temp.Path, "App.exe.config");
                string userConfig = Path.Combine(temp.Path, "user.config");
                File.WriteAllText(appConfig, "<configuration />");
                var configurationService = new SyritiaConfigurationService(appConfig, userConfig);
                new ApplicationConfigurationAccessor(userConfig).SetActiveOptionProfileName("Robots", configurationService);
                configurationService.SaveUserConfiguration();

                // Read from the file by a new accessor, as at the next start before the framework runs.
                Assert.Equal("Robots", new ApplicationConfigurationAccessor(userConfig).GetActiveOptionProfileName());
            }
        }

        [Fact]
        public void MissingOrBrokenUserConfigGivesNoProfileName()
        {
            using (var temp = new TempFolder())
            {
                string userConfig = Path.Combine(temp.Path, "user.config");
                Assert.Null(new ApplicationConfigurationAccessor(userConfig).GetActiveOptionProfileName());

                File.WriteAllText(userConfig, "<configuration><ActiveOptionProfileConfig>");
                Assert.Null(new ApplicationConfigurationAccessor(userConfig).GetActiveOptionProfileName());
            }
        }
    }
}
