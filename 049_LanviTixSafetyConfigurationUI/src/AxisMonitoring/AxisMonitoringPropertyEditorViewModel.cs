/*
 * Property editor for axis monitoring designators, exported through MEF as an IPropertyEditor.
 * When SetActiveObjects receives a designator, it stores the designator's controller id, rebuilds
 * the lock conditions and both tab view models for that controller, and points the shared overview
 * at it. Any other item tears that state down. Whenever the stop-group selection changes, it is
 * pushed to both tabs as an axis filter. Safety-option changes for the active controller reset the
 * selection and refresh the lock, and removal of that controller triggers the same cleanup as
 * deselection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Data.SqlClient;
using Caliburn.Micro;
using LanviTix.SafetyConfiguration.Contracts.AxisMonitoring;
using LanviTix.SafetyConfiguration.Contracts.Interfaces;
using LanviTix.SafetyConfiguration.Contracts.OptionHandling;
using LanviTix.SafetyConfiguration.UI.Overview;
using LanviTix.SafetyConfiguration.UI.Properties;
using LanviTix.Utils.LockConditions;
using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace LanviTix.SafetyConfiguration.UI.AxisMonitoring
{
    [Export(typeof(IPropertyEditor))]
    public class AxisMonitoringPropertyEditorViewModel : PropertyChangedBase, IPropertyEditor
    {
        private readonly IAxisMonitoringAppServiceOptionProxy axisMonitoringAppService;

        /// <summary>
        /// Id of the controller being edited. It is null when no designator is active, which makes
        /// the event handlers ignore their events.
        /// </summary>
        private string controllerId;

        private AxisMonitoringOverviewTabViewModel overviewTab;

        private AxisMonitoringSafetyStopTabViewModel safetyStopTab;

        private ILockCondition safetyStopTabLockCondition;

        /// <summary>
        /// Index into StopGroups; 0 means no filter, and 1 to 6 select that stop group.
        /// </summary>
        private uint selectedStopGroupIndex;

        private ILockCondition ssbOrSopNeededLockCondition;

        [ImportingConstructor]
        public AxisMonitoringPropertyEditorViewModel(
            [Import] IAxisMonitoringAppServiceOptionProxy axisMonitoringAppService,
            [Import] IOverviewViewModel overviewViewModel,
            [Import] IDeviceControllerTracker controllerTracker)
        {
            this.axisMonitoringAppService = axisMonitoringAppService;
            OverviewViewModel = overviewViewModel;
            // Position matters: index 0 is the all entry, and each later index equals the stop
            // group number passed to AxisFilter.StopGroup.
            StopGroups = new ObservableCollection<string> { Resources.All, "1", "2", "3", "4", "5", "6" };
            // Both tabs are still null here, so this only stores the index.
            SelectedStopGroupIndex = 0;
            axisMonitoringAppService.SafetyOptionsChanged += AxisMonitoringAppService_OnSafetyOptionsChanged;
            controllerTracker.ControllerRemoved += ControllerTracker_ControllerRemoved;
        }

        #region Public Methods

        public void SetActiveObjects(object item, IList<INamed> items)
        {
            if (item is IAxisMonitoringDesignator monitoringDesignator)
            {
                controllerId = monitoringDesignator.ControllerId;
                // Lock conditions and fresh tabs for the new controller are built before the index
                // reset below. That reset then rebuilds the new tabs' lists unfiltered and shows
                // the all entry.
                SetupSafetyData();
                OverviewViewModel.SetControllerContext(controllerId);
                SelectedStopGroupIndex = 0;
            }
            else
            {
                CleanUp();
                OverviewViewModel.ClearControllerContext();
            }
        }

        /// <summary>
        /// Initialize, SortProperties and SetFilter have no effect for this editor.
        /// </summary>
        public void Initialize()

        {
        }

        public bool CanHandle(object obj)
        {
            return obj is IAxisMonitoringDesignator;
        }

        public void SortProperties(SortOrder sortOrder)
        {
        }

        public void SetFilter(string filterText)
        {
        }

        public bool TranslateRotateVisibility { get; set; }

        public bool DefinesName => true;

        public AxisMonitoringOverviewTabViewModel OverviewTab
        {
            get => overviewTab;
            private set
            {
                overviewTab = value;
                NotifyOfPropertyChange(() => OverviewTab);
            }
        }

        public IOverviewViewModel OverviewViewModel { get; }

        public AxisMonitoringSafetyStopTabViewModel SafetyStopTab
        {
            get => safetyStopTab;
            private set
            {
                safetyStopTab = value;
                NotifyOfPropertyChange(() => SafetyStopTab);
            }
        }
        public ILockCondition SafetyStopTabLockCondition
        {
            get => safetyStopTabLockCondition;
            private set
            {
                safetyStopTabLockCondition = value;
                NotifyOfPropertyChange(() => SafetyStopTabLockCondition);
            }
        }
        public uint SelectedStopGroupIndex
        {
            get => selectedStopGroupIndex;
            set
            {
                selectedStopGroupIndex = value;
                // Refiltering runs before the change notification and on every assignment, even
                // when the value is unchanged.
                FilterAxes();
                NotifyOfPropertyChange(() => SelectedStopGroupIndex);
            }
        }
        public ILockCondition SimulationLock => SimulationLockCondition.Instance;

        public ILockCondition SsbOrSopNeededLockCondition
        {
            get => ssbOrSopNeededLockCondition;
            private set
            {
                ssbOrSopNeededLockCondition = value;
                NotifyOfPropertyChange(() => SsbOrSopNeededLockCondition);
            }
        }
        public ObservableCollection<string> StopGroups { get; }

        #endregion Public Methods

        #region Private Methods

        private void AxisMonitoringAppService_OnSafetyOptionsChanged(
            object sender,
            SafetyOptionChangedEventArgs e)
        {
            if (controllerId == null || !controllerId.Equals(e.ControllerId))
            {
                return;
            }
            // Resetting the index already refilters both tabs; the explicit FilterAxes call after
            // it rebuilds them once more with no filter.
            SelectedStopGroupIndex = 0;
            FilterAxes();
            // Lets bound controls recheck the lock after the controller's safety options changed.
            SsbOrSopNeededLockCondition?.RaiseRequerySuggested();
        }

        private void CleanUp()
        {
            // Cleared first so that later option or removal events for the old controller are
            // skipped.
            controllerId = null;
            // Disposing a tab detaches it from the kinematic tracker and disposes its axis items.
            OverviewTab?.Dispose();
            OverviewTab = null;
            SafetyStopTab?.Dispose();
            SafetyStopTab = null;
            SsbOrSopNeededLockCondition?.Dispose();
            SsbOrSopNeededLockCondition = null;
        }

        private void ControllerTracker_ControllerRemoved(object sender, ControllerChangedEventArgs e)
        {
            if (controllerId == null || !controllerId.Equals(e.ControllerId))
            {
                return;
            }
            CleanUp();
        }

        private void FilterAxes()
        {
            IAxisMonitoringAxisFilter axisFilter = null;
            // Example: index 3 gives AxisFilter.StopGroup(3). Index 0 leaves the filter null, so
            // both tabs list all used master axes.
            if (SelectedStopGroupIndex > 0)
            {
                axisFilter = AxisFilter.StopGroup(SelectedStopGroupIndex);
            }
            OverviewTab?.FilterAxes(axisFilter);
            SafetyStopTab?.FilterAxes(axisFilter);
        }

        private void SetupLockConditions()
        {
            // The previous composed lock is disposed before it is replaced.
            SsbOrSopNeededLockCondition?.Dispose();
            var safetyStopTabLock = new LockCondition(
                _ => controllerId == null || !axisMonitoringAppService.IsSsbOrSopInstalled(controllerId),
                Resources.LockOptionSopOrSsbRequired);

            // Combines the SSB/SOP lock with the simulation lock; the uncombined SSB/SOP lock is
            // also exposed on its own as SafetyStopTabLockCondition.
            SsbOrSopNeededLockCondition = new OrComposedLockCondition(
                new List<ILockCondition> { safetyStopTabLock, SimulationLock });

            SafetyStopTabLockCondition = safetyStopTabLock;
        }

        private void SetupOverviewTab()
        {
            OverviewTab?.Dispose();
            // The new tab builds its unfiltered axis list and subscribes to kinematic changes in
            // its constructor.
            OverviewTab = new AxisMonitoringOverviewTabViewModel(axisMonitoringAppService, controllerId);
        }

        private void SetupSafetyData()
        {
            SetupLockConditions();
            SetupOverviewTab();
            SetupSafetyStopTab();
        }

        private void SetupSafetyStopTab()
        {
            SafetyStopTab?.Dispose();
            SafetyStopTab = new AxisMonitoringSafetyStopTabViewModel(axisMonitoringAppService, controllerId);
        }

        #endregion Private Methods
    }
}
