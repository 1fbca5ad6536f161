using System;
using System.IO;
using Syritia.Components;
using Syritia.StandardUI;
using Syritia.UIFramework;
using Xunit;

namespace Shell.Tests
{
    public class FileBasedProjectMergeTests : IDisposable
    {
        private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "FileMerge" + Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose()
        {
            Directory.Delete(this.folder, true);
        }

        /// <summary>
        /// The file-based project merge (133's component from the shell's configuration) installs the two commands
        /// the merge component (195) hands the old merge on to, under the names it asks for.
        /// </summary>
        [Fact]
        public void ShellStartsProjectMergeWithTheCommandsTheMergeManagerHandsOnTo()
        {
            string config = ShellConfig.With(this.folder, "UIFramework", "ObjectStore", "ProjectMerge", "MergeManager");
            StandardUIFramework.GetMainForm();
            using (var framework = new SyritiaComponentFramework(config, Path.Combine(this.folder, "user.config")))
            {
                framework.Init();
                var commands = framework.GetService<ISyritiaCommandManager>();
                Assert.NotNull(commands.GetCommandInfo("BelneVel.ProjectMerge").Command);
                Assert.NotNull(commands.GetCommandInfo("BelneVel.ProjectMergeDialog").Command);
            }
        }
    }
}
