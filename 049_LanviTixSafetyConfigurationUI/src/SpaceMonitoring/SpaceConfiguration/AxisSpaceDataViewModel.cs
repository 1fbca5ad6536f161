/*
 * Keeps one space's axis range sliders in step with one controller's kinematics. The constructor
 * builds the sliders and subscribes to the kinematic tracker. Each change for the same controller
 * disposes the old sliders and, if any kinematic is available, builds a new set. Dispose
 * unsubscribes and releases the sliders.
 */
namespace LanviTix.SafetyConfiguration.UI.SpaceMonitoring.SpaceConfiguration
{
    using System;
    using System.ComponentModel;
    using Caliburn.Micro;
    using global::LanviTix.SafetyConfiguration.Contracts.Interfaces;
    using global::LanviTix.SafetyConfiguration.UI.SpaceMonitoring.AxisSliders;

    public sealed class AxisSpaceDataViewModel : InputErrorAware, IDisposable
    {
        private readonly string controllerId;

        private readonly IKinematicTracker kinematicTracker;

        private readonly uint spaceNumber;

        private ICollectionView axisSliders;

        public AxisSpaceDataViewModel(uint spaceNumber, string controllerId)
        {
            this.controllerId = controllerId;
            this.spaceNumber = spaceNumber;

            AxisSliders = AxisSliderCollectionFactory.CreateRangeConfigurationSliderCollection(spaceNumber, controllerId);

            // The event subscription keeps this instance reachable from the tracker until Dispose
            // removes it.
            kinematicTracker = IoC.Get<IKinematicTracker>();
            kinematicTracker.KinematicChanged += OnKinematicChanged;
        }

        public void Dispose()
        {
            kinematicTracker.KinematicChanged -= OnKinematicChanged;
            ClearAxisList();
        }

        /// <summary>
        /// Gets the axis sliders data of the space configuration.
        /// </summary>
        public ICollectionView AxisSliders
        {
            get => axisSliders;
            private set
            {
                // Assigning the same collection again raises no change notification.
                if (Equals(axisSliders, value))
                {
                    return;
                }

                axisSliders = value;
                NotifyOfPropertyChange(() => AxisSliders);
            }
        }

        /// <summary>
        /// Clears the axis list.
        /// </summary>
        private void ClearAxisList()
        {
            if (AxisSliders == null)
            {
                return;
            }

            // Items that implement IDisposable are disposed before the collection is dropped.
            foreach (var item in AxisSliders)
            {
                (item as IDisposable)?.Dispose();
            }

            AxisSliders = null;
        }

        private void OnKinematicChanged(object sender, KinematicChangedEventArgs e)
        {
            // Events for other controllers are ignored.
            if (!e.ControllerId.Equals(controllerId))
            {
                return;
            }

            // Old sliders are always released first.
            ClearAxisList();
            // With no kinematic left, AxisSliders stays null.
            if (!e.IsAnyKinematicAvailable)
            {
                return;
            }

            AxisSliders = AxisSliderCollectionFactory.CreateRangeConfigurationSliderCollection(spaceNumber, controllerId);
        }
    }
}
