/*
 * Runs the rollout import command with recorded fakes for all of its dependencies. The open-file
 * dialog returns one name, the file system hands back a stream holding an incomplete document, and
 * the test inspects the message box's recorded calls for the failure report.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Text;
using BelneVel.AFApplicationCore.View;
using BelneVel.Controls.MessageBox;
using BelneVel.CoreUtil.IO;
using BelneVel.UpdateManager.Commands.RolloutManager;
using BelneVel.UpdateManager.Persistence;
using BelneVel.UpdateManager.RolloutManagement.ViewModels;
using Shell.Tests;
using Xunit;

namespace Update.Tests
{
    /// <summary>
    /// The rollout manager's import of rollout files picked in the file dialog.
    /// </summary>
    public class RolloutImportTests
    {
        /// <summary>
        /// A rollout file cut off before its end is reported as an invalid rollout file; the import does not throw.
        /// </summary>
        [Fact]
        public void TruncatedRolloutFileIsReported()
        {
            var messageBox = new CallRecorder<ILandaliaMessageBoxLauncher>();
            // Canned results are keyed by member name, with a property under its get_ accessor
            // name; ShowDialog returning true takes the confirmed path.
            var dialog = new CallRecorder<IOpenFileDialog>(new Dictionary<string, object> { ["ShowDialog"] = (bool?)true, ["get_FileNames"] = new[] { "Weekly.xml" } }).Instance;
            // The XML opens a Rollout element and never closes it, so reading it cannot complete.
            var files = new CallRecorder<IFileSystemAccess>(new Dictionary<string, object> { ["OpenFile"] = new MemoryStream(Encoding.UTF8.GetBytes("<Rollout><Name>Weekly</Name>")) }).Instance;
            var fileInfos = new CallRecorder<IFileInfoFactory>(new Dictionary<string, object> { ["Create"] = new CallRecorder<IFileInfo>().Instance }).Instance;
            var command = new ImportRolloutCommand(files, messageBox.Instance, dialog, new CallRecorder<IRolloutDirectory>().Instance, fileInfos,
                new CallRecorder<IRolloutSettingsViewModelFactory>().Instance, new CallRecorder<IUpdateManagerPersistence>().Instance);
            var management = new CallRecorder<IRolloutManagementViewModel>(new Dictionary<string, object> { ["get_Rollouts"] = new ObservableCollection<IRolloutSettingsViewModel>() }).Instance;

            command.Execute(management);

            // Each recorded call pairs the member name with its arguments; the first argument of
            // Show must name the file the dialog returned.
            Assert.Contains(messageBox.Calls, c => c.Key == "Show" && ((string)c.Value[0]).Contains("Weekly.xml"));
        }
    }
}
