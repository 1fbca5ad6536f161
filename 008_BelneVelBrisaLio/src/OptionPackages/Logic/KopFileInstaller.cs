/*
 * Installs and removes .kop option packages, either on a BackgroundWorker or synchronously, and
 * reports progress and outcome through three events. The constructor builds one ordered list of
 * installation actions. Installing copies the package into the options directory, opens it as a
 * zip and runs each action's Install in list order. Removal runs each action's Uninstall in the
 * same order and then uninstalls the extension through the extension manager. The worker field is
 * shared state: it is non-null while an asynchronous task runs, makes InstallAsync, DeleteAsync
 * and Install refuse to start, carries progress, and is cleared by the completion handlers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Threading;
using Syritia.Components;
using Syritia.Fdt.Container;
using Syritia.ObjectStore;
using Syritia.UIFramework;
using JetBrains.Annotations;
using BelneVel.AFApplicationCore;
using BelneVel.AFApplicationCore.Contracts;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.Common.OptionPackage;
using BelneVel.Common.OptionPackage.Contracts;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.IO.Compression.Zip;
using BelneVel.CoreUtil.Logging;
using BelneVel.DeploymentPackage.OptionPackage;
using BelneVel.DeploymentPackage.OptionPackage.Common.Interfaces;
using BelneVel.DeploymentPackage.OptionPackage.Common.OptionPackageEventsImplementation;
using BelneVel.DeploymentPackage.OptionPackage.ExternalTools;
using BelneVel.DeploymentPackage.OptionPackage.KopConfiguration;
using BelneVel.DeploymentPackage.OptionPackage.OptionProfile;
using BelneVel.BrisaLio.OptionPackages.Logic.InstallationActions;
using BelneVel.BrisaLio.Properties;
using ProgressChangedEventArgs = System.ComponentModel.ProgressChangedEventArgs;

namespace BelneVel.BrisaLio.OptionPackages.Logic
{
    using Resources = BelneVel.BrisaLio.Properties.Resources;
    /// <summary>
    /// Installs the option files into robot directories.
    /// </summary>
    public class KopFileInstaller : IKopFileInstaller
    {
        /// <summary>
        /// UI culture of the thread that built the installer. OnDoInstallation and OnDoDelete apply
        /// it to the worker thread, so resource texts formatted there match the caller's language.
        /// </summary>
        private readonly CultureInfo applicationCultureInfo;
        private readonly IKopFileInfoBuilder kopFileInfoBuilder;
        /// <summary>
        /// Built once in the constructor. Install and removal both walk it in this order, and
        /// ReportProgress uses its count plus one as the progress divisor.
        /// </summary>
        private readonly List<InstallationBase> installationActions;
        private readonly IOptionPackageAccess optionPackageAccess;
        private readonly IOptionPackageEventsHandler optionPackageEventsHandler;
        private readonly IServiceProvider serviceProvider;

        /// <summary>
        /// Holds the most recent status text passed to ReportProgress; it is written only there.
        /// </summary>
        private string currentStatus = string.Empty;
        /// <summary>
        /// Cache behind the ExtensionManager property; it is null until the first successful
        /// lookup.
        /// </summary>
        private IExtensionManager extensionManager;
        /// <summary>
        /// The running background task, or null. ReportProgress sends progress through it when it
        /// is set, and both completion handlers reset it to null.
        /// </summary>
        private BackgroundWorker worker;
        /// <summary>
        /// When true, the add-in installer is left out of the action list, and an already installed
        /// package is not removed before installing again.
        /// </summary>
        private readonly bool finishInstallationAfterRestart;

        #region Constructors and Destructors

        /// <summary>
        ///   Initializes a new instance of the <see cref="KopFileInstaller" /> class.
        /// </summary>
        /// <param name="serviceProvider"> SyritiaServiceProvider instance. </param>
        /// <param name="optionPackageAccess"> IOptionPackageProvider instance. </param>
        /// <param name="kopFileInfoBuilder"> IKopFileInfoBuilder instance. </param>
        /// <param name="finishInstallationAfterRestart"> is the installation resumed after a restart. </param>
        public KopFileInstaller(
            [NotNull] IServiceProvider serviceProvider,
            [NotNull] IOptionPackageAccess optionPackageAccess,
            [NotNull] IKopFileInfoBuilder kopFileInfoBuilder,
            bool finishInstallationAfterRestart = false)
        {
            if (serviceProvider == null)
            {
                throw new ArgumentNullException("serviceProvider");
            }

            if (optionPackageAccess == null)
            {
                throw new ArgumentNullException("optionPackageAccess");
            }

            if (kopFileInfoBuilder == null)
            {
                throw new ArgumentNullException("kopFileInfoBuilder");
            }

            this.applicationCultureInfo = Thread.CurrentThread.CurrentUICulture;
            this.serviceProvider = serviceProvider;
            this.finishInstallationAfterRestart = finishInstallationAfterRestart;

            this.optionPackageAccess = optionPackageAccess;
            this.kopFileInfoBuilder = kopFileInfoBuilder;
            this.optionPackageEventsHandler = OptionPackageEventsHandler.Instance;

            // One process starter, one configuration access and one profile manager are shared by
            // the two external-tool actions, which differ only in running before or after the
            // copy.
            var processStarter = new ProcessStarter(null);
            var externalToolAccess = new KopConfigurationAccess();
            var optionProfileManager = new OptionProfileManager(
                AFApplicationCore.OptionHandling.OptionProfileSelector.GetInstance(),
                new FileSystemAccess(), 
                this.optionPackageAccess);

            // The BeforeCopy external tools come first and the AfterCopy ones last among these
            // seven. With finishInstallationAfterRestart false the list ends up with eight
            // actions, otherwise seven.
            this.installationActions = new List<InstallationBase>
                {
                    new InstallationExternalTools(processStarter, externalToolAccess, ExternalToolExecutionTime.BeforeCopy, optionProfileManager), // <-- has to be first
                    new InstallationCatalogs(
                        serviceProvider.GetService(typeof(IObjectStoreManager)) as IObjectStoreManager, 
                        serviceProvider.GetService(typeof(ISyritiaConfigurationService)) as ISyritiaConfigurationService,
                        serviceProvider.GetService(typeof(IUIFramework2)) as IUIFramework2),
                    new DeviceDescriptionInstaller(
                        serviceProvider.GetService(typeof(ISyritiaFdtContainer)) as ISyritiaFdtContainer, 
                        serviceProvider.GetService(typeof(IWizardProvider)) as IWizardProvider),
                    new InstallationUserAccessibleData(optionPackageAccess), 
                    new TraceFileInstaller(), 
                    new TemplateInstaller(),
                    new InstallationExternalTools(processStarter, externalToolAccess, ExternalToolExecutionTime.AfterCopy, optionProfileManager) // <-- has to be last
                };

            if (!this.finishInstallationAfterRestart)
            {
                // Reading ExtensionManager here resolves and caches the extension manager at
                // construction time. The add-in installer is appended after the seven standard
                // actions.
                this.installationActions.Add(new WorkVisualAddinInstaller(ExtensionManager)); // <-- has to be after standard installation
            }
        }

        /// <summary>
        /// Same as the public constructor, but uses the OptionPackageAccess singleton for package
        /// access.
        /// </summary>
        internal KopFileInstaller(IServiceProvider serviceProvider, IKopFileInfoBuilder kopFileInfoBuilder, bool finishInstallationAfterRestart = false)
            : this(serviceProvider, OptionPackageAccess.Instance, kopFileInfoBuilder, finishInstallationAfterRestart)
        {
        }
        #endregion

        #region Public Events

        /// <summary>
        ///   Event that is raised when a installation task is aborted by an exception, or cancelled by the user. This event is not raised if the installation completed successfully.
        /// </summary>
        public event EventHandler<TaskAbortedEventArgs> TaskAborted;

        /// <summary>
        ///   Event that is raised when installation task has completed successfully
        /// </summary>
        public event EventHandler<TaskCompletedEventArgs> TaskCompleted;

        /// <summary>
        ///   Event that is raised when installation task reports its progress.
        /// </summary>
        public event EventHandler<ProgressChangedEventArgs> TaskProgressChanged;

        #endregion Public Events

        #region Public Properties

        /// <summary>
        ///   Gets or sets a value indicating whether an application restart is needed.
        /// </summary>
        public bool ApplicationRestartNeeded { get; set; }

        /// <summary>
        ///   Gets a value indicating whether the installer is doing some work.
        /// </summary>
        public bool IsBusy
        {
            get
            {
                // IsTaskRunning stays true from the start until a completion handler clears
                // worker, while IsBusy also needs the BackgroundWorker itself to report busy.
                return (this.worker != null) && this.worker.IsBusy;
            }
        }

        /// <summary>
        ///   Gets a value indicating whether an installation task is running.
        /// </summary>
        public bool IsTaskRunning { get { return this.worker != null; } }

        /// <summary>
        ///   Gets or sets a value indicating whether a reboot is needed.
        /// </summary>
        public bool RebootNeeded { get; set; }
        #endregion Public Properties

        #region Public Methods

        /// <summary>
        ///   Cancells the current installation
        /// </summary>
        public void Cancel()
        {
            // Only requests cancellation on the worker, so it does nothing for synchronous runs.
            // An install sees the request after its current action finishes, through the check in
            // InstallOption.
            if (this.worker != null)
            {
                this.worker.CancelAsync();
            }
        }

        /// <summary>
        ///   Uninstalls the .kop file located at the given <paramref name = "filePath" />.
        /// </summary>
        /// <param name = "filePath">The path to a .kop file.</param>
        public void DeleteAsync(string filePath)
        {
            if (this.worker != null)
            {
                throw new InvalidOperationException("An uninstallation cannot be started, if one is running.");
            }

            // Progress, work and completion handlers are attached before RunWorkerAsync. The path
            // string becomes the argument that OnDoDelete casts back.
            this.worker = new BackgroundWorker { WorkerSupportsCancellation = true, WorkerReportsProgress = true };
            this.worker.ProgressChanged += this.OnProgressChanged;
            this.worker.DoWork += this.OnDoDelete;
            this.worker.RunWorkerCompleted += this.OnDeleteCompleted;

            this.worker.RunWorkerAsync(filePath);
        }

        /// <summary>
        /// Uninstalls the .kop file
        /// </summary>
        /// <param name="path">The path to a .kop file</param>
        public void Delete(string path)
        {
            // Passes a callback that is never true, so the synchronous removal cannot be
            // cancelled; errors propagate to the caller, and an ExtensionInstallerException also
            // raises TaskAborted.
            try
            {
                this.DeleteOption(path, () => false);
            }
            catch (ExtensionInstallerException exception)
            {
                this.OnDeleteCompleted(this, new RunWorkerCompletedEventArgs(null, exception, false));
                throw;
            }

            this.RaiseInstallationCompleted(null);
        }

        /// <summary>
        ///   Installs the .kop file located at the given <paramref name = "filePath" />.
        /// </summary>
        /// <param name = "filePath">The path to a .kop file.</param>
        public void InstallAsync(string filePath)
        {
            if (this.worker != null)
            {
                throw new InvalidOperationException("An installation cannot be started, if one is running.");
            }

            string optionsRootDirectory = OptionPackageAccess.Instance.OptionPackageDirectory;
            this.worker = new BackgroundWorker { WorkerSupportsCancellation = true, WorkerReportsProgress = true };
            this.worker.ProgressChanged += this.OnProgressChanged;
            this.worker.DoWork += this.OnDoInstallation;
            this.worker.RunWorkerCompleted += this.OnInstallationCompleted;
            // The destination directory is read on the calling thread before the worker starts.
            this.worker.RunWorkerAsync(new InstallOptionData {SourceFilePath = filePath, DestinationDirectory = optionsRootDirectory});
        }

        /// <summary>
        /// Installs the .kop file located at the given <paramref name="filePath"/>.
        /// </summary>
        /// <param name="filePath">The path to a .kop file.</param>
        public void Install(string filePath)
        {
            if (this.worker != null)
            {
                throw new InvalidOperationException("An installation cannot be started, if one is running.");
            }

            string optionsRootDirectory = OptionPackageAccess.Instance.OptionPackageDirectory;
            // Runs OnDoInstallation on the calling thread with the same argument shape as
            // InstallAsync. The sender is this, not a BackgroundWorker, so the cancel check there
            // is always false and a synchronous install cannot be cancelled. Because worker stays
            // null, progress goes straight to TaskProgressChanged.
            var arg = new DoWorkEventArgs(new InstallOptionData
            {
                SourceFilePath = filePath,
                DestinationDirectory = optionsRootDirectory
            });

            try
            {
                OnDoInstallation(this, arg);
                OnInstallationCompleted(this, new RunWorkerCompletedEventArgs(arg.Result, null, false));
            }
            catch (Exception e)
            {
                // Exceptions are not rethrown. They reach OnInstallationCompleted as Error and are
                // reported through TaskAborted, including the InvalidOperationException for a
                // missing or non-.kop file.
                OnInstallationCompleted(this, new RunWorkerCompletedEventArgs(arg.Result, e, false));
            }
        }

        #endregion Public Methods

        #region Private Properties

        /// <summary>
        ///   Gets the instance of the extension manager managed by the SyriTia application.
        /// </summary>
        internal IExtensionManager ExtensionManager
        {
            get
            {
                // Resolves the manager from the service provider and caches it. If the provider
                // returns null, the lookup is repeated on the next read.
                return this.extensionManager ?? 
                       (this.extensionManager = this.serviceProvider.GetService<IExtensionManager>());
            }
        }
        #endregion Private Properties

        #region Private Methods
        /// <summary>
        /// Returns the package read back from its destination path. It returns null after a cancel
        /// or when no file is at that path, and rethrows exceptions after rolling back.
        /// </summary>
        internal LandaliaOptionPackage InstallOption(string optionsRootDirectory, string sourceFilePath, Func<bool> isInstallationCanceledFunc)
        {
            if (!Directory.Exists(optionsRootDirectory))
            {
                Directory.CreateDirectory(optionsRootDirectory);
            }

            IKopFileInfo kopFileInfo = this.kopFileInfoBuilder.BuildKopFileInfo(sourceFilePath);

            string optionPackagePath = this.optionPackageAccess.GetOptionPackagePath(optionsRootDirectory, kopFileInfo.Name);

            // Update case: the package file is already at its destination and known to the package
            // access, so the full removal runs before the new copy goes in. When resuming after a
            // restart this removal is skipped and the Installing branch runs instead.
            if (File.Exists(optionPackagePath) && this.optionPackageAccess.IsPackageContained(kopFileInfo.Name) && !this.finishInstallationAfterRestart)
            {
                // Extensions's package already installed; remove it
                OptionPackageEventsArgs removingEventArgs = new OptionPackageEventsArgs(OptionPackageEventTypes.Updating_Remove, new LandaliaOptionPackageName(kopFileInfo.Name), kopFileInfo.Version);
                this.optionPackageEventsHandler.RaiseOptionPackageEvents(this, removingEventArgs);
                removingEventArgs.GetTextAndLog(OptionPackageEventTypes.Updating_Remove);
                DebugLogger.WriteInfo("General", $"Removing existing option '{kopFileInfo.Name}' from path '{optionPackagePath}'.");
                // Calls the removal handler directly with fresh arguments, so this removal cannot
                // be cancelled, and its progress uses the same ReportProgress scale.
                this.OnDoDelete(this, new DoWorkEventArgs(optionPackagePath));
            }
            else
            {
                OptionPackageEventsArgs installingEventArgs = new OptionPackageEventsArgs(OptionPackageEventTypes.Installing, new LandaliaOptionPackageName(kopFileInfo.Name), kopFileInfo.Version);
                this.optionPackageEventsHandler.RaiseOptionPackageEvents(this, installingEventArgs);
                installingEventArgs.GetTextAndLog(OptionPackageEventTypes.Installing);
                DebugLogger.WriteInfo("General",
                    $"Installing option '{kopFileInfo.Name} V{kopFileInfo.Version}' from path '{sourceFilePath}'.");
            }

            // Report progresses as number of actions done until now. 
            int actionsDone = 0;
            // actionsDone++ yields the old value, so this reports 0 and leaves actionsDone at 1.
            // With eight actions the loop then reports 1 to 8, and the finally block reports 9,
            // which ReportProgress maps to 9*100/9 = 100 percent.
            int i = actionsDone++;
            ReportProgress(i, string.Format(Resources.TxtInstalling, kopFileInfo.DisplayName));
            LandaliaOptionPackage optionPackage = null;
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(optionPackagePath));
                // Copying is skipped when source and destination are the same file, for example
                // when installing straight from the options directory.
                if (!PathsAreEqual(sourceFilePath, optionPackagePath))
                {
                    var copier = new ProgressFileCopier(sourceFilePath, optionPackagePath);
                    copier.ProgressChanged += delegate(object o, StreamWithProgress.ProgressChangedEventArgs e)
                        {
                            //MiB
                            const double n = 1024 * 1024;
                            // Bytes still to copy, in MiB: a 10 MiB file with 4 MiB read gives
                            // 6.0. The copier's own percentage goes to the worker directly,
                            // outside the action-count scale, and is dropped when there is no
                            // worker.
                            double bytesRemaining = ((e.Length - e.BytesRead) / n);
                            string msg = string.Format(Resources.TxtCopyingFile, Path.GetFileName(sourceFilePath), bytesRemaining);
                            this.worker?.ReportProgress(e.ProgressPercentage, msg);
                        };
                    copier.Copy();
                }

                // The actions install relative to the package's own directory, not the options
                // root.
                string destinationRoot = Path.GetDirectoryName(optionPackagePath);
                using (ZipFile zipFile = ZipFile.Read(optionPackagePath))
                {
                    foreach (var installationAction in this.installationActions)
                    {
                        // The handler reads actionsDone when the event fires, after it was already
                        // incremented for this action. During the first of eight actions it
                        // reports 2, which is 22 percent, one step ahead of the 1 reported just
                        // below.
                        installationAction.StatusMessageChanged += delegate
                        {
                            this.ReportProgress(actionsDone, string.Format(Resources.TxtInstalling, installationAction.StatusMessage));
                        };
                        int noOfActions = actionsDone++;
                        this.ReportProgress(noOfActions, 
                            string.Format(Resources.TxtInstalling, installationAction.StatusMessage));
                        installationAction.Install(zipFile, destinationRoot, kopFileInfo);

                        // The two flags are only ever set to true, here and in DeleteOption. They
                        // therefore build up over the whole run and over later runs unless a
                        // caller resets them through the setters.
                        if (installationAction.IsApplicationRestartNeeded())
                        {
                            this.ApplicationRestartNeeded = true;
                        }

                        if (installationAction.IsRebootNeeded())
                        {
                            this.RebootNeeded = true;
                        }

                        // Cancellation is checked only after an action completes, so a running
                        // action always finishes. The package is then taken out again with every
                        // action's Uninstall.
                        if (isInstallationCanceledFunc != null && isInstallationCanceledFunc.Invoke())
                        {
                            this.OnDoDelete(this, new DoWorkEventArgs(optionPackagePath));
                            // A cancelled install returns null, so the result has no package; the
                            // check has set e.Cancel, so the worker completion sees Cancelled.
                            return null;
                        }
                    }
                }

                OptionPackageEventsArgs installedEventArgs = new OptionPackageEventsArgs(OptionPackageEventTypes.Installed, kopFileInfo.Name, kopFileInfo.Version);
                this.optionPackageEventsHandler.RaiseOptionPackageEvents(this, installedEventArgs);
                installedEventArgs.GetTextAndLog(OptionPackageEventTypes.Installed);
                DebugLogger.WriteInfo("General", $"Successful installed option '{kopFileInfo.Name} V{kopFileInfo.Version}'.");
            }
            catch (Exception exception)
            {
                // The installer exception may arrive directly or wrapped one level deep. When it
                // carries a resource key, the error is logged as a localized message with its
                // arguments; otherwise the plain exception message is logged.
                var nestedException = exception.InnerException as ExtensionInstallerException ?? exception as ExtensionInstallerException;
                if (nestedException?.ResourceKey != null)
                {
                    MessageLogger.WriteError("General", messageResourceKey: nestedException.ResourceKey, formatArgs: nestedException.Arguments);
                }
                else
                {
                    MessageLogger.WriteError("General", message: exception.Message);
                }

                // Rolls back the partly installed package with the full removal before rethrowing
                // to the caller or the worker.
                this.OnDoDelete(this, new DoWorkEventArgs(optionPackagePath));
                
                throw;
            }
            finally
            {
                // Runs after success, failure and cancel alike. After a cancel, return null has
                // already been evaluated, so the package read here does not change the result.
                // After a full run actionsDone is the action count plus one, which is 100 percent.
                if (File.Exists(optionPackagePath))
                {
                    optionPackage = this.optionPackageAccess.GetOptionPackage(optionPackagePath);
                }

                this.ReportProgress(actionsDone, Resources.TxtDone);
            }

            return optionPackage;
        }

        /// <summary>
        /// Compares full, normalized paths after lowering both. A relative path and its absolute
        /// form written in a different case therefore count as the same file.
        /// </summary>
        private static bool PathsAreEqual(string sourceFilePath, string optionPackagePath)
        {
            string normalizedSourcePath = PathExtended.NormalizePath(Path.GetFullPath(sourceFilePath)).ToLower();
            string normalizedPackagePath = PathExtended.NormalizePath(Path.GetFullPath(optionPackagePath)).ToLower();

            return normalizedSourcePath == normalizedPackagePath;
        }

        /// <summary>
        /// Runs each action's Uninstall against the .kop path in list order, then has the extension
        /// manager uninstall the extension by name and version. With eight actions, the actions
        /// report 0 to 7, the extension step reports 8 and the finally block reports 9, which is
        /// 100 percent.
        /// </summary>
        private void DeleteOption(string kopPath, Func<bool> isInstallationCanceledFunc)
        {
            int actionsDone = 0;
            try
            {
                IKopFileInfo kopFileInfo = this.kopFileInfoBuilder.BuildKopFileInfo(kopPath);
                DebugLogger.WriteInfo("General", $"Removing option '{kopFileInfo.Name} V{kopFileInfo.Version}' from path '{kopPath}'.");
                foreach (InstallationBase installationAction in this.installationActions)
                {
                    this.ReportProgress(actionsDone++, string.Format(Resources.TxtRemoving, installationAction.StatusMessage));
                    installationAction.Uninstall(kopPath, kopFileInfo);

                    if (installationAction.IsApplicationRestartNeeded())
                    {
                        this.ApplicationRestartNeeded = true;
                    }

                    if (installationAction.IsRebootNeeded())
                    {
                        this.RebootNeeded = true;
                    }

                    if (isInstallationCanceledFunc != null && isInstallationCanceledFunc.Invoke())
                    {
                        // Starts the removal again from the first action with fresh arguments
                        // whose Cancel is false, so the second pass runs every action to the end;
                        // then this call returns.
                        this.OnDoDelete(this, new DoWorkEventArgs(kopPath));
                        return;
                    }
                }

                this.ReportProgress(actionsDone++, Resources.TxtDeleting);
                this.ExtensionManager.UninstallExtension(kopPath, kopFileInfo.Name, kopFileInfo.Version.ToString());
                DebugLogger.WriteInfo("General", $"Successful removed option '{kopFileInfo.Name} V{kopFileInfo.Version}' .");
            }
            catch (ExtensionInstallerException)
            {
                // An ExtensionInstallerException is passed on as it is; the caller or the worker
                // completion handler raises TaskAborted.
                throw;
            }
            catch (Exception)
            {
                // We also want to try and uninstall our extensions. The kop might be corrupted, but
                // maybe we can uninstall our extensions, that are still installed.
                IKopFileInfo kopFileInfo = this.kopFileInfoBuilder.BuildKopFileInfo(kopPath);
                this.ExtensionManager.UninstallExtension(kopPath, kopFileInfo.Name, kopFileInfo.Version.ToString());
                throw;
            }
            finally
            {
                // After an exception this reports only the steps reached so far, so the progress
                // can stop below 100 percent.
                this.ReportProgress(actionsDone, Resources.TxtDone);
            }
        }

        /// <summary>
        /// Completion for both the background removal and the synchronous Delete. Clearing worker
        /// first lets a handler of the events below start the next task.
        /// </summary>
        private void OnDeleteCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.worker = null;

            if (e.Cancelled)
            {
                if (this.TaskAborted != null)
                {
                    this.TaskAborted(this, new TaskAbortedEventArgs(Resources.TxtDeinstallationCanceled));
                }
            }
            else
            {
                if (e.Error != null)
                {
                    if (this.TaskAborted != null)
                    {
                        // Any error other than an installer exception is replaced by the generic
                        // removal error text, so its own message reaches only the debug log.
                        var exception = e.Error as ExtensionInstallerException;
                        if (exception != null)
                        {
                            // hand pre-translated text over
                            this.TaskAborted(this, new TaskAbortedEventArgs(exception));
                        }
                        else
                        {
                            this.TaskAborted(this, new TaskAbortedEventArgs(Resources.TxtDeinstallationError));
                        }
                    }

                    DebugLogger.WriteError(e.Error);
                }
                else
                {
                    this.RaiseInstallationCompleted(null);
                }
            }
        }

        /// <summary>
        /// DoWork handler for removal, also called directly by InstallOption and DeleteOption. The
        /// argument must be the .kop path as a string.
        /// </summary>
        private void OnDoDelete(object sender, DoWorkEventArgs e)
        {
            Thread.CurrentThread.CurrentUICulture = this.applicationCultureInfo;
            String kopPath = (String)e.Argument;
            this.DeleteOption(kopPath, () => e.Cancel);
        }

        private void OnDoInstallation(object sender, DoWorkEventArgs e)
        {
            Thread.CurrentThread.CurrentUICulture = this.applicationCultureInfo;

            var input = e.Argument as InstallOptionData;
            // Rejects a missing argument, a file that does not exist, or an extension other than
            // .kop (case is ignored, so .KOP passes) before anything is created or copied.
            if (input == null || !File.Exists(input.SourceFilePath) || !".kop".Equals(Path.GetExtension(input.SourceFilePath), StringComparison.OrdinalIgnoreCase))
            {
                const String message = "Argument must be a string containing the path to a *.kop file.";
                throw new InvalidOperationException(message);
            }

            string sourceFilePath = input.SourceFilePath;
            string optionsRootDirectory = input.DestinationDirectory;
            // The lambda copies the worker's pending cancellation into e.Cancel at each check, so
            // a cancelled run is reported as cancelled.
            var backgroundWorker = sender as BackgroundWorker;
            // The installed package, or null after a cancel, becomes the worker result that
            // OnInstallationCompleted reads.
            e.Result = this.InstallOption(optionsRootDirectory, sourceFilePath, () => e.Cancel = backgroundWorker != null && backgroundWorker.CancellationPending);
        }

        private void OnInstallationCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.worker = null;

            // e.Result is read only on the success branch, because
            // RunWorkerCompletedEventArgs.Result throws when Cancelled is true or Error is set.
            if (e.Cancelled)
            {
                if (this.TaskAborted != null)
                {
                    this.TaskAborted(this, new TaskAbortedEventArgs(Resources.TxtInstallationCanceled));
                }
            }
            else
            {
                if (e.Error != null)
                {
                    if (this.TaskAborted != null)
                    {
                        // Unlike the removal path, the exception itself is handed over, whatever
                        // its type.
                        this.TaskAborted(this, new TaskAbortedEventArgs(e.Error));
                    }

                    DebugLogger.WriteError(e.Error);
                }
                else
                {
                    this.RaiseInstallationCompleted(e.Result as LandaliaOptionPackage);
                }
            }
        }

        /// <summary>
        /// Forwards progress from the worker, or directly from ReportProgress, always with this
        /// installer as sender.
        /// </summary>
        private void OnProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (this.TaskProgressChanged != null)
            {
                this.TaskProgressChanged(this, e);
            }
        }

        /// <summary>
        /// Reports the package (null after a removal) together with the reboot and restart flags
        /// gathered so far.
        /// </summary>
        private void RaiseInstallationCompleted(LandaliaOptionPackage package)
        {
            if (this.TaskCompleted != null)
            {
                this.TaskCompleted(this, new TaskCompletedEventArgs(package, this.RebootNeeded, this.ApplicationRestartNeeded));
            }
        }

        private void ReportProgress(int actionsDone, string statusMessage)
        {
            this.currentStatus = statusMessage;
            // Scales the actions done by the action count plus one, the extra step being the final
            // stage. Integer division truncates: with eight actions, 4 gives 400/9 = 44 percent.
            int percentCompleted = actionsDone * 100 / (this.installationActions.Count + 1);
            if (this.worker != null)
            {
                this.worker.ReportProgress(percentCompleted, this.currentStatus);
            }
            else
            {
                // With no worker, as in the synchronous Install and Delete, the event is raised
                // directly on the calling thread.
                this.OnProgressChanged(null, new ProgressChangedEventArgs(percentCompleted, statusMessage));
            }
        }
        #endregion Private Methods

        #region Nested type: InstallOptionData

        /// <summary>
        /// Carries the source path and the destination directory from InstallAsync and Install to
        /// OnDoInstallation through DoWorkEventArgs.Argument.
        /// </summary>
        private class InstallOptionData
        {
            internal string DestinationDirectory { get; set; }

            internal string SourceFilePath { get; set; }
        }
        #endregion
    }
}
