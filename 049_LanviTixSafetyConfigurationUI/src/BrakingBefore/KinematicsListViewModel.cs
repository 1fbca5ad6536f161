/*
 * Holds the grouped and sorted list of axis view models for one controller's used master axes, and
 * rebuilds it when that controller's kinematics change. The list is a ListCollectionView grouped
 * by robot name and sorted by axis name. Clearing it disposes each axis view model that is
 * disposable. Dispose must be called to detach from the kinematic tracker.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using Caliburn.Micro;
using LanviTix.SafetyConfiguration.Contracts.BrakingBefore;
using LanviTix.SafetyConfiguration.Contracts.Interfaces;

namespace LanviTix.SafetyConfiguration.UI.BrakingBefore
{
    public sealed class KinematicsListViewModel : PropertyChangedBase, IDisposable
    {
        private readonly IBrakingBeforeRestrictedAreasAppServiceOptionProxy appService;
        private readonly string controllerId;
        private readonly IKinematicTracker kinematicTracker;

        private ListCollectionView axes;

        public KinematicsListViewModel(string controllerId, IBrakingBeforeRestrictedAreasAppServiceOptionProxy appService)
        {
            this.controllerId = controllerId;
            this.appService = appService;

            // The list is built from the app service before the tracker is resolved;
            // CreateAxisList does not use the tracker.
            CreateAxisList();

            kinematicTracker = IoC.Get<IKinematicTracker>();
            kinematicTracker.KinematicChanged += KinematicTracker_KinematicChanged;
        }

        public ListCollectionView Axes
        {
            get => axes;
            private set
            {
                axes = value;
                NotifyOfPropertyChange(() => Axes);
            }
        }

        public void Dispose()
        {
            kinematicTracker.KinematicChanged -= KinematicTracker_KinematicChanged;
            ClearAxisList();
        }

        private void ClearAxisList()
        {
            if (Axes == null)
            {
                return;
            }

            foreach (var axisViewModel in Axes)
            {
                (axisViewModel as IDisposable)?.Dispose();
            }

            Axes = null;
        }

        private void CreateAxisList()
        {
            var axisList = new ListCollectionView(appService.GetUsedMasterAxisDtos(controllerId).Select(axis =>
                new AxisViewModel(axis.AxisId, controllerId, appService)).ToList());

            // Grouping names the property by a string while sorting uses nameof, so renaming
            // RobotName on AxisViewModel requires changing this literal too.
            axisList.GroupDescriptions?.Add(new PropertyGroupDescription
            {
                PropertyName = "RobotName"
            });

            axisList.SortDescriptions.Add(new SortDescription(nameof(AxisViewModel.AxisName), ListSortDirection.Ascending));

            Axes = axisList;
        }

        private void KinematicTracker_KinematicChanged(object sender, KinematicChangedEventArgs e)
        {
            if (!controllerId.Equals(e.ControllerId))
            {
                return;
            }

            // The old list is always cleared, but a new one is built only when any kinematic
            // remains; otherwise Axes stays null.
            ClearAxisList();

            if (!e.IsAnyKinematicAvailable)
            {
                return;
            }

            CreateAxisList();
        }
    }
}
