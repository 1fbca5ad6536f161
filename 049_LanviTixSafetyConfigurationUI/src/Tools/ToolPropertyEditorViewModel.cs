/*
 * Acts as the property editor for safety tools and their spheres on a device controller. CanHandle
 * accepts tool components, tool-sphere components and tool designators, and SetActiveObjects turns
 * the selected object into a designator, switches the controller context and builds the
 * ToolViewModel and SpherePoolInfo for that tool. The controller id and selected tool are shared
 * state: app-service and controller-tracker events are ignored unless they match both, and they
 * either re-query AddSphereLock or replace or clear the editor. The pick command asks for
 * confirmation, lets the user pick a modelled tool template, validates the sphere budget and then
 * applies the template, renames the tool and activates it.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Caliburn.Micro;
using LanviTix.SafetyConfiguration.Contracts.Interfaces;
using LanviTix.SafetyConfiguration.Contracts.Modeling;
using LanviTix.SafetyConfiguration.Contracts.SimComponents;
using LanviTix.SafetyConfiguration.Contracts.ToolMonitoring;
using LanviTix.SafetyConfiguration.UI.Overview;
using LanviTix.SafetyConfiguration.UI.Properties;
using LanviTix.Utils.Commands;
using LanviTix.Utils.LockConditions;
using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace LanviTix.SafetyConfiguration.UI.Tools
{
    [Export(typeof(IPropertyEditor))]
    [Export(typeof(ToolPropertyEditorViewModel))]
    public sealed class ToolPropertyEditorViewModel : PropertyChangedBase, IPropertyEditor
    {
        private readonly IToolMonitoringSpheresAppServiceOptionProxy spheresAppService;
        private readonly IToolMonitoringAppServiceOptionProxy toolsAppService;
        private readonly IToolViewModelFactory toolsViewModelFactory;

        private ICommand addButtonClick;
        /// <summary>
        /// Null until a designator is selected and again after CleanUp. Every event handler
        /// compares against it, so events from other controllers are dropped.
        /// </summary>
        private string controllerId;
        private RelayCommand pickButtonClick;
        private ToolViewModel selectedToolViewModel;
        /// <summary>
        /// Set by CanHandle to the inverse of its result and read by CanClose to decide whether to
        /// tear down the editor.
        /// </summary>
        private bool selectionContextChanged;
        private SpherePoolInfoViewModel spherePoolInfo;

        [ImportingConstructor]
        public ToolPropertyEditorViewModel(
            [Import] IToolMonitoringAppServiceOptionProxy toolsAppService,
            [Import] IToolMonitoringSpheresAppServiceOptionProxy spheresAppService,
            [Import] IToolViewModelFactory toolsViewModelFactory,
            [Import] IDeviceControllerTracker controllerTracker,
            [Import] IOverviewViewModel overviewViewModel)
        {
            this.toolsAppService = toolsAppService;
            this.spheresAppService = spheresAppService;
            // The editor subscribes to these events for its whole lifetime; each handler filters
            // by controller id and selected tool number.
            this.toolsAppService.ToolDeleted += AppService_ToolDeleted;
            this.spheresAppService.SphereAdded += AppService_SphereAdded;
            this.spheresAppService.SphereDeleted += AppService_SphereDeleted;
            this.toolsViewModelFactory = toolsViewModelFactory;
            OverviewViewModel = overviewViewModel;
            controllerTracker.ControllerRemoved += ControllerTracker_ControllerRemoved;

            // locking rules are set for compound user actions
            var toolLock = new LockCondition(lc => ToolHasMaxNumberOfSpheres(),
                Resources.LockToolHasMaximumNumberOfSpheres);

            // Returns false when no controller is selected or the sphere option does not evaluate,
            // so this condition then locks. The tool-limit condition returns false in the same
            // cases, so it does not.
            var noFreeSpheresLock = new LockCondition(lc => !AreFreeSpheresAvailable(),
                Resources.LockNoFreeSpheresAvailable);

            // The three conditions are combined into the single lock exposed as AddSphereLock and
            // re-queried whenever the selected tool or its spheres change.
            AddSphereLock = new OrComposedLockCondition(new List<ILockCondition>
            {
                toolLock, noFreeSpheresLock, SimulationLock
            });
        }

        #region Functional startup and cleanup methods

        public void CanClose(System.Action<bool> callback)
        {
            // True after CanHandle refused an object or after a previous CanClose. The editor then
            // drops its controller, tool and pool state and clears the overview's controller
            // context.
            if (selectionContextChanged)
            {
                CleanUp();
                OverviewViewModel.ClearControllerContext();
            }

            callback(selectionContextChanged);
            // Set after the callback, so a later CanClose cleans up unless a CanHandle call that
            // accepts the object resets the flag first.
            selectionContextChanged = true;
        }

        public void TryClose() => this.TryDeactivate(true);

        public void Initialize()
        {
        }

        public bool CanHandle(object obj)
        {
            bool bret;

            // Both sim-component branches accept the same ISimComponent, only checking different
            // component types. For example, a tool-sphere component fails the first check and
            // passes the second.
            if (obj is ISimComponent simComponent && simComponent.IsOfType(Contracts.Enums.SafetySimComponentTypes.Tool))
            {
                bret = true;
            }
            else if (obj is ISimComponent sphereComponent && sphereComponent.IsOfType(Contracts.Enums.SafetySimComponentTypes.ToolSphere))
            {
                bret = true;
            }
            else if (obj is ISafetyToolDesignator)
            {
                bret = true;
            }
            else
            {
                bret = false;
            }

            // For example, a refused object gives bret false and the flag true, so the next
            // CanClose tears the editor down.
            selectionContextChanged = !bret;

            return bret;
        }

        public void SortProperties(SortOrder sortOrder)
        {
        }

        public void SetFilter(string filterText)
        {
        }

        public void SetActiveObjects(object item, IList<INamed> items)
        {
            ISafetyToolDesignator designator;
            // A designator passed in directly is used as is. Tool and tool-sphere components are
            // wrapped, and anything else leaves the editor untouched.
            if (item is ISafetyToolDesignator toolDesigator)
            {
                designator = toolDesigator;
            }
            else if (item is ISimComponent simComponent)
            {
                if (simComponent.IsOfType(Contracts.Enums.SafetySimComponentTypes.Tool))
                {
                    designator = SafetyToolComponent.Create(simComponent);
                }
                else if (simComponent.IsOfType(Contracts.Enums.SafetySimComponentTypes.ToolSphere))
                {
                    designator = SafetyToolSphereComponent.Create(simComponent);
                }
                else
                {
                    designator = null;
                }
            }
            else
            {
                designator = null;
            }

            if (designator == null)
            {
                return;
            }

            // On the first selection controllerId is null, so any designator's id counts as a
            // change and the overview gets its controller context.
            var controllerChanged = !designator.ControllerId.Equals(controllerId);
            if (controllerChanged)
            {
                controllerId = designator.ControllerId;
                OverviewViewModel.SetControllerContext(controllerId);
            }

            SelectTool(designator, controllerChanged);
        }

        #endregion

        #region Boilerplate properties

        public bool TranslateRotateVisibility { get; set; }


        /// <summary>
        /// The command is created on first access and reused afterwards.
        /// </summary>
        public ICommand AddButtonClick =>
            addButtonClick ?? (addButtonClick = new RelayCommand(AddSphere, true));

        public bool DefinesName => true;

        public ILockCondition AddSphereLock { get; }

        public IOverviewViewModel OverviewViewModel { get; }

        public ICommand PickButtonClick =>
            pickButtonClick ?? (pickButtonClick = new RelayCommand(WarnUserAndExecutePickAction, true));

        public ToolViewModel SelectedToolViewModel
        {
            get { return selectedToolViewModel; }
            private set
            {
                selectedToolViewModel = value;
                NotifyOfPropertyChange(nameof(SelectedToolViewModel));
            }
        }

        public ILockCondition SimulationLock => SimulationLockCondition.Instance;

        public SpherePoolInfoViewModel SpherePoolInfo
        {
            get { return spherePoolInfo; }
            private set
            {
                spherePoolInfo = value;
                NotifyOfPropertyChange(nameof(SpherePoolInfo));
            }
        }

        #endregion

        #region Validation methods

        private static bool UserConfirmsImport()
        {
            // Cancel is the default result, so closing the box counts as cancelling. Only a
            // non-Cancel answer, that is OK, confirms.
            return IoC.Get<IMessageBoxService>().Show(Application.Current?.MainWindow,
                    Resources.OverrideToolMessageText,
                    Resources.OverrideToolMessageCaption, MessageBoxButton.OKCancel, MessageBoxImage.Exclamation,
                    MessageBoxResult.Cancel) !=
                   MessageBoxResult.Cancel;
        }

        /// <summary>
        /// validates whether the imported data can be applied to the selected tool.
        /// </summary>
        /// <param name="sphereCount">The number of spheres to be imported.</param>
        /// <returns>true, if the import is valid; otherwise false.</returns>
        private bool ValidateImport(int sphereCount)
        {
            // An option that does not evaluate rejects the import silently, without a message.
            if (!spheresAppService.EvaluateOption(controllerId))
            {
                return false;
            }

            // For example, a maximum of 4 spheres per tool and a template with 5 spheres is
            // rejected with an error message.
            if (spheresAppService.MaxSpheresPerTool(controllerId) < sphereCount)
            {
                IoC.Get<IMessageService>().AppendMessage(Resources.TooManySpheresInTemplate,
                    MessageLevel.Error);
                return false;
            }

            // The tool's current spheres count as available because they are overwritten. With 3
            // free slots and 2 existing spheres, a 5-sphere template passes (3 + 2 >= 5) and a
            // 6-sphere template fails.
            if (spheresAppService.CountFreeSphereSlots(controllerId) +
                toolsAppService.GetToolDto(SelectedToolViewModel.ToolNumber, controllerId)
                    .Spheres.Count >= sphereCount)
            {
                return true;
            }

            IoC.Get<IMessageService>().AppendMessage(
                Resources.NotEnoughUnusedSpheresAvailable,
                MessageLevel.Error);
            return false;
        }

        #endregion

        #region Event handling

        private void AppService_SphereAdded(object sender, SphereEventArgs e)
        {
            if (controllerId == null || !controllerId.Equals(e.ControllerId))
            {
                return;
            }

            // With no selected tool the nullable comparison is never equal, so the handler
            // returns.
            if (!e.ToolNumber.Equals(SelectedToolViewModel?.ToolNumber))
            {
                return;
            }

            // A new sphere can make the tool reach its maximum or use up the free slots, so the
            // lock state is re-evaluated.
            AddSphereLock.RaiseRequerySuggested();
        }

        private void AppService_SphereDeleted(object sender, SphereEventArgs e)
        {
            if (controllerId == null || !controllerId.Equals(e.ControllerId))
            {
                return;
            }

            if (!e.ToolNumber.Equals(SelectedToolViewModel?.ToolNumber))
            {
                return;
            }

            // Deleting a sphere can release a slot or drop the tool below its limit.
            AddSphereLock.RaiseRequerySuggested();
        }

        /// <summary>
        /// If the shown tool is deleted, the editor switches to the first tool that still has
        /// spheres, or clears itself when the option is unavailable or no tool has spheres.
        /// </summary>
        private void AppService_ToolDeleted(object sender, ToolEventArgs e)
        {
            if (controllerId == null || !controllerId.Equals(e.ControllerId))
            {
                return;
            }

            if (!e.ToolNumber.Equals(SelectedToolViewModel?.ToolNumber))
            {
                return;
            }

            // The old view models are disposed before the replacement or null is assigned, so the
            // bindings never see disposed objects replaced late.
            SelectedToolViewModel?.Dispose();
            SpherePoolInfo?.Dispose();

            // The editor also clears itself if no tool of the controller has any sphere.
            if (!toolsAppService.EvaluateOption(controllerId) ||
                !toolsAppService.GetToolDtos(controllerId).Any(tool => tool.Spheres.Any()))
            {
                SelectedToolViewModel = null;
                SpherePoolInfo = null;
                return;
            }

            // The tool lists are fetched twice: once to test that some tool has spheres and once
            // to take the first of them in the order the service returns.
            var toolDto = toolsAppService.GetToolDtos(controllerId)
                .First(tool => tool.Spheres.Any());

            SelectedToolViewModel = toolsViewModelFactory.CreateToolViewModel(toolDto.ToolNumber, controllerId);
            SpherePoolInfo = new SpherePoolInfoViewModel(toolDto.ToolNumber, controllerId, toolsAppService, spheresAppService);
            AddSphereLock.RaiseRequerySuggested();
        }

        private bool AreFreeSpheresAvailable()
        {
            if (controllerId == null || !spheresAppService.EvaluateOption(controllerId))
            {
                return false;
            }

            // The count is unsigned, so "more than zero" is the only case that means free slots
            // exist.
            return spheresAppService.CountFreeSphereSlots(controllerId) > 0u;
        }

        private void CleanUp()
        {
            // Clearing the controller id makes every event handler ignore later events until a new
            // selection arrives.
            controllerId = null;
            SelectedToolViewModel?.Dispose();
            SelectedToolViewModel = null;
            SpherePoolInfo?.Dispose();
            SpherePoolInfo = null;
        }

        private void ControllerTracker_ControllerRemoved(object sender, ControllerChangedEventArgs e)
        {
            if (controllerId == null || !controllerId.Equals(e.ControllerId))
            {
                return;
            }

            CleanUp();
        }

        #endregion

        #region Command functionality

        private void ExecutePickAction()
        {
            // The pick ends on the first selection and highlights the picked result.
            var pickAction = new PickAction {HighlightResult = true, AbortOnSelection = true};
            pickAction.StartAction((o, args) =>
            {
                // A cancelled pick, or a result that fails the match predicate below, only posts
                // an error. Nothing is imported.
                if (args.WasCancelled || !pickAction.MatchResult(pickAction.PickResult))
                {
                    IoC.Get<IMessageService>().AppendMessage(Resources.NoSafetyToolTemplatePicked,
                        MessageLevel.Error);
                    return;
                }

                var simNode = pickAction.PickResult.PickedObject as ISimNode;
                ImportDataFromPickedObject(simNode);
            }, result => result.ObjectType == SelectionTypes.Model &&
                         result.PickedObject is ISimNode simNode &&
                         simNode.Component.ContainsSafetyToolData());
        }

        private void ImportDataFromPickedObject(ISimNode simNode)
        {
            // A failed cast leaves simNode null, and the import stops here, as it does when the
            // tool option does not evaluate for the controller.
            if (simNode == null || !toolsAppService.EvaluateOption(controllerId))
            {
                return;
            }

            IToolTemplateWrapper toolTemplate = simNode.Component.WrapSafetyTool();
            // The template's spheres are counted once, by materialising them, so the validation
            // compares the full count.
            if (!ValidateImport(toolTemplate.GetSpheres().ToList().Count))
            {
                return;
            }

            // The template is applied before the rename and the activation. A node with a blank
            // name keeps the tool's existing name.
            toolTemplate.ApplyTo(SelectedToolViewModel.ToolNumber, controllerId);
            if (!string.IsNullOrWhiteSpace(simNode.Name))
            {
                toolsAppService.RenameTool(simNode.Name, SelectedToolViewModel.ToolNumber, controllerId);
            }

            toolsAppService.SetToolActivation(true, SelectedToolViewModel.ToolNumber, controllerId);
        }

        private void SelectTool(ISafetyToolDesignator newSelection, bool controllerChanged)
        {
            // When no tool is shown yet, any selection counts as a tool change, so the view models
            // are built the first time.
            var toolChanged = SelectedToolViewModel == null || newSelection.ToolNumber != SelectedToolViewModel.ToolNumber;
            if (controllerChanged || toolChanged)
            {
                // The pool view model is rebuilt for the new tool and controller. The old one is
                // disposed first, and the lock is re-queried because both limits depend on the
                // tool.
                SpherePoolInfo?.Dispose();
                SpherePoolInfo = new SpherePoolInfoViewModel(newSelection.ToolNumber, controllerId, toolsAppService, spheresAppService);
                SelectedToolViewModel?.Dispose();
                SelectedToolViewModel = toolsViewModelFactory.CreateToolViewModel(newSelection.ToolNumber, controllerId);
                AddSphereLock.RaiseRequerySuggested();
            }

            // Selecting a sphere focuses that sphere in the tool view, while selecting the tool
            // itself highlights its TCP instead.
            if (newSelection is ISafetyToolSphereComponent sphereComponent)
            {
                SelectedToolViewModel?.SelectSphere(sphereComponent.SphereId);
                return;
            }

            SelectedToolViewModel?.HighlightTcp();
        }

        private bool ToolHasMaxNumberOfSpheres()
        {
            if (controllerId == null || !spheresAppService.EvaluateOption(controllerId))
            {
                return false;
            }

            // For example, a tool with 8 spheres and a maximum of 8 is locked, and the same tool
            // with 7 spheres is not.
            return toolsAppService.GetToolDto(SelectedToolViewModel.ToolNumber, controllerId).Spheres.Count >=
                   spheresAppService.MaxSpheresPerTool(controllerId);
        }

        private void WarnUserAndExecutePickAction(object obj)
        {
            if (!UserConfirmsImport())
            {
                return;
            }

            ExecutePickAction();
        }

        private void AddSphere(object obj)
        {
            // The new sphere reaches this editor through the SphereAdded event, which re-queries
            // the lock.
            spheresAppService.AddSphere(SelectedToolViewModel.ToolNumber, controllerId);
        }

        #endregion
    }
}
