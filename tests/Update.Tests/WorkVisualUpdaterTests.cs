using System;
using System.IO;
using System.Threading;
using BelneVel.WorkVisualUpdaterComponent;
using BelneVel.WorkVisualUpdaterComponent.StartupCheckHandling;
using BelneVel.WorkVisualUpdaterComponent.UpdateSearchers;
using Xunit;

namespace Update.Tests
{
    public class WorkVisualUpdaterTests : IDisposable
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "wv-updates-" + Guid.NewGuid().ToString("N"));

        public void Dispose() => Directory.Delete(root, true);

        /// <summary>
        /// The update search finds the newer setup of the folder (not the older one, not one without its setup) and
        /// makes it the version to offer; the ShareFile searcher reaches no share here and adds nothing.
        /// </summary>
        [Fact]
        public void UpdateSearch_OffersTheNewerSetupOfTheFolder()
        {
            var current = UpdatePrepareViewModel.CurrentVersion;
            Setup($"pinkWorkVisual_V8.0.0_Build{current.Revision + 100}", true);
            Setup($"pinkWorkVisual_V8.0.0_Build{current.Revision + 200}", false);
            Setup($"pinkWorkVisual_V8.0.0_Build{current.Revision - 100}", true);

            var searchers = new IUpdateSearcher[]
            {
                new DirectoryUpdateSearcher(root, "WorkVisual", current, "WorkVisual") { BuildPrefix = "pink" },
                new ShareFileUpdateSearcher("WorkVisual", new Version(6, 0, 0, 1))
            };
            var model = new UpdatePrepareViewModel(new HiddenDialog(), null, searchers);
            model.LoadAvailableUpdates();

            var offered = Assert.Single(model.AvailableVersions);
            Assert.Same(offered, model.BestVersion);
            Assert.Equal(new Version(8, 0, 0, current.Revision + 100), offered.Version);
            Assert.Equal(Path.Combine(root, "WorkVisual", offered.VersionName), model.PrepareInstallation(offered));
            Assert.False(model.IsSearching);
        }

        /// <summary>
        /// A newer build whose number has more digits (1000 after the installed 950) is found, though its folder name
        /// sorts before the older build 940 as text.
        /// </summary>
        [Fact]
        public void UpdateSearch_FindsANewerBuildWithMoreDigits()
        {
            Setup("pinkWorkVisual_V8.0.0_Build940", true);
            Setup("pinkWorkVisual_V8.0.0_Build1000", true);
            var searcher = new DirectoryUpdateSearcher(root, "WorkVisual", new Version(8, 0, 0, 950), "WorkVisual") { BuildPrefix = "pink" };

            var found = Assert.Single(searcher.GetUpdateInfos(CancellationToken.None));
            Assert.Equal(new Version(8, 0, 0, 1000), found.Version);
        }

        private void Setup(string buildLabel, bool withSetup)
        {
            var folder = Directory.CreateDirectory(Path.Combine(root, "WorkVisual", buildLabel)).FullName;
            File.WriteAllText(Path.Combine(folder, "PortableCreator.exe"), "");
            if (withSetup) File.WriteAllText(Path.Combine(folder, "WorkVisualSetup.msi"), "");
        }
    }
}
