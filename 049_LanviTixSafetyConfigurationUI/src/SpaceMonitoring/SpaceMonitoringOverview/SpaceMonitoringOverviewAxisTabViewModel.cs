/*
 * Drives the axis tab of the space monitoring overview for one controller. It owns a collection of
 * axis slider view models and a list of space labels for a combo box, and it pushes the selected
 * filter and space number to every slider. The label list starts with the All resource entry at
 * index 0. Labels of the form "number - name" follow for each active space whose range type is
 * Axis, and the selected space number is parsed back from them. Service events rebuild the labels
 * when activation changes and dispose the instance when the option check fails, and kinematic
 * changes rebuild the sliders.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using Caliburn.Micro;
using LanviTix.SafetyConfiguration.Contracts.Enums;
using LanviTix.SafetyConfiguration.Contracts.Interfaces;
using LanviTix.SafetyConfiguration.Contracts.OptionHandling;
using LanviTix.SafetyConfiguration.Contracts.SpaceMonitoring;
using LanviTix.SafetyConfiguration.UI.SpaceMonitoring.AxisSliders;
using LanviTix.SafetyConfiguration.UI.SpaceMonitoring.AxisSliders.SpaceMonOverview;
using LanviTix.SafetyConfiguration.UI.SpaceMonitoring.AxisSliders.SpaceMonOverview.Filter;
using LanviTix.Utils.LockConditions;

namespace LanviTix.SafetyConfiguration.UI.SpaceMonitoring.SpaceMonitoringOverview
{
    /// <summary>
    /// Class SpaceMonitoringOverviewAxisTabViewModel.
    /// Implements the <see cref="PropertyChangedBase" />
    /// Implements the <see cref="System.IDisposable" />
    /// </summary>
    /// <seealso cref="PropertyChangedBase" />
    /// <seealso cref="System.IDisposable" />
    public sealed class SpaceMonitoringOverviewAxisTabViewModel : PropertyChangedBase, IDisposable
    {
        #region Fields

        private readonly string controllerId;

        private readonly IKinematicTracker kinematicTracker;

        private readonly ISpaceMonitoringAppServiceOptionProxy spaceMonAppService;

        private ICollectionView axisSliders;
        private SpaceFilterSetting selectedSpaceFilter;
        private uint selectedSpaceIndex;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SpaceMonitoringOverviewAxisTabViewModel" /> class.
        /// </summary>
        /// <param name="controllerId">The controller identifier.</param>
        public SpaceMonitoringOverviewAxisTabViewModel(string controllerId)
        {

            this.controllerId = controllerId;

            // Both services are resolved from the IoC container, so they must be registered before
            // this view model is built.
            this.spaceMonAppService = IoC.Get<ISpaceMonitoringAppServiceOptionProxy>();
            this.kinematicTracker = IoC.Get<IKinematicTracker>();

            this.AxisSliders = AxisSliderCollectionFactory.CreateOverviewSliderCollection(controllerId);

            // Index 0 is always the All entry; GetSelectedSpaceNumber maps it to space number 0,
            // which stands for no single space.
            this.SpaceIndexes = new ObservableCollection<string> { Properties.Resources.All };
            foreach (ISafetySpaceDto spaceDto in this.spaceMonAppService.GetActiveSpaceDtos(this.controllerId))
            {
                if (spaceDto.RangeType != SpaceRangeType.Axis)
                {
                    continue;
                }

                // The label format matters: GetSelectedSpaceNumber parses the text before the
                // first space, so "3 - Zone A" gives 3.
                this.SpaceIndexes.Add($"{spaceDto.SpaceNumber} - {spaceDto.SpaceName}");
            }

            // Setting the filter first applies it to the sliders with the default index 0. The
            // next line applies it again, because neither setter checks for an unchanged value.
            this.SelectedSpaceFilter = SpaceFilterSetting.OperatingArea;
            this.SelectedSpaceIndex = 0;

            // Subscribing only after SpaceIndexes is filled means the handlers always find the
            // initial label list.
            this.spaceMonAppService.SafetyOptionsChanged += this.AppService_SafetyOptionsChanged;
            this.spaceMonAppService.SpaceActivationChanged += this.AppService_SpaceActivationChanged;
            this.kinematicTracker.KinematicChanged += this.OnKinematicChanged;
        }

        #endregion
        #region Public Properties

        /// <summary>
        /// Gets the axis sliders.
        /// </summary>
        /// <value>
        /// The axis sliders.
        /// </value>
        public ICollectionView AxisSliders
        {
            get => this.axisSliders;

            private set
            {
                if (Equals(this.axisSliders, value))
                {
                    return;
                }

                this.axisSliders = value;
                NotifyOfPropertyChange(() => this.AxisSliders);
            }
        }

        /// <summary>
        /// Gets or sets the selected space filter.
        /// </summary>
        /// <value>
        /// The selected space filter.
        /// </value>
        public SpaceFilterSetting SelectedSpaceFilter
        {
            get => this.selectedSpaceFilter;

            set
            {
                // There is no equality check, so every assignment, even of the current value,
                // reapplies the filter to all sliders and notifies.
                this.selectedSpaceFilter = value;
                this.SetFilterForAxisSliders();
                NotifyOfPropertyChange(() => this.SelectedSpaceFilter);
            }
        }

        /// <summary>
        /// Gets or sets the index of the selected space.
        /// </summary>
        /// <value>
        /// The index of the selected space.
        /// </value>
        public uint SelectedSpaceIndex
        {
            get => this.selectedSpaceIndex;

            set
            {
                // The index must stay below SpaceIndexes.Count, because GetSelectedSpaceNumber
                // reads the label at this position.
                this.selectedSpaceIndex = value;
                this.SetFilterForAxisSliders();
                NotifyOfPropertyChange(() => this.SelectedSpaceIndex);
            }
        }

        /// <summary>
        /// Gets the simulation lock.
        /// </summary>
        /// <value>
        /// The simulation lock.
        /// </value>
        public ILockCondition SimulationLock => SimulationLockCondition.Instance;

        /// <summary>
        /// Gets the space indexes.
        /// </summary>
        /// <value>
        /// The space indexes.
        /// </value>
        public ObservableCollection<string> SpaceIndexes { get; }

        #endregion

        #region Implemented Interfaces

        #region IDisposable

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or
        /// resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // Reverses the three subscriptions from the constructor, then disposes the sliders.
            this.spaceMonAppService.SafetyOptionsChanged -= this.AppService_SafetyOptionsChanged;
            this.spaceMonAppService.SpaceActivationChanged -= this.AppService_SpaceActivationChanged;
            this.kinematicTracker.KinematicChanged -= this.OnKinematicChanged;

            this.ClearAxisList();
        }

        #endregion

        #endregion

        #region Methods

        /// <summary>
        /// When the option check for this controller fails, the tab tears itself down through
        /// Dispose. AxisSliders is left null and no events stay attached.
        /// </summary>
        private void AppService_SafetyOptionsChanged(object sender, SafetyOptionChangedEventArgs e)
        {
            if (!e.ControllerId.Equals(this.controllerId))
            {
                return;
            }

            if (this.spaceMonAppService.EvaluateOption(this.controllerId))
            {
                return;
            }

            this.Dispose();
        }

        private void AppService_SpaceActivationChanged(object sender, SpaceEventArgs e)
        {
            if (!e.ControllerId.Equals(this.controllerId))
            {
                return;
            }

            // An activation change of any space on this controller rebuilds the whole label list.
            this.UpdateSpaceIndexComboBox();
        }

        /// <summary>
        /// A null collection returns at once, so repeated calls do nothing. Setting AxisSliders to
        /// null notifies, so the view drops the disposed sliders.
        /// </summary>
        private void ClearAxisList()
        {
            if (this.AxisSliders == null)
            {
                return;
            }

            foreach (var item in this.AxisSliders)
            {
                (item as IDisposable)?.Dispose();
            }

            this.AxisSliders = null;
        }

        /// <summary>
        /// Example: index 2 holding "7 - Zone" gives 7. uint.Parse throws for a label that does not
        /// start with a number.
        /// </summary>
        private uint GetSelectedSpaceNumber()
        {
            if (this.SelectedSpaceIndex == 0)
            {
                return 0;
            }

            return uint.Parse(this.SpaceIndexes[(int)this.SelectedSpaceIndex].Split(' ')[0]);
        }

        /// <summary>
        /// The old sliders are disposed before new ones are built. When no kinematic is available,
        /// AxisSliders stays null and SetFilterForAxisSliders does nothing.
        /// </summary>
        private void OnKinematicChanged(object sender, KinematicChangedEventArgs e)
        {
            if (!e.ControllerId.Equals(this.controllerId))
            {
                return;
            }

            this.ClearAxisList();

            if (!e.IsAnyKinematicAvailable)
            {
                return;
            }

            this.AxisSliders = AxisSliderCollectionFactory.CreateOverviewSliderCollection(this.controllerId);

            // The new sliders receive the current filter and space number.
            this.SetFilterForAxisSliders();
        }

        private void SetFilterForAxisSliders()
        {
            if (this.AxisSliders == null)
            {
                return;
            }

            // Every item must be an AxisSliderWithRangesViewModel, or the cast throws
            // InvalidCastException. The space number is recomputed for each item.
            foreach (object item in this.AxisSliders)
            {
                ((AxisSliderWithRangesViewModel)item).SetFilter(this.SelectedSpaceFilter, this.GetSelectedSpaceNumber());
            }
        }

        private void UpdateSpaceIndexComboBox()
        {
            // The number is read before the index is reset and the labels are removed, because
            // GetSelectedSpaceNumber reads the label at the current index.
            uint selectedSpaceNumber = this.GetSelectedSpaceNumber();
            // Resetting to 0 applies the All filter; the loop below selects the previous space
            // again if it is still an active Axis space.
            this.SelectedSpaceIndex = 0;

            // Every entry except All is removed, so index 0 stays valid throughout.
            var entriesToRemove = this.SpaceIndexes.Where(entry => !entry.Equals(Properties.Resources.All)).ToList();
            foreach (string str in entriesToRemove)
            {
                this.SpaceIndexes.Remove(str);
            }

            foreach (ISafetySpaceDto spaceDto in this.spaceMonAppService.GetActiveSpaceDtos(this.controllerId))
            {
                if (spaceDto.RangeType != SpaceRangeType.Axis)
                {
                    continue;
                }

                this.SpaceIndexes.Add($"{spaceDto.SpaceNumber} - {spaceDto.SpaceName}");

                // Example: space 5 was at index 2 and space 3 was deactivated, so space 5 is added
                // at index 1 and selected there. If space 5 itself was deactivated, the selection
                // stays at 0.
                if (spaceDto.SpaceNumber == selectedSpaceNumber)
                {
                    this.SelectedSpaceIndex = (uint)(this.SpaceIndexes.Count - 1);
                }
            }
        }

        #endregion
    }
}
