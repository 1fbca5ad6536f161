/*
 * Edits the cell space of one robot controller: its Z limits and its list of corners. The host
 * calls CanHandle with a selected object, then SetActiveObjects. That method turns a designator,
 * component, frame or geometry into one designator, loads heights and corners when the controller
 * changes, and marks the selected corner. Height and corner edits go to the app service, and its
 * results come back through events that are filtered by the current controllerId. While
 * controllerId is null, every one of those events is ignored. CanClose and the removal of the
 * current controller both clear this state.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Input;
using Caliburn.Micro;
using LanviTix.SafetyConfiguration.Contracts;
using LanviTix.SafetyConfiguration.Contracts.CellSpace;
using LanviTix.SafetyConfiguration.Contracts.Enums;
using LanviTix.SafetyConfiguration.Contracts.Interfaces;
using LanviTix.SafetyConfiguration.Contracts.SimComponents;
using LanviTix.SafetyConfiguration.UI.Overview;
using LanviTix.Utils.Commands;
using LanviTix.Utils.LockConditions;
using TelveVo.Create3D;
using TelveVo.UX.Shared;
using IoC = Caliburn.Micro.IoC;
using ResourceStrings = LanviTix.SafetyConfiguration.UI.Properties.Resources;

namespace LanviTix.SafetyConfiguration.UI.CellSpace
{
    [Export(typeof(IPropertyEditor))]
    public sealed class CellSpacePropertyEditorViewModel : InputErrorAware, IPropertyEditor
    {
        private readonly ICellSpaceAppServiceOptionProxy appService;
        private readonly IEventAggregator eventAggregator;
        private ICommand addButtonClick;
        private string controllerId;
        private CornerViewModel selectedCorner;
        /// <summary>
        /// Set by CanHandle to the opposite of its result. CanClose reads it to decide whether to
        /// reset the editor and allow closing.
        /// </summary>
        private bool selectionContextChanged;
        private ObservableCollection<CornerViewModel> visibleCorners;
        private double zMax;
        private string zMaxUnit;
        private double zMin;
        private string zMinUnit;

        [ImportingConstructor]
        public CellSpacePropertyEditorViewModel(
            [Import] ICellSpaceAppServiceOptionProxy appService,
            [Import] IEventAggregator eventAggregator,
            [Import] IOverviewViewModel overviewViewModel,
            [Import] IDeviceControllerTracker controllerTracker
        )
        {
            this.appService = appService;
            this.eventAggregator = eventAggregator;
            OverviewViewModel = overviewViewModel;
            VisibleCorners = new ObservableCollection<CornerViewModel>();

            appService.CornerAdded += AppService_CornerAdded;
            appService.CornerDeleted += AppService_CornerDeleted;
            appService.CellSpaceHeightChanged += AppService_CellSpaceHeightChanged;
            controllerTracker.ControllerRemoved += ControllerTracker_ControllerRemoved;

            // This condition locks adding corners whenever AreInactiveCornersAvailable returns
            // false: no controller, the option is off, or the corner count has reached the
            // maximum.
            LockCondition inactiveCornerAvailableCondition = new LockCondition(_ =>
                !AreInactiveCornersAvailable(),
                ResourceStrings.LockCellSpaceHasMaximumNumberOfCorners
            );
            // Combines the corner-limit condition with the shared simulation lock into the single
            // lock the add button uses.
            AddCornerLock = new OrComposedLockCondition(new List<ILockCondition>
                {inactiveCornerAvailableCondition, SimulationLock}
            );
        }

        /// <summary>
        /// If the last CanHandle rejected its object, the editor restores valid values, disposes
        /// its corners, drops the controller and clears the overview context, then reports true.
        /// Otherwise it reports false and keeps the editor open. The flag is then set to true, so a
        /// second CanClose with no CanHandle in between closes the editor. Example:
        /// CanHandle(corner frame) returns true, the next CanClose reports false, and a further
        /// CanClose reports true and cleans up.
        /// </summary>
        public void CanClose(Action<bool> callback)
        {
            if (selectionContextChanged)
            {
                RestoreValidValues();
                CleanUp();
                OverviewViewModel.ClearControllerContext();
            }

            callback(selectionContextChanged);
            selectionContextChanged = true;
        }

        public void TryClose()
        {
            this.TryDeactivate(true);
        }

        public void Initialize()
        {
        }

        public bool CanHandle(object obj)
        {
            bool result;
            switch (obj)
            {
                case ISafetyCellSpaceDesignator _:
                    result = true;
                    break;
                case ISimComponent component when component.IsOfType(SafetySimComponentTypes.CellSpace):
                    result = true;
                    break;
                case IFrameFeature frame when frame.IsCellSpaceCorner():
                    result = true;
                    break;
                case IGeometryFeature geometry when geometry.IsCellSpaceGeometry():
                    result = true;
                    break;
                default:
                    result = false;
                    break;
            }

            // A handled object means the editor stays in context, so the flag is false. Any other
            // object marks the context as changed.
            selectionContextChanged = !result;
            return result;
        }

        public void SortProperties(SortOrder sortOrder)
        {
        }

        public void SetFilter(string filterText)
        {
        }

        public void SetActiveObjects(object item, IList<INamed> items)
        {
            // Uses the same four cases as CanHandle. Each supported host object is wrapped into a
            // designator by its Create factory.
            ISafetyCellSpaceDesignator spaceDesignator = item switch
            {
                ISafetyCellSpaceDesignator designator => designator,
                ISimComponent component when component.IsOfType(SafetySimComponentTypes.CellSpace) =>
                SafetyCellSpaceComponent.Create(component),
                IFrameFeature corner when corner.IsCellSpaceCorner() =>
                SafetyCellSpaceCornerFeature.Create(corner),
                IGeometryFeature geometry when geometry.IsCellSpaceGeometry() =>
                SafetyCellSpaceGeometryFeature.Create(geometry),
                _ => null
            };
            // An unsupported item leaves the current controller and corner list untouched.
            if (spaceDesignator == null)
            {
                return;
            }

            // On the first call controllerId is null, and string.Equals(null) is false, so data is
            // loaded. Later selections on the same controller skip the reload and only move the
            // corner selection.
            if (!spaceDesignator.ControllerId.Equals(controllerId))
            {
                controllerId = spaceDesignator.ControllerId;
                OverviewViewModel.SetControllerContext(controllerId);
                SetupSafetyData();
            }

            // Only a corner feature carries a corner id. Other designators leave the current
            // corner selection as it is.
            if (spaceDesignator is ISafetyCellSpaceCornerFeature cornerDesignator)
            {
                SetSelectedCorner(cornerDesignator.CornerId);
            }
        }

        public bool TranslateRotateVisibility { get; set; }

        public bool DefinesName => true;

        public ICommand AddButtonClick => addButtonClick ??= new RelayCommand(AddCorner, true);

        public ILockCondition AddCornerLock { get; }

        public IOverviewViewModel OverviewViewModel { get; }

        public ILockCondition SimulationLock => SimulationLockCondition.Instance;

        public ObservableCollection<CornerViewModel> VisibleCorners
        {
            get => visibleCorners;
            private set
            {
                if (Equals(value, visibleCorners))
                {
                    return;
                }

                visibleCorners = value;
                NotifyOfPropertyChange(() => VisibleCorners);
            }
        }

        /// <summary>
        /// The value goes to the app service before the notification. The service answers through
        /// CellSpaceHeightChanged, which may replace the value with a validated one.
        /// </summary>
        public double ZMax
        {
            get => zMax;
            set
            {
                if (Equals(value, zMax))
                {
                    return;
                }

                zMax = value;
                appService.SetCellSpaceZMax(value, controllerId);
                NotifyOfPropertyChange(() => ZMax);
            }
        }

        public string ZMaxUnit
        {
            get => zMaxUnit;
            private set
            {
                if (value == zMaxUnit)
                {
                    return;
                }

                zMaxUnit = value;
                NotifyOfPropertyChange(() => ZMaxUnit);
            }
        }

        public double ZMin
        {
            get => zMin;
            set
            {
                if (Equals(value, zMin))
                {
                    return;
                }

                zMin = value;
                appService.SetCellSpaceZMin(value, controllerId);
                NotifyOfPropertyChange(() => ZMin);
            }
        }

        public string ZMinUnit
        {
            get => zMinUnit;
            private set
            {
                if (value == zMinUnit)
                {
                    return;
                }

                zMinUnit = value;
                NotifyOfPropertyChange(() => ZMinUnit);
            }
        }

        private void AddCorner(object obj)
        {
            appService.AddCorner(controllerId);
        }

        /// <summary>
        /// Events for other controllers, or arriving while no controller is set, are ignored.
        /// </summary>
        private void AppService_CellSpaceHeightChanged(object sender, CellSpaceEventArgs e)
        {
            if (controllerId == null || !controllerId.Equals(e.ControllerId))
            {
                return;
            }

            // With no validation info, the sender is taken as the accepted cell space. The backing
            // fields are written directly, not through ZMax and ZMin, so the values are not sent
            // back to the app service. If the sender is not an ICellSpaceDto, nothing changes.
            if (e.ValidationInfo == null)
            {
                if (sender is ICellSpaceDto cellSpaceDto)
                {
                    zMax = cellSpaceDto.ZMax.Value;
                    zMin = cellSpaceDto.ZMin.Value;
                    ZMaxUnit = cellSpaceDto.ZMax.Unit;
                    ZMinUnit = cellSpaceDto.ZMin.Unit;

                    NotifyOfPropertyChange(() => ZMax);
                    NotifyOfPropertyChange(() => ZMin);
                }

                return;
            }

            // The validation results are passed under the bound property names. The validated
            // values are then shown in place of what was typed.
            this.CheckValidationResult(nameof(ZMax), e.ValidationInfo.ZMaxValidation);
            this.CheckValidationResult(nameof(ZMin), e.ValidationInfo.ZMinValidation);
            zMax = e.ValidationInfo.ZMaxValidation.ValidatedValue;
            zMin = e.ValidationInfo.ZMinValidation.ValidatedValue;

            NotifyOfPropertyChange(() => ZMax);
            NotifyOfPropertyChange(() => ZMin);
            ZMaxUnit = e.ValidationInfo.ZMaxValidation.Unit;
            ZMinUnit = e.ValidationInfo.ZMinValidation.Unit;
        }

        private void AppService_CornerAdded(object _, CellSpaceCornerEventArgs e)
        {
            if (controllerId == null || !controllerId.Equals(e.ControllerId))
            {
                return;
            }

            UpdateVisibleCorners();
            // The corner count has changed, so the add lock must be evaluated again.
            AddCornerLock.RaiseRequerySuggested();
        }

        private void AppService_CornerDeleted(object _, CellSpaceCornerEventArgs e)
        {
            if (controllerId == null || !controllerId.Equals(e.ControllerId))
            {
                return;
            }

            UpdateVisibleCorners();
            AddCornerLock.RaiseRequerySuggested();
        }

        /// <summary>
        /// Example: with a maximum of 8 and 8 corner DTOs, it returns false and adding is locked.
        /// With 7 corners it returns true.
        /// </summary>
        private bool AreInactiveCornersAvailable()
        {
            if (controllerId == null || !appService.EvaluateOption(controllerId))
            {
                return false;
            }

            return appService.MaxCornerCount(controllerId) > appService.GetCornerDtos(controllerId).Count();
        }

        /// <summary>
        /// Nulling controllerId makes every event handler ignore events until the next
        /// SetActiveObjects. It also forces that call to reload, even for the same controller.
        /// Disposing the corners removes their event subscriptions.
        /// </summary>
        private void CleanUp()
        {
            controllerId = null;
            VisibleCorners.ForEach(vc => vc.Dispose());
            VisibleCorners.Clear();
        }

        private void ControllerTracker_ControllerRemoved(object _, ControllerChangedEventArgs e)
        {
            if (controllerId == null || !controllerId.Equals(e.ControllerId))
            {
                return;
            }

            CleanUp();
        }

        /// <summary>
        /// Corner ids start at zero, while CornerViewModel.Number is the id plus one, hence index +
        /// 1. Example: CornerId 2 matches Number 3. If nothing matches, the old corner is
        /// deselected and selectedCorner becomes null. Selecting a corner publishes a selection
        /// message from that corner.
        /// </summary>
        private void SetSelectedCorner(uint index)
        {
            CornerViewModel newSelectedCorner = VisibleCorners.FirstOrDefault(
                visibleCorner => visibleCorner.Number == index + 1
            );
            if (Equals(newSelectedCorner, selectedCorner))
            {
                return;
            }

            if (selectedCorner != null)
            {
                selectedCorner.IsSelected = false;
            }

            selectedCorner = newSelectedCorner;
            if (selectedCorner != null)
            {
                selectedCorner.IsSelected = true;
            }
        }

        /// <summary>
        /// Heights are assigned through the ZMax and ZMin setters, so a loaded value that differs
        /// from the current field is also sent to the app service for this controller.
        /// </summary>
        private void SetupSafetyData()
        {
            ICellSpaceDto dto = appService.GetCellSpaceDto(controllerId);
            ZMax = dto.ZMax.Value;
            ZMin = dto.ZMin.Value;
            ZMaxUnit = dto.ZMax.Unit;
            ZMinUnit = dto.ZMin.Unit;
            UpdateVisibleCorners();
            AddCornerLock.RaiseRequerySuggested();
        }

        /// <summary>
        /// Rebuilds the whole list rather than patching it. The old corners are disposed first so
        /// they stop listening to CornerPositionChanged. Then one view model is created per DTO, in
        /// the order the service returns them.
        /// </summary>
        private void UpdateVisibleCorners()
        {
            VisibleCorners.ForEach(vc => vc.Dispose());
            VisibleCorners.Clear();

            IEnumerable<ICellSpaceCornerDto> cornerDtos = appService.GetCornerDtos(controllerId);
            IEnumerable<CornerViewModel> cornerViewModels = cornerDtos.Select(dto => new CornerViewModel(
                    dto,
                    eventAggregator,
                    controllerId,
                    appService
                )
            );
            cornerViewModels.ForEach(a => VisibleCorners.Add(a));
        }
    }
}
