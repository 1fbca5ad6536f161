using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using BelneVel.Atoms.Device;
using BelneVel.Contracts;
using BelneVel.Contracts.Deployment;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.Contracts.Properties;
using BelneVel.CoreUtil;
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.DeploymentPackage.Installer.Implementation;

namespace BelneVel.DeploymentPackage.Installer
{
    /// <summary>
    /// Generic installer for an arbitrary <typeparamref name="T"/> project.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public abstract class LandaliaInstaller<T> : IDisposable
    {
        /// <summary>
        /// Path of the batch file used for the initial project setup on the controller; internal so
        /// other installer code in this assembly can refer to the same location.
        /// </summary>
        internal const string InitialProjectSetupBatchFile = @"C:\KRC\UTIL\InitialProjectSetup\InitialProjectSetupBatch.koi";
        /// <summary>
        /// Set once by Rollback and never cleared, so this instance stays in the aborted path for
        /// any later Prepare, Execute or Complete call.
        /// </summary>
        private bool rollback;
        private int sumAllActionsToInstall;
        private int oldProgress;
        private int actualStep;

        /// <summary>
        /// Occurs when the installation progress changed.
        /// </summary>
        public event EventHandler<InstallerProgressEventArgs> ProgressChanged;

        /// <summary>
        /// Current state of installation
        /// </summary>
        protected InstallationState CurrentState { get; private set; }

        /// <summary>
        /// Handler that creates the global actions of the installation.
        /// </summary>
        protected IGlobalActionHandler GlobalActionHandler { get; private set; }

        /// <summary>
        /// Installation Session to hold the actual state of the installation.
        /// </summary>
        protected IInstallationSession InstallationSession { get; private set; }

        /// <summary>
        /// True when instance is disposed.
        /// </summary>
        protected bool IsDisposed { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="LandaliaInstaller{T}"/> class.
        /// </summary>
        /// <param name="globalActionHandler">The global action handler.</param>
        /// <param name="installationSession">The installation session.</param>
        protected LandaliaInstaller(IGlobalActionHandler globalActionHandler, IInstallationSession installationSession)
        {
            GlobalActionHandler = globalActionHandler;
            InstallationSession = installationSession;
            CurrentState = InstallationState.Unknown;
            // InstallAction.ProgressChanged is a static event, so this subscription keeps the
            // installer reachable until Dispose removes it.
            InstallAction.ProgressChanged += OnProgressRaised;
        }

        /// <summary>
        /// Releases all resources used by the installer.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Executes the installation actions for the given project.
        /// </summary>
        /// <param name="projectInfo">The project info.</param>
        public void Execute(T projectInfo)
        {
            if (projectInfo == null)
            {
                throw new ArgumentNullException("projectInfo");
            }

            // Execute, Prepare, Complete and Rollback all lock on this instance, so a Rollback
            // requested from another thread waits until the running phase leaves its lock, except
            // inside StartInstallation where the lock is re-entered per action.
            lock (this)
            {
                if (!InstallationSession.IsProjectInfoEqual(projectInfo))
                {
                    PackageInstallationLogger.WriteError("### Failed to install:  session project '{0}' not equal to {1}!", 6, InstallationSession.ProjectInfoDescription, projectInfo);
                    throw ErrorHelper.CreateException(ExceptionSource.Installer, ErrorCode.InvalidTargetStateForInstallation, default(ExternalFileManifest));
                }

                // A rollback requested before Execute starts skips all actions and only marks the
                // installation as aborted.
                if (rollback)
                {
                    OnInstallationAborted();
                    return;
                }

                CurrentState = InstallationState.Installing;
                PackageInstallationLogger.WriteInfo("*** Start installation of \"{0}\".", 5, projectInfo);

                try
                {
                    OnStartExecution(projectInfo);
                    var installationSession = InstallationSession;

                    try
                    {
                        // When a reboot is requested before activation and the controller is
                        // running, no actions are executed, yet the state still becomes Installed
                        // and OnEndExecution reports no error.
                        if (!InstallationSession.RebootRequestedBeforeActivation || !InstallationSession.IsKrcRunning)
                        {
                            // Total number of actions including all nested children; RaiseProgress
                            // divides by this count plus one to get a percentage.
                            sumAllActionsToInstall = GetChildrenSum(installationSession.Actions);
                            actualStep = 0;
                            // Set to -1 so that the first computed progress, even 0, always
                            // differs and is reported.
                            oldProgress = -1;
                            StartInstallation(installationSession.Actions);
                        }
                        else
                        {
                            PackageInstallationLogger.WriteInfo("Action are not execute, because reboot requested and krc is running. Project Activation will be executed after reboot.", 3);
                        }

                        CurrentState = InstallationState.Installed;
                        PackageInstallationLogger.WriteInfo("*** Installation of \"{0}\" successful!", 3, projectInfo);
                        OnEndExecution(projectInfo, installationSession, false);
                        PackageInstallationLogger.WriteInfo("*** End installation of \"{0}\".", 5, projectInfo);
                    }
                    catch (Exception)
                    {
                        // After Dispose the session is null and the state is not meaningful, so
                        // the aborted state is only set on a live instance.
                        if (!IsDisposed && installationSession != null)
                        {
                            OnInstallationAborted();
                        }

                        OnEndExecution(projectInfo, installationSession, true);
                        throw;
                    }

                    // A rollback that arrived while StartInstallation ran makes it return early
                    // without an exception, so the state is corrected to aborted here, after
                    // Installed was already set.
                    if (rollback && installationSession != null)
                    {
                        OnInstallationAborted();
                    }
                }
                catch (Exception e)
                {
                    PackageInstallationLogger.WriteError("### Failed to Install project '{0}'! Reason: {1}", 8, projectInfo, e.Message);
                    throw;
                }
            }
        }

        /// <summary>
        /// Executes the post actions to complete the installation.
        /// </summary>
        public void Complete()
        {
            lock (this)
            {
                OnStartComplete();
                CurrentState = InstallationState.Completing;

                foreach (var postAction in InstallationSession.PostActions)
                {
                    // Checked before each post action so a rollback stops completion between
                    // actions, not in the middle of one.
                    if (rollback)
                    {
                        CurrentState = InstallationState.CompletionAborted;
                        break;
                    }

                    // Post actions marked IgnoreOnReboot are skipped only when a reboot was
                    // requested before activation.
                    if (InstallationSession.RebootRequestedBeforeActivation && postAction.IgnoreOnReboot)
                    {
                        continue;
                    }

                    try
                    {
                        if (postAction.Modification != ModificationType.None)
                        {
                            postAction.Execute(InstallationSession);

                            PackageInstallationLogger.WriteInfo("Successfully execute post action '{0}'.", 1, postAction);
                        }
                    }
                    catch (Exception e)
                    {
                        CurrentState = InstallationState.CompletionAborted;
                        PackageInstallationLogger.WriteError("### Failed to execute post action '{0}'! Reason: {1}", 2, postAction, e.Message);
                        throw;
                    }
                }

                OnEndComplete();
                CurrentState = InstallationState.Completed;
                PackageInstallationLogger.WriteInfo("*** Post processing successful.", 3);
            }
        }

        /// <summary>
        /// Prepares the installation of the given project.
        /// </summary>
        /// <param name="projectInfo">The project info.</param>
        /// <returns>The modifications of the installation.</returns>
        public IEnumerable<ModificationBase> Prepare(T projectInfo)
        {
            return Prepare(projectInfo, false);
        }

        /// <summary>
        /// Prepares the installation of the given project.
        /// </summary>
        /// <param name="projectInfo">The project info.</param>
        /// <param name="factorySetup">True when factory setup is running, otherwise false.</param>
        /// <returns>The modifications of the installation.</returns>
        public IEnumerable<ModificationBase> Prepare(T projectInfo, bool factorySetup)
        {
            if (projectInfo == null)
            {
                throw new ArgumentNullException("projectInfo");
            }

            lock (this)
            {
                try
                {
                    CurrentState = InstallationState.Preparing;

                    var project = projectInfo as ProjectInfo;
                    if (project != null)
                    {
                        // Only a ProjectInfo has a project path, so the archive log next to it
                        // (same name with ".log") is created only for that type of T.
                        PackageInstallationLogger.CreateArchiveLog(Path.ChangeExtension(ProjectAccess.Instance.GetProjectPath(project), ".log"), false);
                    }

                    PackageInstallationLogger.WriteInfo("*** Begin Prepare '{0}'!", 12, InstallationSession.ProjectInfoDescription);
                    PackageInstallationLogger.WriteInfo("*** Begin prepare project '{0}'!", 12, projectInfo);
                    OnStartPreparation(projectInfo, factorySetup);

                    // Actions are built and initialized only on the first Prepare; a repeated
                    // Prepare on the same session reuses them and only runs the prepare actions
                    // again.
                    if (InstallationSession.Actions.Count == 0)
                    {
                        PackageInstallationLogger.WriteInfo("°°° Begin adding actions for project '{0}'!", 12, projectInfo);
                        AddActions();
                        // Sorted before initialization so actions are initialized in
                        // Sequence/SubOrder order.
                        SortAllActions();
                        PackageInstallationLogger.WriteInfo("°°° Begin initialize actions for project '{0}'!", 12, projectInfo);
                        InitializeActions();
                        AddModifications();
                        PackageInstallationLogger.WriteInfo("°°° Begin adding global actions for project '{0}'!", 12, projectInfo);
                        AddGlobalActions(GlobalActionHandler);
                        // Sorted again because AddGlobalActions can add actions after the first
                        // sort.
                        SortAllActions();
                    }

                    PackageInstallationLogger.WriteInfo("°°° Execute prepare actions for project '{0}'!", 12, projectInfo);
                    ExecutePrepareActions();
                    CurrentState = rollback ? InstallationState.PreparationAborted : InstallationState.Prepared;
                    OnEndPreparation(projectInfo);
                    PackageInstallationLogger.WriteInfo("*** End Prepare '{0}'!", 12, InstallationSession.ProjectInfoDescription);
                    return InstallationSession.Modifications;
                }
                catch (Exception e)
                {
                    PackageInstallationLogger.WriteError("### Failed to Prepare '{0}'! Reason: {1}", 12, InstallationSession.ProjectInfoDescription, e.Message);
                    throw;
                }
            }
        }

        /// <summary>
        /// Rolls back the actions executed so far.
        /// </summary>
        public void Rollback()
        {
            lock (this)
            {
                try
                {
                    // A second Rollback call returns at once, so compensation runs at most once
                    // per instance.
                    if (rollback)
                    {
                        return;
                    }

                    rollback = true;
                    OnStartRollback();
                    PackageInstallationLogger.WriteWarning("*** Start Rollback.", 13);

                    // The current state picks which list is compensated: prepare, install or post
                    // actions. Any other state, such as Completed, compensates nothing.
                    switch (CurrentState)
                    {
                        case InstallationState.Preparing:
                        case InstallationState.Prepared:
                        case InstallationState.PreparationAborted:
                            CompensateActions(InstallationSession.PreActions);
                            break;
                        case InstallationState.Installing:
                        case InstallationState.Installed:
                        case InstallationState.InstallationAborted:
                            CompensateActions(InstallationSession.Actions);
                            // Only after install actions were compensated is a reinit attempted,
                            // and only if the session requested one.
                            TryDoFailSafeReinit();
                            break;
                        case InstallationState.Completing:
                        case InstallationState.CompletionAborted:
                            // PostActions is projected to a List of InstallAction because
                            // CompensateActions takes that type.
                            CompensateActions(InstallationSession.PostActions.Select<PostAction, InstallAction>(postAction => postAction).ToList());
                            break;
                    }

                    OnEndRollback(CurrentState);
                }
                finally
                {
                    PackageInstallationLogger.WriteWarning("*** End Rollback.", 19);
                }
            }
        }

        /// <summary>
        /// Adds the actions for the current project.
        /// </summary>
        /// <remarks>
        /// Add <see cref="InstallAction"/>s, <see cref="PostAction"/>s and <see cref="ModificationBase"/>s (by using the helper defs in <see cref="InstallActionsDescriptor{T}" />) to the current <see cref="InstallationSession"/>.
        /// </remarks>
        protected abstract void AddActions();

        /// <summary>
        /// Distributes the actions for <see cref="IGlobalActionHandler"/> for the current project.
        /// </summary>
        /// <param name="globalActionHandler">The global action handler</param>
        /// <remarks>
        /// Add one <see cref="IGlobalAction.Distribute"/> call for each <see cref="IGlobalAction"/> that should be called during project activation.
        /// </remarks>
        protected abstract void AddGlobalActions(IGlobalActionHandler globalActionHandler);

        /// <summary>
        /// Adds the modifications.
        /// </summary>
        /// <remarks>
        /// Add <see cref="ModificationBase"/>s to display describing the installation process to the user before the installation process starts..
        /// </remarks>
        protected abstract void AddModifications();

        /// <summary>
        /// Deletes the given directory with all its content, including read-only files.
        /// </summary>
        /// <param name="path">The directory path.</param>
        protected static void DeletePath(string path)
        {
            // Null or empty paths and missing directories are ignored without an error.
            if (string.IsNullOrEmpty(path))
            {
                return;
            }

            try
            {
                var directoryInfo = new DirectoryInfo(path);
                if (!directoryInfo.Exists)
                {
                    return;
                }

                // Read-only flags are cleared first because Directory.Delete fails on read-only
                // files.
                foreach (var fileInfo in directoryInfo.GetFiles("*.*", SearchOption.AllDirectories))
                {
                    if (fileInfo.IsReadOnly)
                    {
                        fileInfo.IsReadOnly = false;
                    }
                }

                Directory.Delete(path, true);
            }
            catch (IOException)
            {
            }
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (IsDisposed)
            {
                return;
            }

            // Set first so a second Dispose call returns at once.
            IsDisposed = true;

            if (disposing)
            {
                if (InstallationSession != null)
                {
                    InstallationSession.Dispose();
                    InstallationSession = null;
                }

                // Unsubscribes from the static event so the installer is no longer kept alive by
                // it.
                InstallAction.ProgressChanged -= OnProgressRaised;
                PackageInstallationLogger.CloseArchiveLog();
            }
        }

        /// <summary>
        /// Notifies about the installation was aborted due rollback (User Cancel).
        /// </summary>
        protected void OnInstallationAborted()
        {
            CurrentState = InstallationState.InstallationAborted;
        }

        #region Stub methodes

        /// <summary>
        /// Actions which happen at the begin of preparation.
        /// </summary>
        /// <param name="projectInfo"></param>
        /// <param name="factorySetup">True when factory setup is running, otherwise false.</param>
        protected virtual void OnStartPreparation(T projectInfo, bool factorySetup)
        {
        }

        /// <summary>
        /// Actions which happen at the end of preparation.
        /// </summary>
        /// <param name="projectInfo"></param>
        protected virtual void OnEndPreparation(T projectInfo)
        {
        }

        /// <summary>
        /// Actions which happen at the begin of execution.
        /// </summary>
        /// <param name="projectInfo"></param>
        protected virtual void OnStartExecution(T projectInfo)
        {
        }

        /// <summary>
        /// Actions which happen at the end of execution.
        /// </summary>
        /// <param name="projectInfo">The project info.</param>
        /// <param name="installationSession">The installation session.</param>
        /// <param name="errorOccurred">Returns true if an error occurred otherwise false.</param>
        protected virtual void OnEndExecution(T projectInfo, IInstallationSession installationSession, bool errorOccurred)
        {
        }

        /// <summary>
        /// Actions which happen at the begin of completion.
        /// </summary>
        protected virtual void OnStartComplete()
        {
        }

        /// <summary>
        /// Actions which happen at the end of completion.
        /// </summary>
        protected virtual void OnEndComplete()
        {
        }

        /// <summary>
        /// Actions which happen just before the rollback starts.
        /// </summary>
        protected virtual void OnStartRollback()
        {
        }

        /// <summary>
        /// Actions which happen after the actions was compensated.
        /// </summary>
        /// <param name="installationState"></param>
        protected virtual void OnEndRollback(InstallationState installationState)
        {
        }

        #endregion

        /// <summary>
        /// Handles the <see cref="InstallerProgressEventArgs"/>, which is raised by the actions to indicate the progress.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="InstallerProgressEventArgs"/> instance containing the event data.</param>
        protected void OnProgressRaised(object sender, InstallerProgressEventArgs e)
        {
            // The delegate is copied so a handler removed on another thread between the null check
            // and the call cannot cause a null reference.
            var handlerCopy = ProgressChanged;
            if (handlerCopy == null)
            {
                return;
            }

            // A failing subscriber must not stop the installation or rollback, so its exception is
            // only written to the console.
            try
            {
                handlerCopy(this, e);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error on calling ProgressChanged! {0}", ex);
            }
        }

        /// <summary>
        /// Counts every action in the tree. Example: two actions, one with three children, give 2 +
        /// 3 = 5.
        /// </summary>
        private static int GetChildrenSum(ICollection<InstallAction> installActions)
        {
            var sum = 0;
            foreach (var installAction in installActions)
            {
                sum += GetChildrenSum(installAction.Children);
            }

            sum += installActions.Count;
            return sum;
        }

        /// <summary>
        /// Sorts by Sequence, then SubOrder, then each action's children the same way. List.Sort is
        /// not stable, so actions equal in both keys may change their relative order.
        /// </summary>
        private static void SortActions<TC>(List<TC> installActions)
            where TC : InstallAction
        {
            installActions.Sort((installActionX, installActionY) =>
            {
                var order = installActionX.Sequence.CompareTo(installActionY.Sequence);
                if (order == 0)
                {
                    order = installActionX.SubOrder.CompareTo(installActionY.SubOrder);
                }

                return order;
            });

            installActions.ForEach(RecursiveSortChildren);
        }

        private static void RecursiveSortChildren(InstallAction installAction)
        {
            if (installAction.Children.Any())
            {
                SortActions(installAction.Children);
            }
        }

        private void CompensateActions(List<InstallAction> actions)
        {
            if (actions.Count == 0)
            {
                return;
            }

            // The last action whose children are only partly installed marks where compensation
            // starts; actions after it are never compensated. With no such action the index is -1
            // and nothing is done.
            var index = actions.FindLastIndex(InstallAction.IsActionWithChildrenPartiallyInstalled);

            // The children of that action are compensated here first, so the loop below does not
            // compensate them again.
            if (index >= 0 && actions[index].Children.Any())
            {
                CompensateActions(actions[index].Children);
            }

            // Compensate the partially compensate rest.
            for (var i = index; i >= 0; --i)
            {
                try
                {
                    if (actions[i].Modification != ModificationType.None)
                    {
                        // compensate first all Children, if any and Rollback is enabled for the current action.
                        // Actions where there is no matching contract compensation, the compensation for the children cannot be separated form the parent action.
                        // Example: For folder (empty) for deployed koi (children) contracts, no compensation for the children is required.
                        if (actions[i].Children.Any() && actions[i].RollbackChildren && i != index)
                        {
                            CompensateActions(actions[i].Children);
                        }

                        actions[i].Compensate();
                        PackageInstallationLogger.WriteInfo("*** Successful compensate action {0}.", 14, actions[i]);
                        // Progress counts down from the start index. Example: index 3 gives 75,
                        // 50, 25 and 0 for i = 3, 2, 1, 0.
                        var progress = 100 * i / (index + 1);
                        var progressInfo = string.Format(CultureInfo.InvariantCulture, "{0}/{1}", i + 1, actions.Count);
                        var progressArgs = new InstallerProgressEventArgs(progress, string.Format(CultureInfo.InvariantCulture, Resources.ProgressCompensate, progressInfo), ProgressKey.CreateProgressRollbackPackage, progressInfo);
                        OnProgressRaised(this, progressArgs);
                    }
                }
                catch (Exception ex)
                {
                    // A failed compensation is logged and reported, then the loop continues so
                    // earlier actions are still compensated.
                    PackageInstallationLogger.WriteError("### Failed to compensate action '{0}'! Reason: {1}", 15, actions[i], ex.Message);
                    var progress = 100 * i / (index + 1);
                    var progressArgs = new InstallerProgressEventArgs(progress, string.Format(CultureInfo.InvariantCulture, Resources.ProgressCompensateFailed, actions[i]), ProgressKey.CreateProgressRollbackFailedPackage, actions[i].ToString());
                    OnProgressRaised(this, progressArgs);
                }
            }
        }

        private void RaiseProgress(InstallAction action)
        {
            actualStep++;
            // The +1 keeps the divisor above zero and keeps progress below 100 during install.
            // Example: 5 actions give 16, 33, 50, 66, 83.
            var progress = 100 * actualStep / (sumAllActionsToInstall + 1);

            // Only changed percentages are reported, so many small actions do not flood the
            // subscribers.
            if (oldProgress == progress)
            {
                return;
            }

            oldProgress = progress;

            var progressArgs = new InstallerProgressEventArgs(progress, string.Format(CultureInfo.InvariantCulture, Resources.ProgressInstalling, action), ProgressKey.CreateProgressInstallPackage, action.ToString());
            OnProgressRaised(this, progressArgs);
        }

        private void StartInstallation(IEnumerable<InstallAction> installActions)
        {
            foreach (var installAction in installActions)
            {
                // Checked before and again inside the lock, because Rollback may have set the flag
                // while this thread was waiting for the lock.
                if (rollback)
                {
                    CurrentState = InstallationState.InstallationAborted;
                    return;
                }

                lock (this)
                {
                    if (rollback)
                    {
                        CurrentState = InstallationState.InstallationAborted;
                        return;
                    }

                    try
                    {
                        RaiseProgress(installAction);

                        if (installAction.Modification != ModificationType.None)
                        {
                            installAction.Execute(InstallationSession);

                            PackageInstallationLogger.WriteInfo("Successful execute Install Action '{0}'.", 17, installAction);
                        }

                        if (installAction.Children.Any())
                        {
                            StartInstallation(installAction.Children);
                        }

                        // Executed is called only after all children are installed, so the parent
                        // completes after its subtree.
                        if (installAction.Modification != ModificationType.None)
                        {
                            installAction.Executed(InstallationSession);

                            PackageInstallationLogger.WriteInfo("Install Action '{0}' is installed with its {1} children.", 17, installAction, installAction.Children.Count);
                        }
                    }
                    catch (Exception e)
                    {
                        // The inner exception message is added to the log so the real cause is
                        // visible.
                        var reason = (e.InnerException == null) ? e.Message : e.Message + @"Inner exception: " + e.InnerException.Message;
                        PackageInstallationLogger.WriteError("### Failed to execute Action '{0}'! Reason: {1}", 18, installAction, reason);
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Prepare actions are flat here; unlike install actions, their children are not executed.
        /// </summary>
        private void ExecutePrepareActions()
        {
            foreach (var installAction in InstallationSession.PreActions)
            {
                if (rollback)
                {
                    CurrentState = InstallationState.PreparationAborted;
                    return;
                }

                try
                {
                    if (installAction.Modification != ModificationType.None)
                    {
                        installAction.Execute(InstallationSession);

                        PackageInstallationLogger.WriteInfo("Successful execute PrepareAction '{0}'.", 10, installAction);
                    }
                }
                catch (Exception e)
                {
                    CurrentState = InstallationState.PreparationAborted;
                    PackageInstallationLogger.WriteError("### Failed to execute PrepareAction '{0}'! Reason: {1}", 11, installAction, e.Message);
                    throw;
                }
            }
        }

        private void InitializeActions()
        {
            foreach (var action in InstallationSession.PreActions)
            {
                InitializeAction(action);
            }

            foreach (var action in InstallationSession.Actions)
            {
                InitializeAction(action);
            }

            foreach (var action in InstallationSession.PostActions)
            {
                InitializeAction(action);
            }
        }

        /// <summary>
        /// Initializes the action before its children, depth first.
        /// </summary>
        private void InitializeAction(InstallAction action)
        {
            action.Initialize(InstallationSession);

            foreach (var child in action.Children)
            {
                InitializeAction(child);
            }
        }

        private void SortAllActions()
        {
            SortActions(InstallationSession.PreActions);
            SortActions(InstallationSession.Actions);
            SortActions(InstallationSession.PostActions);
        }

        private void TryDoFailSafeReinit()
        {
            // To avoid an inconsistent system in case of a failure during installation, restore the current context.
            if (InstallationSession.ReinitRequested)
            {
                try
                {
                    // Reinit failures are logged and swallowed so the rest of the rollback still
                    // completes.
                    GlobalActionHandler.CreateReinitAction().Execute(InstallationSession);
                }
                catch (Exception e)
                {
                    PackageInstallationLogger.WriteError("Failed to execute redesign {0}", 3, e);
                }
            }
        }
    }
}
