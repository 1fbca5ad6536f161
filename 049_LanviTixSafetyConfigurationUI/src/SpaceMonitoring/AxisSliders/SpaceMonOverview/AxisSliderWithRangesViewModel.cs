/*
 * Wraps an existing axis slider, forwarding its axis properties and property-change notifications,
 * and adds protected and working range rectangles for a selected space filter. SetFilter disposes
 * the previous rectangles and decides whether the axis is shown as monitored. It then rebuilds the
 * ranges either as one rectangle per monitored space or as operating-area segments. Space
 * activation and stop-at-boundaries events from the space monitoring service rebuild the segments
 * when they concern this controller and the selected space. Dispose detaches from every event it
 * subscribed to and also disposes the wrapped slider.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Caliburn.Micro;
using LanviTix.SafetyConfiguration.Contracts.SpaceMonitoring;
using LanviTix.SafetyConfiguration.Contracts.SpaceMonitoring.Filter;
using LanviTix.SafetyConfiguration.UI.AxisSliders;
using LanviTix.SafetyConfiguration.UI.SpaceMonitoring.AxisSliders.RangeRectangles;
using LanviTix.SafetyConfiguration.UI.SpaceMonitoring.AxisSliders.SpaceMonOverview.Filter;
using LanviTix.Utils.LockConditions;
using TelveVo.UX.Shared;

namespace LanviTix.SafetyConfiguration.UI.SpaceMonitoring.AxisSliders.SpaceMonOverview
{
    public sealed class AxisSliderWithRangesViewModel : IAxisSlider
    {
        /// <summary>
        /// Every axis property below reads through to this slider, and Dispose disposes it together
        /// with this view model.
        /// </summary>
        private readonly IAxisSlider axisSlider;

        private readonly IRangeMonitoringAppServiceOptionProxy rangeMonAppService;
        private readonly ISpaceMonitoringAppServiceOptionProxy spaceMonAppService;

        private bool displayAsMonitored;

        private IEnumerable<IAxisRangeRectangleViewModel> protectedRanges;

        /// <summary>
        /// Last filter passed to SetFilter; the event handlers read it to decide whether segments
        /// must be rebuilt.
        /// </summary>
        private SpaceFilterSetting spaceFilter;

        /// <summary>
        /// Last space number passed to SetFilter; 0 means no single space is selected, so events
        /// for any space are handled.
        /// </summary>
        private uint spaceNumber;

        private IEnumerable<IAxisRangeRectangleViewModel> workingRanges;

        public AxisSliderWithRangesViewModel(IAxisSlider axisSlider)
        {
            this.axisSlider = axisSlider;
            // Both lists start empty, so bindings and Dispose see collections before the first
            // SetFilter call.
            ProtectedRanges = new List<IAxisRangeRectangleViewModel>();
            WorkingRanges = new List<IAxisRangeRectangleViewModel>();

            axisSlider.PropertyChanged += AxisSlider_PropertyChanged;

            // The services come from the Caliburn.Micro container, so it must be configured before
            // this constructor runs.
            spaceMonAppService = IoC.Get<ISpaceMonitoringAppServiceOptionProxy>();
            rangeMonAppService = IoC.Get<IRangeMonitoringAppServiceOptionProxy>();

            spaceFilter = SpaceFilterSetting.AllSpaces;
            spaceNumber = 0;

            spaceMonAppService.SpaceActivationChanged += SpaceMonAppService_SpaceActivationChanged;
            spaceMonAppService.StopAtBoundariesChanged += SpaceMonAppService_StopAtBoundariesChanged;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public uint AxisId => axisSlider.AxisId;

        public int AxisInterpolatorNumber => axisSlider.AxisInterpolatorNumber;

        public string AxisName => axisSlider.AxisName;

        public string ControllerId => axisSlider.ControllerId;

        public ILockCondition CouplingGroupLock => axisSlider.CouplingGroupLock;

        public uint CouplingGroupNumber => axisSlider.CouplingGroupNumber;

        public double CurrentPosition => axisSlider.CurrentPosition;

        public void Dispose()
        {
            // Only rectangles that implement IDisposable are disposed; the others are just
            // dropped.
            WorkingRanges?.ForEach(range => (range as IDisposable)?.Dispose());
            ProtectedRanges?.ForEach(range => (range as IDisposable)?.Dispose());
            axisSlider.PropertyChanged -= AxisSlider_PropertyChanged;
            spaceMonAppService.SpaceActivationChanged -= SpaceMonAppService_SpaceActivationChanged;
            spaceMonAppService.StopAtBoundariesChanged -= SpaceMonAppService_StopAtBoundariesChanged;

            axisSlider.Dispose();
        }

        public double HardwareMaxPosition => axisSlider.HardwareMaxPosition;

        public double HardwareMinPosition => axisSlider.HardwareMinPosition;

        public bool IsCouplingAxis => axisSlider.IsCouplingAxis;

        public bool IsLinearAxis => axisSlider.IsLinearAxis;

        public bool IsSimulatedAxis => axisSlider.IsSimulatedAxis;

        public string RobotName => axisSlider.RobotName;

        public string PositionUnit => axisSlider.PositionUnit;

        public double SoftwareMaxPosition => axisSlider.SoftwareMaxPosition;

        public double SoftwareMinPosition => axisSlider.SoftwareMinPosition;

        public bool DisplayAsMonitored
        {
            get => displayAsMonitored;
            set
            {
                // The event fires only on a real change; setting the same value again raises
                // nothing.
                if (displayAsMonitored == value)
                {
                    return;
                }

                displayAsMonitored = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(DisplayAsMonitored)));
            }
        }

        public IEnumerable<IAxisRangeRectangleViewModel> ProtectedRanges
        {
            get => protectedRanges;
            set
            {
                // Unlike DisplayAsMonitored, this setter raises PropertyChanged on every
                // assignment, even with the same reference.
                protectedRanges = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ProtectedRanges)));
            }
        }

        public IEnumerable<IAxisRangeRectangleViewModel> WorkingRanges
        {
            get => workingRanges;
            set
            {
                workingRanges = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(WorkingRanges)));
            }
        }

        public void SetFilter(SpaceFilterSetting selectedSpaceFilter, uint selectedSpaceNumber)
        {
            // The old rectangles are disposed first but stay assigned until one of the branches
            // below replaces them.
            WorkingRanges?.ForEach(range => (range as IDisposable)?.Dispose());
            ProtectedRanges?.ForEach(range => (range as IDisposable)?.Dispose());

            spaceFilter = selectedSpaceFilter;
            spaceNumber = selectedSpaceNumber;

            // Simulated axes are never shown as monitored. Space number 0 counts as monitored
            // without asking the service. Example: space 3 selected and the service reports the
            // axis unmonitored in space 3, so the result is false and both lists become empty.
            DisplayAsMonitored = !IsSimulatedAxis && (selectedSpaceNumber == 0 ||
                                                      rangeMonAppService.GetIsAxisMonitored(AxisId,
                                                          selectedSpaceNumber, ControllerId));

            if (!DisplayAsMonitored)
            {
                ProtectedRanges = new List<IAxisRangeRectangleViewModel>();
                WorkingRanges = new List<IAxisRangeRectangleViewModel>();

                return;
            }

            // The operating-area mode asks for all spaces, because the segments are built from
            // every space. Every other setting is passed through unchanged.
            var filteredSpaces = spaceFilter == SpaceFilterSetting.OperatingArea
                ? SpaceFiltering.FilterSpaces(SpaceFilterSetting.AllSpaces, selectedSpaceNumber, ControllerId)
                : SpaceFiltering.FilterSpaces(spaceFilter, selectedSpaceNumber, ControllerId);

            if (spaceFilter == SpaceFilterSetting.OperatingArea)
            {
                SetOperatingAreaRanges(filteredSpaces);
            }
            else
            {
                SetNonOperatingAreaRanges(filteredSpaces);
            }
        }

        private void AxisSlider_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Re-raises the wrapped slider's notifications with the same arguments, but with this
            // view model as sender.
            PropertyChanged?.Invoke(this, e);
        }

        private void SetNonOperatingAreaRanges(IEnumerable<ISafetySpaceDto> filteredSpaces)
        {
            // Only spaces where this axis is monitored get a rectangle. ToList creates each
            // rectangle once, so both lazy Where queries below split the same instances.
            var rangeRects = filteredSpaces
                .Where(space => rangeMonAppService.GetIsAxisMonitored(AxisId, space.SpaceNumber, ControllerId))
                .Select(space =>
                    new AxisRangeRectangleViewModel(AxisId, space.SpaceNumber, ControllerId, rangeMonAppService,
                        spaceMonAppService))
                .ToList();

            // A rectangle lands in exactly one list, depending on IsProtectedSpace.
            ProtectedRanges = rangeRects.Where(range => range != null && range.IsProtectedSpace);
            WorkingRanges = rangeRects.Where(range => range != null && !range.IsProtectedSpace);
        }

        private void SetOperatingAreaRanges(IEnumerable<ISafetySpaceDto> filteredSpaces)
        {
            // The segments are laid out between the hardware limits, and the protected list stays
            // empty in this mode.
            WorkingRanges = OperationAreaSegmentViewModelFactory.Create(filteredSpaces, AxisId, ControllerId,
                HardwareMinPosition, HardwareMaxPosition);
            ProtectedRanges = new List<IAxisRangeRectangleViewModel>();
        }

        private void SpaceMonAppService_SpaceActivationChanged(object sender, SpaceEventArgs e)
        {
            // Events from other controllers are ignored. When a single space is selected, events
            // for other spaces are ignored too.
            if (!e.ControllerId.Equals(ControllerId))
            {
                return;
            }

            if (spaceNumber != 0 && spaceNumber != e.SpaceNumber)
            {
                return;
            }

            UpdateOperatingAreaSegments();
        }

        private void SpaceMonAppService_StopAtBoundariesChanged(object sender, SpaceEventArgs e)
        {
            // Same filtering as for activation changes, since a stop-at-boundaries change can also
            // alter the operating-area segments.
            if (!e.ControllerId.Equals(ControllerId))
            {
                return;
            }

            if (spaceNumber != 0 && spaceNumber != e.SpaceNumber)
            {
                return;
            }

            UpdateOperatingAreaSegments();
        }

        private void UpdateOperatingAreaSegments()
        {
            // Outside the operating-area mode these events change nothing; the per-space
            // rectangles are left as they are.
            if (spaceFilter != SpaceFilterSetting.OperatingArea)
            {
                return;
            }

            // Repeats the space query of SetFilter's operating-area branch, using the stored space
            // number.
            var filteredSpaces = SpaceFiltering.FilterSpaces(SpaceFilterSetting.AllSpaces, spaceNumber, ControllerId);

            WorkingRanges = OperationAreaSegmentViewModelFactory.Create(filteredSpaces, AxisId, ControllerId,
                HardwareMinPosition, HardwareMaxPosition);
        }
    }
}
