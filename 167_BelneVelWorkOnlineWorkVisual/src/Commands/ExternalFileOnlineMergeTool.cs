/*
 * Lets the user run an external tool on a controller file against the external file the provider
 * returns for that controller and path. On execute, the command takes the controller, connection
 * manager and target path from its parameters and downloads the controller's file into a temporary
 * file. It then runs the first visible tool command with a fresh MergeExecutor, the external file
 * and that download. When the executor reports that the tool has finished, a changed result
 * activates the matching sync item, the temporary file is deleted and the executor is released;
 * connection and file failures are logged and shown in a message box.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using Syritia.Components;
using JetBrains.Annotations;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.Atoms.Device;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.Logging;
using BelneVel.Diff.Contracts;
using BelneVel.Diff.MergeTools.DataContracts;
using BelneVel.Diff.MergeTools.Execution;
using BelneVel.Diff.MergeTools.DataContracts.Enums;
using BelneVel.Diff.MergeTools.ViewModels.Commands.MergeToolCommands;
using BelneVel.WorkOnline;
using BelneVel.WorkOnline.Connections;
using BelneVel.WorkOnline.Contracts;
using BelneVel.WorkOnline.ViewModel;
using BelneVel.WorkVisualCommonUI;
using BelneVel.WorkOnlineWorkVisual.Properties;

namespace BelneVel.WorkOnlineWorkVisual.Commands
{
    /// <summary>
    /// Carries the parsed command parameters; any member is null when the caller supplied no
    /// argument of that type.
    /// </summary>
    public class ExternalFileOnlineMergeToolParameter
    {
        public IConnectionManager ConnectionManager { get; set; }

        public IDeviceController Controller { get; set; }
        public string TargetPath { get; set; }
    }

    public class ExternalFileOnlineMergeToolCommand : Command
    {

        /// <summary>
        /// The fields from executor to commandParameters hold the state of the latest execution
        /// until the executor's finished event cleans it up; a new execution overwrites them.
        /// </summary>
        private MergeExecutor executor;
        private string downloadedTargetFilePath;
        private IExternalFileProvider fileProvider;
        private SyncJobViewModel jobViewModel;
        private ExternalFileOnlineMergeToolParameter commandParameters;
        private IOutputWindow logger;
        public WorkOnlineWorkVisualComponent Component { get; }
        private IExternalToolService toolOnlineService;

        /// <summary>
        /// The new Guid in the name gives every instance its own command name.
        /// </summary>
        public ExternalFileOnlineMergeToolCommand(WorkOnlineWorkVisualComponent component) : this(
                component, $"WorkOnline.ExternalFileOnlineMergeTool.{Guid.NewGuid()}")
        {
        }

        protected ExternalFileOnlineMergeToolCommand([NotNull] WorkOnlineWorkVisualComponent component,
            [NotNull] string commandName)
        {
            Component = component;
            OriginalName = commandName;
        }

        internal IOutputWindow TraceLogger =>
                logger ?? (logger = OutputWindow.GetInstance("BelneVel.WorkOnlineWorkVisual"));

        /// <summary>
        /// Setting a new executor, including null, detaches OnExternalToolClosed from the previous
        /// one; subscribing to the new executor is left to OnExecute.
        /// </summary>
        private MergeExecutor Executor
        {
            get => executor;
            set
            {
                if (executor != null)
                {
                    executor.FileMergeFinished -= OnExternalToolClosed;
                }
                executor = value;
            }
        }
        /// <summary>
        /// Both services are fetched from the component on first use and then cached for the
        /// lifetime of the command.
        /// </summary>
        private IExternalFileProvider ExternalFileProvider => fileProvider ??
                                                              (fileProvider =
                                                                      Component.GetService<IExternalFileProvider>());

        internal IExternalToolService ToolOnlineService =>
                toolOnlineService ?? (toolOnlineService = Component.GetService<IExternalToolService>());

        /// <summary>
        /// The command is visible only while some tool command reports Visible for the parsed
        /// parameters, so availability follows the registered tools and the target path.
        /// </summary>
        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            var cmdParams = ParseCommandParameter(parameters);
            return GetPreferredToolCommand(cmdParams) == null ? CommandStates.Hidden : CommandStates.Visible;
        }

        /// <summary>
        /// Returns the first non-directory sync item whose current modification path equals
        /// filePath according to ArePathsEqual, or null when none matches; both arguments must be
        /// non-null.
        /// </summary>
        [CanBeNull]
        internal static SyncItemViewModel GetSelectedFileSyncItem([NotNull] IList<SyncItemViewModel> syncItems,
            [NotNull] string filePath)
        {
            if (syncItems == null)
            {
                throw new ArgumentNullException(nameof(syncItems));
            }
            if (filePath == null)
            {
                throw new ArgumentNullException(nameof(filePath));
            }
            return syncItems.FirstOrDefault(i => WorkOnline.FileOperationsUtil.Normalize.ArePathsEqual(i.Item.Modification.CurrentPath, filePath) && !i.IsDirectory);
        }

        protected override void OnExecute(object context, params object[] parameters)
        {
            // The sync job view model is kept for ExternalToolClosed, which looks up the edited
            // item in its SyncItems.
            jobViewModel = context as SyncJobViewModel;
            commandParameters = ParseCommandParameter(parameters);

            // ReSharper disable once PossibleNullReferenceException
            var externalFile = ExternalFileProvider?.GetExternalFile(commandParameters.Controller, commandParameters.TargetPath);

            // Reset before the download, so a failure before the download completes leaves an
            // empty path, which DeleteTempFile ignores.
            downloadedTargetFilePath = string.Empty;
            var caption = Resources.LoadControllerFileGenericErrorTitle;

            try
            {
                var connectionTarget = commandParameters.ConnectionManager.GetActiveConnectionTarget();
                downloadedTargetFilePath = DownloadTargetFile(connectionTarget, commandParameters.TargetPath);
                // The executor is created and subscribed before the tool command runs, so the
                // handler is already in place when the tool starts. The tool command receives this
                // command, the executor, the external file and the downloaded path.
                Executor = new MergeExecutor();
                Executor.FileMergeFinished += OnExternalToolClosed;
                GetPreferredToolCommand(commandParameters)?.Execute(this, Executor, externalFile, downloadedTargetFilePath);
            }
            catch (TargetNotReachableException e)
            {
                // Each of the first three failure paths deletes any downloaded file before it
                // shows the error.
                TraceLogger.Error("ConnectionTarget not reachable.");
                TraceLogger.Error(e.ToString());
                DeleteTempFile(downloadedTargetFilePath);
                LandaliaMessageBox.Show(e.Message, caption, MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            catch (FileNotFoundException e)
            {
                TraceLogger.Error("File '" + commandParameters.TargetPath + "' not found.");
                TraceLogger.Error(e.ToString());
                DeleteTempFile(downloadedTargetFilePath);
                LandaliaMessageBox.Show(
                        string.Format(Resources.LoadControllerFileDoesNotExist, commandParameters.TargetPath), caption,
                        MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            catch (SynchronizationException e)
            {
                TraceLogger.Error("Comparing / Merging the repository file with the online version failed.");
                TraceLogger.Error(e.ToString());
                DeleteTempFile(downloadedTargetFilePath);
                LandaliaMessageBox.Show(Resources.LoadControllerFileGenericError, caption, MessageBoxButton.OK,
                        MessageBoxImage.Hand);
            }
            catch (InvalidOperationException e)
            {
                // This path is only logged: no temporary file is deleted and no message is shown.
                TraceLogger.Error("Could not get modification for selected file.");
                TraceLogger.Error(e.ToString());
            }
        }

        /// <summary>
        /// A null or empty path means nothing was downloaded and is skipped; any other path is
        /// removed with File.Delete.
        /// </summary>
        private static void DeleteTempFile([NotNull] string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return;
            }
            File.Delete(path);
        }

        /// <summary>
        /// Checks the target's availability and the file's existence before reading, then copies
        /// the remote stream into a new file from Path.GetTempFileName and returns that file's
        /// path. A missing file raises FileNotFoundException, which OnExecute reports. The
        /// temporary file is created only after OpenRead succeeds.
        /// </summary>
        private static string DownloadTargetFile([NotNull] IConnectionTarget connectionTarget,
                    [NotNull] string targetPath)
        {
            connectionTarget.CheckAvailability();
            if (!connectionTarget.FileExists(targetPath))
            {
                throw new FileNotFoundException("File does not exist " + targetPath);
            }
            string tempFilePath;
            using (var targetStream = connectionTarget.OpenRead(targetPath))
            {
                tempFilePath = Path.GetTempFileName();
                StreamCopy.SaveStreamToFile(targetStream, tempFilePath);
            }
            return tempFilePath;
        }

        /// <summary>
        /// Picks the first argument of each type regardless of position, so parameter order does
        /// not matter. For example, (connectionManager, "file.txt", controller) sets all three
        /// members, and an absent type leaves its member null.
        /// </summary>
        private static ExternalFileOnlineMergeToolParameter ParseCommandParameter(object[] parameters)
        {
            return new ExternalFileOnlineMergeToolParameter
            {
                TargetPath = parameters.OfType<string>().FirstOrDefault(),
                Controller = parameters.OfType<IDeviceController>().FirstOrDefault(),
                ConnectionManager = parameters.OfType<IConnectionManager>().FirstOrDefault(),
            };
        }

        /// <summary>
        /// Without changes nothing is marked; otherwise the sync item for the target path, if one
        /// is found, has its active state set to true.
        /// </summary>
        private void ExternalToolClosed([NotNull] bool hasChanges,
            [NotNull] ExternalFileOnlineMergeToolParameter toolParameters)
        {
            if (!hasChanges)
            {
                return;
            }
            GetSelectedFileSyncItem(jobViewModel.SyncItems, toolParameters.TargetPath)?.ChangeActiveState(true);
        }

        /// <summary>
        /// Returns the first merge command from the tool service for the target path whose state is
        /// Visible for these parameters, or null. Subclasses override it to choose another tool
        /// type.
        /// </summary>
        [CanBeNull]
        public virtual Command GetPreferredToolCommand(ExternalFileOnlineMergeToolParameter cmdParams)
        {
            var commandInfos = ToolOnlineService.GetCommands<MergeExternalFileWithToolCommand>(
                ExternalToolType.Merge,
                cmdParams.TargetPath).ToList();

            if (!commandInfos.Any())
            {
                return null;
            }
            var command = commandInfos
                .FirstOrDefault(x => x.Command.GetCommandState(this, cmdParams) == CommandStates.Visible)
                ?.Command;
            return command;
        }

        /// <summary>
        /// Runs when the executor reports that the external tool has finished: it applies the
        /// change result, deletes the downloaded file and clears Executor, which unsubscribes this
        /// handler.
        /// </summary>
        private void OnExternalToolClosed(object sender, FileProcessFinishedEventArgs e)
        {
            if (commandParameters != null)
            {
                ExternalToolClosed(e.HasChanges, commandParameters);
            }
            DeleteTempFile(downloadedTargetFilePath);
            Executor = null;
        }
    }
}
