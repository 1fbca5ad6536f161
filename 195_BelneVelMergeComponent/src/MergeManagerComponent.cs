/*
 * Publishes two global merge commands and decides on each call whether to hand them to separately
 * installed project-merge commands or to run its own merge dialog. The own path starts from a
 * target controller taken from the command parameters or the current selection. For each run it
 * builds a fresh dependency container whose singletons give the view model, dialog, workflow and
 * progress view one shared cancelation handler and state manager. It then shows the dialog and
 * disposes the view manager and state manager afterwards. Service references are fetched lazily
 * and cached once found.
 */
using Syritia.Components;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.CoreUtil.Logging;
using BelneVel.Merge;
using BelneVel.Merge.UI;
using BelneVel.MergeComponent.Implementations;
using BelneVel.MergeComponent.View;
using BelneVel.MergeComponent.ViewModel;
using BelneVel.MergeComponent.Workflow;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using Syritia.UIFramework;
using BelneVel.AFApplicationCore;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.CoreUtil.Windows;
using BelneVel.Diff;
using System.Diagnostics;
using BelneVel.Merge.Workflow;
using Syritia.ObjectStore;
using BelneVel.Atoms.Device;

namespace BelneVel.MergeComponent
{
    /// <summary>
    /// MergeManager component.
    /// </summary>
    internal class MergeManagerComponent : SyritiaComponent
    {
        /// <summary>
        /// Cached service references. Each lazy property below calls GetService again while its
        /// field is still null, so a missing service is looked up on every access.
        /// </summary>
        private ISyritiaCommandManager syritiaCommandManager;
        private IAtomsServices atomsServices;
        private IList<Command> commands;
        private IUIFramework2 framework;
        private IOutputWindow logger;

        public ISyritiaCommandManager SyritiaCommandManager => syritiaCommandManager ??
                                                       (syritiaCommandManager =
                                                           GetService(typeof(ISyritiaCommandManager)) as
                                                               ISyritiaCommandManager);

        public IAtomsServices AtomsServices => atomsServices ??
                                               (atomsServices =
                                                   GetService(typeof(IAtomsServices)) as IAtomsServices);

        /// <summary>
        ///     Get a collection of commands.
        /// </summary>
        public override IEnumerable Commands => commands ?? (commands = LoadCommands());
        /// <summary>
        /// Output window named "BelneVel.Merge", created once on first use.
        /// </summary>
        public IOutputWindow TraceLogger => logger ?? (logger = OutputWindow.GetInstance("BelneVel.Merge"));

        public IUIFramework2 UiFramework => framework ??
                                            (framework =
                                                GetService(typeof(IUIFramework2)) as IUIFramework2);

        /// <summary>
        /// Not cached: every access asks the command manager again, and if the command is not
        /// installed it writes a warning and yields null.
        /// </summary>
        private Command ProjectMergeCommand
        {
            get
            {
                try
                {
                    return SyritiaCommandManager.GetCommandInfo("BelneVel.ProjectMerge")?.Command;
                }
                catch (SyritiaCommandNotInstalledException)
                {
                    TraceLogger.WriteLine(
                        "Cannot find command for \"BelneVel.ProjectMerge\". Only contextbase merge will be provided.",
                        TraceEventType.Warning);
                    return null;
                }
            }
        }

        private Command ProjectMergeDialogCommand
        {
            get
            {
                try
                {
                    return SyritiaCommandManager.GetCommandInfo("BelneVel.ProjectMergeDialog")?.Command;
                }
                catch (SyritiaCommandNotInstalledException)
                {
                    TraceLogger.WriteLine(
                        "Cannot find command for \"BelneVel.ProjectMergeDialog\". Only contextbase merge will be provided.",
                        TraceEventType.Warning);
                    return null;
                }
            }
        }

        /// <summary>
        /// Because of short-circuiting, the dialog command and the configuration are queried only
        /// when the checks before them pass. For example, a missing ProjectMerge command means one
        /// warning and no configuration read.
        /// </summary>
        private bool ShouldOldMergeBeExecuted => ProjectMergeCommand != null && ProjectMergeDialogCommand != null && UseFileBasedMerge;

