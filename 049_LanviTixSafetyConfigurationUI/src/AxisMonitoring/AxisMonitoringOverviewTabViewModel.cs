/*
 * Keeps a grouped, sorted view of per-axis view models for the master axes one controller uses,
 * optionally narrowed by an axis filter. FilterAxes and the kinematic-change handler both go
 * through ClearAxisList and then CreateAxisList, so each rebuild disposes the previous items
 * before new ones are made. The constructor builds the first unfiltered list and subscribes to the
 * kinematic tracker. Dispose unsubscribes and disposes the current items.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using Caliburn.Micro;
using LanviTix.SafetyConfiguration.Contracts.AxisMonitoring;
using LanviTix.SafetyConfiguration.Contracts.Interfaces;
using LanviTix.Utils.LockConditions;
using Enumerable = System.Linq.Enumerable;
using ListCollectionView = System.Windows.Data.ListCollectionView;

namespace LanviTix.SafetyConfiguration.UI.AxisMonitoring
{
    public sealed class AxisMonitoringOverviewTabViewModel : InputErrorAware, IDisposable
    {
        private readonly IAxisMonitoringAppServiceOptionProxy appService;
        private readonly string controllerId;
        private readonly IKinematicTracker kinematicTracker;
        /// <summary>
        /// Filter last passed to FilterAxes; null means all used master axes. Kinematic-change
        /// rebuilds reuse it.
        /// </summary>
        private IAxisMonitoringAxisFilter activeAxisFilter;
        private ListCollectionView axes;

        #region Constructors

        public AxisMonitoringOverviewTabViewModel(IAxisMonitoringAppServiceOptionProxy appService, string controllerId)
        {
            this.appService = appService;
            this.controllerId = controllerId;
            // Axes is still null here, so the clear step returns at once and only an unfiltered
            // list is built.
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
            foreach (var axis in Axes)
            {
                (axis as IDisposable)?.Dispose();
            }
            // Subscribers see Axes become null between the clear and the rebuild that follows.
            Axes = null;
        }

        private void CreateAxisList()
        {
            // Each axis DTO becomes a new OverviewAxisViewModel keyed by its AxisId. ToList fixes
            // the set, so ClearAxisList later disposes exactly these instances.
            var items = Enumerable.Select(activeAxisFilter == null
                ? appService.GetUsedMasterAxisDtos(controllerId)
                : appService.GetUsedMasterAxisDtos(controllerId, activeAxisFilter),
                axis => new OverviewAxisViewModel(axis.AxisId, appService, controllerId)).ToList();

            var list = new ListCollectionView(items);

            // The view shows one group per RobotName, with items in ascending AxisName order.
            list.GroupDescriptions.Add(new PropertyGroupDescription(nameof(OverviewAxisViewModel.RobotName)));

            list.SortDescriptions.Add(new SortDescription(nameof(OverviewAxisViewModel.AxisName), ListSortDirection.Ascending));

            Axes = list;
        }

        private void KinematicTracker_KinematicChanged(object sender, KinematicChangedEventArgs e)
        {
            // Changes for other controllers are ignored.
            if (!controllerId.Equals(e.ControllerId))
            {
                return;
            }
            // If no kinematic remains available, the list is not rebuilt, so Axes stays null
            // rather than empty.
            ClearAxisList();
            if (e.IsAnyKinematicAvailable)
            {
                CreateAxisList();
            }
        }

        #endregion Private Methods
    }
}
