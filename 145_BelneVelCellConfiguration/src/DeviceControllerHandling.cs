/*
 * Runs updates for a batch of device controllers described by an UpdateWorkflowData, reporting
 * progress and honouring cancellation. UpdateControllers first gives every
 * ControllerUpdateInformation its own progress child, then for each entry fills in missing device
 * info, project info and the downloaded project file before DoTheUpdate passes the entry to its
 * UpdateHandler. A UI context named UpdatingOnlineControllers stays true for the whole run and is
 * reset in a finally block. Exceptions from the builders, the selection strategy, the download
 * (other than OperationCanceledException) or the handler are not caught here.
 */
using System;
using System.IO;

using Syritia.ObjectStore;

using Syritia.UIFramework;

using BelneVel.Atoms.Device;
using BelneVel.CellConfiguration.UpdateLogic;
using static BelneVel.CoreUtil.IO.StreamWithProgress;
using BelneVel.CoreUtil.Logging;

using BelneVel.WorkVisualCommonUI.Progress;
using BelneVel.OnlineServicesFacade;

namespace BelneVel.CellConfiguration
{
    /// <summary>
    /// Manages the device controller information
    /// </summary>
    public class DeviceControllerHandling
    {
        /// <summary>
        /// Defines the name of the context which is set to true, when online access is running.
        /// </summary>
        public const string UpdatingControllerContextName = "UpdatingOnlineControllers";

        private IOutputWindow logger;

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceControllerHandling"/> class.
        /// </summary>
        /// <param name="storeManager">The store manager.</param>
        /// <param name="uiFramework">The ui framework.</param>
        /// <param name="credentialProvider">The credential provider.</param>
        public DeviceControllerHandling(
            IObjectStoreManager storeManager,
            IUIFramework2 uiFramework,
            ICredentialProvider credentialProvider)
        {
            this.StoreManager = storeManager;
            this.UiFramework = uiFramework;
            CredentialProvider = credentialProvider;
        }

        /// <summary>
        /// Gets the logger.
        /// </summary>
        /// <value>
        /// The logger.
        /// </value>
        public IOutputWindow Logger
        {
            // Created on first use, under the same name as
            // CellConfigurationConstants.OutputWindowName.
            get { return this.logger ?? (this.logger = OutputWindow.GetInstance("BelneVel.CellConfiguration")); }
        }

        /// <summary>
        /// Gets or sets the on error action.
        /// </summary>
        /// <value>
        /// On error action.
        /// </value>
        public Action<Exception, IDeviceController> OnError { get; set; }

        /// <summary>
        /// Gets the store manager.
        /// </summary>
        public IObjectStoreManager StoreManager { get; }

        /// <summary>
        /// Gets the ui framework.
        /// </summary>
        public IUIFramework2 UiFramework { get; }

        /// <summary>
        /// Provides credentials.
        /// </summary>
        public ICredentialProvider CredentialProvider { get; }

        /// <summary>
        /// Updates the controllers.
        /// </summary>
        public void UpdateControllers(UpdateWorkflowData updateWorkflowData, IProgressReporter progressReporter)
        {
            // This check runs before the context flag is set, so a null argument never leaves the
            // flag true.
            if (updateWorkflowData == null)
            {
                throw new ArgumentNullException(nameof(updateWorkflowData));
            }

            // Other code can read this flag while controllers are being updated.
            IContext updatingControllerContext = this.UiFramework.GetContext(UpdatingControllerContextName);
            updatingControllerContext.Value = true; // prevent change tracking

            try
            {
                // All children are created before any work starts, so the progress is split across
                // every entry, including entries that are later skipped.
                var parallelProgress = new ParallelProgress(progressReporter);
                foreach (var updateInformation in updateWorkflowData.ControllersToUpdate)
                {
                    var newChild = parallelProgress.CreateProgress(); // Will be reseted for each update
                    updateInformation.ProgressReporter = newChild;
                }

                // A cancel that arrives before the loop starts leaves every controller untouched;
                // the finally block still clears the flag.
                if (progressReporter.Canceled)
                {
                    return;
                }

                foreach (var updateInformation in updateWorkflowData.ControllersToUpdate)
                {
                    // Missing device or project info is filled in lazily; a null result is
                    // logged and this controller's update is skipped.
                    if (updateInformation.DeviceInfo == null)
                    {
                        updateInformation.DeviceInfo =
                            updateInformation.DeviceInfoBuilder.BuildDeviceInfo(updateInformation.ControllerToUpdate);
                        if (updateInformation.DeviceInfo == null)
                        {
                            this.Logger.Info("No DeviceInfo could be created. Finishing update without changes");
                            // A skipped entry still keeps the progress child it was given above.
                            continue;
                        }
                    }

                    if (updateInformation.ProjectInfo == null)
                    {
                        updateInformation.ProjectInfo =
                            updateInformation.ProjectInfoSelectionStrategy.Select(updateInformation.DeviceInfo);
                        if (updateInformation.ProjectInfo == null)
                        {
                            this.Logger.Info("No Project was selected. Finishing update without changes");
                            continue;
                        }
                    }

                    // The progress steps are 10 before the download, 20 to 70 during it and 75 to
                    // 100 in the update handler.
                    updateInformation.ProgressReporter.Progress(10, Properties.Resources.SaveProjectOnController);
                    var childReporter = new ChildProgressReporter(updateInformation.ProgressReporter, 20, 70);

                    // Each pass attaches a new handler to this entry's DownloadManager; it reads
                    // the outer reporter, so one cancel affects every download.
                    updateInformation.DownloadManager.ProgressChanged += (s, e) =>
                    {
                        var args = e as ProgressChangedEventArgs;
                        if (args != null && progressReporter.Canceled)
                        {
                            // Setting Canceled passes the user's cancel on to the running
                            // download.
                            args.Canceled = true;
                        }

                        // A percentage of 0 or below keeps the save message; anything above 0
                        // switches to the uploading message.
                        childReporter.Progress(e.ProgressPercentage, e.ProgressPercentage <= 0 ? Properties.Resources.SaveProjectOnController : Properties.Resources.UploadingProject);
                    };

                    if (progressReporter.Canceled)
                    {
                        return;
                    }

                    // An entry that already has a file skips the download and goes straight to the
                    // update.
                    if (updateInformation.FileInfo == null)
                    {
                        try
                        {
                            var file = updateInformation.DownloadManager.DownloadProject(updateInformation.DeviceInfo,
                                updateInformation.ProjectInfo, this.CredentialProvider);
                            updateInformation.FileInfo = file;
                        }
                        catch (OperationCanceledException)
                        {
                            // A cancelled download ends the whole run, so the remaining entries
                            // are not updated; the flag is still reset.
                            return;
                        }
                    }
                    DoTheUpdate(updateInformation);
                }
            }
            finally
            {
                // Runs on every exit path, including early returns and exceptions, so the context
                // never stays true after a run.
                updatingControllerContext.Value = false;
            }
        }

        private static void DoTheUpdate(ControllerUpdateInformation updateInformation)
        {
            updateInformation.ProgressReporter.Progress(75, Properties.Resources.DownloadFinished);
            // The handler gets the 75 to 100 part of this entry's progress, which follows the 75
            // reported just above.
            updateInformation.UpdateHandler.Update(updateInformation, new ChildProgressReporter(updateInformation.ProgressReporter, 75, 100));
        }
    }
}