        private bool UseFileBasedMerge
        {
            get
            {
                // Read on every evaluation; a missing or differently typed configuration counts as
                // false.
                var configuration = ConfigurationService.ReadConfiguration("BelneVel.Diff.Configuration") as DiffMergeConfiguration;
                return configuration != null && configuration.UseFileBasedMerge;
            }
        }

        /// <summary>
        /// Search order: the first IDeviceController parameter, with no file; else the first
        /// Dictionary&lt;IDeviceController, FileInfo&gt; parameter, taking its first pair as
        /// controller and file; else the current selection. Null parameters go straight to the
        /// selection.
        /// </summary>
        internal Tuple<IDeviceController, FileInfo> GetTargetControllerInfo(object[] parameters)
        {
            var candidate = parameters?.OfType<IDeviceController>().FirstOrDefault();
            if (candidate != null)
            {
                return Tuple.Create(candidate, default(FileInfo));
            }

            var dictionary = parameters?.OfType<Dictionary<IDeviceController, FileInfo>>().FirstOrDefault();
            if (dictionary != null)
            {
                // An empty dictionary makes First throw InvalidOperationException.
                return Tuple.Create(dictionary.First().Key, dictionary.First().Value);
            }

            // fall back, try to get the current controller
            var controller = UiFramework.SelectedObject as IDeviceController;
            if (controller == null)
            {
                // The selection may wrap the controller in an ISelectedObject.
                var selectedObject = UiFramework.SelectedObject as ISelectedObject;
                if (selectedObject != null)
                {
                    controller = selectedObject.SelectedObject as IDeviceController;
                }
            }

            var controllers = AtomsServices.TheCell?.DeviceControllers;
            // With exactly one controller in the cell, that controller replaces whatever the
            // selection gave, even null. With zero or several, the selection result stays.
            if (controllers != null && controllers.Count == 1)
            {
                controller = controllers.First();
            }

            return Tuple.Create<IDeviceController, FileInfo>(controller, null);
        }

        private CommandStates CanExecuteConfiguredMerge(object context, object[] parameters)
        {
            if (ShouldOldMergeBeExecuted)
            {
                // The state then comes entirely from the installed project command.
                return ProjectMergeCommand.GetCommandState(context, parameters);
            }

            return CanExecuteMerge(context, parameters);
        }

        private CommandStates CanExecuteConfiguredMergeDialog(object context, object[] parameters)
        {
            if (ShouldOldMergeBeExecuted)
            {
                return ProjectMergeDialogCommand.GetCommandState(context, parameters);
            }

            return CanExecuteMerge(context, parameters);
        }

        /// <summary>
        /// Enabled only for a found controller that is not out of date, otherwise
        /// CommandStates.None; ExecuteMerge repeats the same check.
        /// </summary>
        private CommandStates CanExecuteMerge(object context, object[] parameters)
        {
            var controllerInfo = GetTargetControllerInfo(parameters);
            var controller = controllerInfo.Item1;

            if (controller != null && !controller.IsOutOfDate)
            {
                return CommandStates.Enabled;
            }

            return CommandStates.None;
        }

        private void ExecuteConfiguredMerge(object context, object[] parameters)
        {
            if (ShouldOldMergeBeExecuted)
            {
                ProjectMergeCommand.Execute(context, parameters);
                return;
            }

            ExecuteMerge(context, parameters);
        }

        private void ExecuteConfiguredMergeDialog(object context, object[] parameters)
        {
            if (ShouldOldMergeBeExecuted)
            {
                ProjectMergeDialogCommand.Execute(context, parameters);
                return;
            }

            ExecuteMerge(context, parameters);
        }

