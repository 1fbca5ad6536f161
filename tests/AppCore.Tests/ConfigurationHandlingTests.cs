/*
 * Runs ConfigurationHandling on a temporary tree made of a bin folder, optional extension folders
 * and a ConfigFiles target that the first copy creates. Copying takes App.exe.config and files
 * matching *.exe.*.config, gives another program's files this program's name, and keeps a single
 * checksum file in the target. The result tells whether anything was copied, so an unchanged
 * second run answers false. With the second argument true, a .bak of the main config supplies its
 * content. Extension folders add files, and a file name found in two sources is refused.
 */
using System;
using System.IO;
using System.Linq;
using BelneVel.AFApplicationCore;
using Xunit;

namespace AppCore.Tests
{
    /// <summary>
    /// The copy of the versioned configuration files that ApplicationCore.Run does before the component framework starts.
    /// </summary>
    public class ConfigurationHandlingTests
    {
        private static ConfigurationHandling Handling(TempFolder temp)
        {
            // Every test uses the same layout under its own temporary folder: Sub creates bin,
            // while ConfigFiles is left for the copy to create.
            return new ConfigurationHandling
            {
                ApplicationStartupPath = temp.Sub("bin"),
                ConfigFilesLocation = Path.Combine(temp.Path, "ConfigFiles"),
                ConfigFileName = "App.exe.config",
                ConfigFileNamePattern = "*.exe.*.config",
            };
        }

        [Fact]
        public void FilesAreCopiedOnceAndAgainWhenASourceChanges()
        {
            using (var temp = new TempFolder())
            {
                var handling = Handling(temp);
                File.WriteAllText(Path.Combine(handling.ApplicationStartupPath, "App.exe.config"), "<configuration />");
                File.WriteAllText(Path.Combine(handling.ApplicationStartupPath, "Tool.exe.Extra.config"), "<configuration />");

                Assert.True(handling.CopyConfigFiles(new string[0], false));
                Assert.True(File.Exists(Path.Combine(handling.ConfigFilesLocation, "App.exe.config")));
                // A file of another program is taken over under this program's name.
                Assert.True(File.Exists(Path.Combine(handling.ConfigFilesLocation, "App.exe.Extra.config")));
                // One checksum file covers the whole set, not one per copied file.
                Assert.Single(Directory.GetFiles(handling.ConfigFilesLocation, "*.checksum"));

                // Nothing has changed since the first copy, so nothing is copied and the call
                // answers false.
                Assert.False(handling.CopyConfigFiles(new string[0], false));

                File.WriteAllText(Path.Combine(handling.ApplicationStartupPath, "App.exe.config"), "<configuration><changed /></configuration>");
                Assert.True(handling.CopyConfigFiles(new string[0], false));
                Assert.Contains("changed", File.ReadAllText(Path.Combine(handling.ConfigFilesLocation, "App.exe.config")));
                // After the changed source is copied again, the target still holds a single
                // checksum file.
                Assert.Single(Directory.GetFiles(handling.ConfigFilesLocation, "*.checksum"));
            }
        }

        [Fact]
        public void BackupOfTheMainConfigIsUsedAndExtensionFoldersAreAdded()
        {
            using (var temp = new TempFolder())
            {
                var handling = Handling(temp);
                File.WriteAllText(Path.Combine(handling.ApplicationStartupPath, "App.exe.config"), "<configuration />");
                File.WriteAllText(Path.Combine(handling.ApplicationStartupPath, "App.exe.config.bak"), "<configuration><backup /></configuration>");
                string extension = temp.Sub("Extension");
                File.WriteAllText(Path.Combine(extension, "App.exe.Option.config"), "<configuration />");

                Assert.True(handling.CopyConfigFiles(new[] { extension }, true));

                Assert.Contains("backup", File.ReadAllText(Path.Combine(handling.ConfigFilesLocation, "App.exe.config")));
                Assert.True(File.Exists(Path.Combine(handling.ConfigFilesLocation, "App.exe.Option.config")));
            }
        }

        [Fact]
        public void AConfigFilePresentTwiceIsRefused()
        {
            using (var temp = new TempFolder())
            {
                var handling = Handling(temp);
                File.WriteAllText(Path.Combine(handling.ApplicationStartupPath, "App.exe.config"), "<configuration />");
                File.WriteAllText(Path.Combine(handling.ApplicationStartupPath, "App.exe.Option.config"), "<configuration />");
                string extension = temp.Sub("Extension");
                File.WriteAllText(Path.Combine(extension, "App.exe.Option.config"), "<configuration />");

                // App.exe.Option.config exists both in bin and in the extension folder, so the
                // copy throws InvalidOperationException instead of choosing one.
                Assert.Throws<InvalidOperationException>(() => handling.CopyConfigFiles(new[] { extension }, false));
            }
        }
    }
}
