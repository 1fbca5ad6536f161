/*
 * Keeps a grouped, sorted view of safety-stop view models for one controller's used master axes.
 * It follows the same clear-then-create rebuild cycle as the overview tab on filter and kinematic
 * changes. It differs in CreateAxisList: when the service reports neither SOP nor SSB-or-SOP
 * installed for the controller, Axes becomes an empty view instead of a list of axes. Dispose
 * unsubscribes from the kinematic tracker and disposes the current items.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using Caliburn.Micro;
using LanviTix.SafetyConfiguration.Contracts.AxisMonitoring;
using LanviTix.SafetyConfiguration.Contracts.Interfaces;
using LanviTix.Utils.LockConditions;
using ListCollectionView = System.Windows.Data.ListCollectionView;
using PropertyChangedBase = Caliburn.Micro.PropertyChangedBase;

namespace LanviTix.SafetyConfiguration.UI.AxisMonitoring
{
    public sealed class AxisMonitoringSafetyStopTabViewModel : PropertyChangedBase, IDisposable
    {
        private readonly IAxisMonitoringAppServiceOptionProxy appService;

        private readonly string controllerId;
        private readonly IKinematicTracker kinematicTracker;
        /// <summary>
        /// Null means all used master axes; kept so that kinematic rebuilds apply the same filter.
        /// </summary>
        private IAxisMonitoringAxisFilter activeAxisFilter;

        private ListCollectionView axes;

        #region Constructors

        public AxisMonitoringSafetyStopTabViewModel(IAxisMonitoringAppServiceOptionProxy appService, string controllerId)
        {
            this.appService = appService;
            this.controllerId = controllerId;
            // Axes is still null, so this only builds the first, unfiltered list.
            FilterAxes(null);
            kinematicTracker = IoC.Get<IKinematicTracker>();
            kinematicTracker.KinematicChanged += KinematicTracker_KinematicChanged;
        }

        #endregion Constructors

        #region Public Methods

        public void Dispose()
        {
            kinematicTracker.KinematicChanged -= KinematicTracker_KinematicChanged;
            ClearAxisList();
        }

        #endregion Public Methods

        #region Public Properties

        public ListCollectionView Axes
        {
            get => axes;
            private set
            {
                axes = value;
                NotifyOfPropertyChange(() => Axes);
            }
        }

        public ILockCondition SimulationLock => SimulationLockCondition.Instance;

        #endregion Public Properties

        #region Public Methods

        public void FilterAxes(IAxisMonitoringAxisFilter axisFilter)
        {
            ClearAxisList();
            activeAxisFilter = axisFilter;
            CreateAxisList();
        }

        #endregion Public Methods

        #region Private Methods

        private void ClearAxisList()
        {
            if (Axes == null)
            {
                return;
            }
            // Items that implement IDisposable are disposed before the view is dropped; Axes then
            // stays null until the next create.
            foreach (var axis in Axes)
            {
                (axis as IDisposable)?.Dispose();
            }
            Axes = null;
        }

        private void CreateAxisList()
        {
            // Both checks must fail for the empty view; either installed option leads to the full
            // axis list.
            if (!appService.IsSopInstalled(controllerId) &&
                !appService.IsSsbOrSopInstalled(controllerId))
            {
                // An empty view, not null, with no grouping or sorting added.
                Axes = new ListCollectionView(new List<SafetyStopAxisViewModel>());
                return;
            }
            var items =
                (activeAxisFilter == null
                    ? appService.GetUsedMasterAxisDtos(controllerId)
                    : appService.GetUsedMasterAxisDtos(controllerId, activeAxisFilter))
                .Select(axis => new SafetyStopAxisViewModel(axis.AxisId, appService, controllerId))
                .ToList();

            var list = new ListCollectionView(items);

            // One group per RobotName, with items in ascending AxisName order.
            list.GroupDescriptions.Add(new PropertyGroupDescription(nameof(SafetyStopAxisViewModel.RobotName)));

            list.SortDescriptions.Add(new SortDescription(nameof(SafetyStopAxisViewModel.AxisName), ListSortDirection.Ascending));

            Axes = list;
        }

        private void KinematicTracker_KinematicChanged(object sender, KinematicChangedEventArgs e)
        {
            if (!controllerId.Equals(e.ControllerId))
            {
                return;
            }
            // When no kinematic is available, Axes stays null, unlike the empty view used when the
            // options are missing.
            ClearAxisList();
            if (e.IsAnyKinematicAvailable)
            {
                CreateAxisList();
            }
        }
        #endregion Private Methods
    }
}
