using System.Collections.Generic;
using BelneVel.Update.ClientUtils.RolloutManagement;
using BelneVel.UpdateManager;
using BelneVel.UpdateManager.Commands.RolloutManager;
using BelneVel.UpdateManager.Persistence;
using BelneVel.UpdateManager.Persistence.Data;
using BelneVel.UpdateManager.RolloutManagement.ViewModels;
using Shell.Tests;
using Xunit;

namespace Update.Tests
{
    /// <summary>
    /// A new rollout as the Update Manager's create command starts it: its settings dialog and its default name.
    /// </summary>
    public class RolloutCreationTests
    {
        /// <summary>
        /// The create command hands the dialog fresh settings, whose credential list is not set yet; the dialog
        /// opens with no credentials and gives an empty list back.
        /// </summary>
        [Fact]
        public void FreshSettingsOpenTheDialogWithNoCredentials()
        {
            var persistence = new CallRecorder<IUpdateManagerPersistence>(new Dictionary<string, object> { ["GetBundleInfos"] = new BundleInfo[0] }).Instance;
            var manager = new CallRecorder<IRolloutManager>(new Dictionary<string, object> { ["GetRolloutNames"] = new string[0] }).Instance;

            var viewModel = new RolloutSettingsViewModel(string.Empty, new RolloutSettings { MaximumDegreeOfParallelism = 10 }, EditMode.Create,
                persistence, manager, new CallRecorder<IImportDistributionDialog>().Instance);

            Assert.Empty(viewModel.DownloadCredentials);
            Assert.Empty(viewModel.ToRolloutSettings().DownloadCredentials);
        }

        /// <summary>
        /// A rollout named "Rollout 0" takes no number from the default names: alone it gives "Rollout 1", and
        /// beside "Rollout 1" the next free default name is "Rollout 2".
        /// </summary>
        [Fact]
        public void RolloutZeroLeavesTheDefaultNamesFromOne()
        {
            Assert.Equal("Rollout 1", RolloutCommandHelper.DetermineNextDefaultRolloutName(new[] { "Rollout 0" }));
            Assert.Equal("Rollout 2", RolloutCommandHelper.DetermineNextDefaultRolloutName(new[] { "Rollout 0", "Rollout 1" }));
        }
    }
}
