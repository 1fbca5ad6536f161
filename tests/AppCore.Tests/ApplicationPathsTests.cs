/*
 * Writes a small config file into a temporary folder and opens it as an exe configuration. It
 * builds an application path service from that configuration and installs the service into the
 * static ApplicationPaths through its non-public Initialize method. The checks show that an
 * absolute path is taken as written, a relative one is joined to the startup folder, an
 * unconfigured path keeps its standard value, and a non-path setting is not counted as a path.
 */
using System.Configuration;
using System.IO;
using System.Reflection;
using BelneVel.AFApplicationCore;
using Syritia.Components;
using Xunit;

namespace AppCore.Tests
{
    /// <summary>
    /// The application paths configured in the program's config, handed to ApplicationPaths as
    /// ApplicationCore.InitTemporaryApplicationPathService does at start.
    /// </summary>
    public class ApplicationPathsTests
    {
        private static void Initialize(ISyritiaApplicationPathService service)
        {
            // Reflection reaches the non-public static Initialize, which takes the service as its
            // only argument.
            typeof(ApplicationPaths).GetMethod("Initialize", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { service });
        }

        [Fact]
        public void ConfiguredPathsReplaceTheStandardFolders()
        {
            using (var temp = new TempFolder())
            {
                string configFile = Path.Combine(temp.Path, "App.exe.config");
                File.WriteAllText(configFile, "<configuration><appSettings>"
                    + "<add key=\"UserAppDataPath\" value=\"" + Path.Combine(temp.Path, "User") + "\" />"
                    + "<add key=\"LocalUserAppDataPath\" value=\"[AppData]\" />"
                    + "<add key=\"UseLandaliaFramework\" value=\"false\" />"
                    + "</appSettings></configuration>");
                var configuration = ConfigurationManager.OpenMappedExeConfiguration(new ExeConfigurationFileMap { ExeConfigFilename = configFile }, ConfigurationUserLevel.None);
                // Read before Initialize, because the config sets no temp path and the value
                // afterwards must equal this standard one.
                string standardTemp = ApplicationPaths.TempPath;

                var service = ApplicationPathService.Create(configuration);
                Initialize(service);
                try
                {
                    Assert.Equal(Path.Combine(temp.Path, "User"), ApplicationPaths.UserAppDataPath);
                    // Relative paths count from the startup folder.
                    Assert.Equal(Path.Combine(ApplicationPaths.StartupPath, "[AppData]"), ApplicationPaths.LocalUserAppDataPath);
                    Assert.Equal(standardTemp, ApplicationPaths.TempPath);
                    Assert.False(service.ContainsPath("UseLandaliaFramework"));
                }
                finally
                {
                    // Runs even when an assertion fails, so the service bound to the soon-deleted
                    // temporary folder does not stay installed in the static ApplicationPaths.
                    Initialize(null);
                }
            }
        }
    }
}