        private void ExecuteMerge(object context, object[] parameters)
        {
            var controllerInfo = GetTargetControllerInfo(parameters);
            var controller = controllerInfo.Item1;
            var fileInfo = controllerInfo.Item2;
            // Same check as CanExecuteMerge; an unsuitable controller makes the call return
            // silently without any message.
            if (controller == null || controller.IsOutOfDate)
            {
                return;
            }

            // register merge dependencies
            var dependencyProvider = new Container(ComponentFramework);
            dependencyProvider.Register<IDeviceController>(controller);
            // Resolved lazily from whatever IObjectStore the container provides.
            dependencyProvider.Register<ObjectStoreConfiguration>(c => c.Resolve<IObjectStore>().Configuration).WithLifetime(Lifetime.Singleton);
            dependencyProvider.Register<IViewManager, ViewManager>().WithLifetime(Lifetime.Singleton);
            dependencyProvider.Register<ICancelationHandler, CancelationHandler>().WithLifetime(Lifetime.Singleton);
            dependencyProvider.Register<IMergeProgress, ProgressView>().WithLifetime(Lifetime.Singleton);
            dependencyProvider.Register<IDispatcher>(DispatcherProxy.Current).WithLifetime(Lifetime.Singleton);

            SourceData sourceData = null;
            // A file from the parameters selects the preselected-project state manager and builds
            // SourceData carrying that file and a LocalControllerSelectionStrategy for the target
            // controller. Without a file, the full merge state manager runs and sourceData stays
            // null.
            if (fileInfo != null)
            {
                dependencyProvider.Register<MergeStateManager, MergePreselectedProjectStateManager>().WithLifetime(Lifetime.Singleton);
                sourceData = new SourceData(fileInfo, new LocalControllerSelectionStrategy(controller));
                // IMergeState is taken from the chosen state manager's initial state when first
                // resolved.
                dependencyProvider.Register<IMergeState>(c => c.Resolve<MergeStateManager>().GetInitialState()).WithLifetime(Lifetime.Singleton);
            }
            else
            {
                dependencyProvider.Register<MergeStateManager, FullMergeStateManager>().WithLifetime(Lifetime.Singleton);
                dependencyProvider.Register<IMergeState>(c => c.Resolve<MergeStateManager>().GetInitialState()).WithLifetime(Lifetime.Singleton);
            }

            dependencyProvider.Register<IMergeWorkflow, MergeWorkflow>().WithLifetime(Lifetime.Singleton);

            MergeViewModel viewModel = null;
            try
            {
                // execute merge dialog
                viewModel = dependencyProvider.Create<MergeViewModel>();

                var view = new MergeDialog
                {
                    DataContext = viewModel
                };
                
                view.Title = TheApplication.EmbeddingApplication ?? TheApplication.ProductName;
                // The dialog gets the same CancelationHandler singleton that other merge parts
                // resolve from this container.
                view.CancelationHandler = dependencyProvider.Resolve<ICancelationHandler>();

                var workflow = dependencyProvider.Resolve<IMergeWorkflow>();
                // The second argument is true exactly when a file was supplied, as on the
                // dictionary parameter path.
                workflow.Initialize(sourceData, sourceData != null);

                TheApplication.ShowWpfDialog(view);
            }
            finally
            {
                // Runs whether the dialog closes normally or anything above throws; viewModel is
                // null only if its creation failed. Detaching DialogContent and disposing the
                // per-run singletons releases what this run created.
                if (viewModel != null)
                {
                    viewModel.DialogContent = null;
                }

                dependencyProvider.Resolve<IViewManager>().Dispose();
                dependencyProvider.Resolve<MergeStateManager>().Dispose();
            }
        }

        /// <summary>
        /// Two global commands, each pairing its executor with its can-execute check; Commands
        /// caches this list after the first call.
        /// </summary>
        private IList<Command> LoadCommands()
        {
            return new List<Command>
            {
                new GlobalSyritiaCommand("BelneVel.ExecuteConfiguredMerge", ExecuteConfiguredMerge,
                    CanExecuteConfiguredMerge),
                new GlobalSyritiaCommand("BelneVel.ExecuteConfiguredMergeDialog", ExecuteConfiguredMergeDialog,
                    CanExecuteConfiguredMergeDialog)
            };
        }
    }
}
