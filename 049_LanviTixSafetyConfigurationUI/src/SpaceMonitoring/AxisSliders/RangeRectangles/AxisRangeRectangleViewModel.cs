/*
 * Shows how one axis's configured range in one safety space relates to the axis's live joint
 * position, and sizes the rectangle that draws that range. The view model loads bounds, hard
 * limits, position and space flags once in its constructor. It then keeps them current through
 * app-service and kinematic-tracker events, each filtered to its own controller, space and axis.
 * It recomputes IsViolated whenever the position, the bounds or the protected flag change. The
 * event subscriptions made in the constructor are released only by Dispose, so an owner must
 * dispose it; the multi-value converter turns the absolute limits, bounds and available pixel
 * width into the rectangle's width.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Caliburn.Micro;
using LanviTix.SafetyConfiguration.Contracts.AxisMonitoring;
using LanviTix.SafetyConfiguration.Contracts.Interfaces;
using LanviTix.SafetyConfiguration.Contracts.SpaceMonitoring;

namespace LanviTix.SafetyConfiguration.UI.SpaceMonitoring.AxisSliders.RangeRectangles
{
    public sealed class AxisRangeRectangleViewModel : PropertyChangedBase, IDisposable, IAxisRangeRectangleViewModel
    {
        readonly uint             axisId;
        readonly string           controllerId;
        /// <summary>
        /// Joint events identify axes by interpolator number rather than axis id, so the
        /// constructor looks this number up once from the axis DTO and OnJointChanged filters on
        /// it.
        /// </summary>
        readonly int              interpolatorNumber;
        readonly IKinematicTracker kinematicTracker;
        readonly IRangeMonitoringAppServiceOptionProxy      rangeMonAppService;
        readonly IRangeViolationUiService   rangeViolationService;
        readonly ISpaceMonitoringAppService spaceMonAppService;
        readonly uint spaceNumber;

        /// <summary>
        /// Last known joint position, updated only by OnJointChanged and read by CheckForViolation;
        /// it raises no change notification of its own.
        /// </summary>
        double currentPosition;
        bool   isProtectedSpace;
        bool   isViolated;
        double lowerBound;
        bool   stopAtBoundaries;
        double upperBound;
        /// <summary>
        /// Order matters here: the bounds and currentPosition are loaded before IsProtectedSpace is
        /// assigned, because that setter runs CheckForViolation and so computes the initial
        /// IsViolated from them, and rangeViolationService must already be resolved by then.
        /// </summary>
        public AxisRangeRectangleViewModel(uint axisId, uint spaceNumber, string controllerId, IRangeMonitoringAppServiceOptionProxy rangeMonAppService, ISpaceMonitoringAppService spaceMonAppService)
        {
            this.axisId = axisId;
            this.spaceNumber = spaceNumber;
            this.controllerId = controllerId;
            this.spaceMonAppService = spaceMonAppService;
            this.rangeMonAppService = rangeMonAppService;
            var axisDto = IoC.Get<IAxisMonitoringAppServiceOptionProxy>().GetAxisDto(axisId, controllerId);
            interpolatorNumber = axisDto.InterpolatorNumber;
            rangeViolationService = IoC.Get<IRangeViolationUiService>();
            kinematicTracker = IoC.Get<IKinematicTracker>();
            var axisRangeDto = rangeMonAppService.GetAxisRangeDto(axisId, spaceNumber, controllerId);
            var safetySpaceDto = spaceMonAppService.GetSpaceDto(spaceNumber, controllerId);
            var safetySpaceStoppingDto = spaceMonAppService.GetSpaceStoppingDto(spaceNumber, controllerId);
            StopAtBoundaries = safetySpaceStoppingDto.StopAtBoundaries;
            LowerBound = axisRangeDto.LowerBound.Value;
            UpperBound = axisRangeDto.UpperBound.Value;
            var axisJoint = IoC.Get<IKinematicTracker>().GetAxisJointDto(interpolatorNumber, controllerId);
            // The hard joint limits are fixed for the life of this object; no handler updates
            // them.
            AbsoluteMinPosition = axisJoint.HardLowerLimit;
            AbsoluteMaxPosition = axisJoint.HardUpperLimit;
            currentPosition = axisJoint.CurrentPosition;
            IsProtectedSpace = safetySpaceDto.IsProtectedSpace;

            // Both the robot and the external kinematic joint events feed one handler, which
            // filters by controller and interpolator number.
            kinematicTracker.RobotKinematicJointChanged += OnJointChanged;
            kinematicTracker.ExternalKinematicJointChanged += OnJointChanged;
            spaceMonAppService.IsProtectedSpaceChanged += AppService_IsProtectedSpaceChanged;
            spaceMonAppService.StopAtBoundariesChanged += AppService_StopAtBoundariesChanged;
            rangeMonAppService.AxisRangeLowerLimitChanged += AppService_LowerLimitChanged;
            rangeMonAppService.AxisRangeUpperLimitChanged += AppService_UpperLimitChanged;
        }

        public double AbsoluteMaxPosition { get; }
        public double AbsoluteMinPosition { get; }

        public bool IsProtectedSpace
        {
            get
            {
                return isProtectedSpace;
            }
            // Unlike the other setters this one has no equality check, so every assignment
            // recomputes IsViolated and raises a notification even when the flag is unchanged.
            private set
            {
                isProtectedSpace = value;
                IsViolated = CheckForViolation();
                NotifyOfPropertyChange(() => IsProtectedSpace);
            }
        }
        public bool IsViolated
        {
            get
            {
                return isViolated;
            }
            private set
            {
                if (value == isViolated)
                    return;
                isViolated = value;
                NotifyOfPropertyChange(() => IsViolated);
            }
        }
        public double LowerBound
        {
            get
            {
                return lowerBound;
            }
            private set
            {
                // Equals on two boxed doubles compares exactly, so any change at all raises a
                // notification; the violation is not recomputed here but by the caller.
                if (Equals(value, lowerBound))
                    return;
                lowerBound = value;
                NotifyOfPropertyChange(() => LowerBound);
            }
        }
        public bool StopAtBoundaries
        {
            get
            {
                return stopAtBoundaries;
            }
            private set
            {
                if (value == stopAtBoundaries)
                    return;
                stopAtBoundaries = value;
                NotifyOfPropertyChange(() => StopAtBoundaries);
            }
        }
        public double UpperBound
        {
            get
            {
                return upperBound;
            }
            private set
            {
                if (Equals(value, upperBound))
                    return;
                upperBound = value;
                NotifyOfPropertyChange(() => UpperBound);
            }
        }

        /// <summary>
        /// Removes the six handlers added in the constructor; until this runs, the services hold
        /// references to this instance and its handlers keep reacting to events.
        /// </summary>
        public void Dispose()
        {
            kinematicTracker.RobotKinematicJointChanged -= OnJointChanged;
            kinematicTracker.ExternalKinematicJointChanged -= OnJointChanged;
            spaceMonAppService.IsProtectedSpaceChanged -= AppService_IsProtectedSpaceChanged;
            spaceMonAppService.StopAtBoundariesChanged -= AppService_StopAtBoundariesChanged;
            rangeMonAppService.AxisRangeLowerLimitChanged -= AppService_LowerLimitChanged;
            rangeMonAppService.AxisRangeUpperLimitChanged -= AppService_UpperLimitChanged;
        }

        void AppService_IsProtectedSpaceChanged(object sender, SpaceEventArgs e)
        {
            // Events for another controller or space are ignored, and the new state is taken from
            // the sender, which must be the matching DTO type.
            if (!e.ControllerId.Equals(controllerId) || e.SpaceNumber != spaceNumber)
                return;

            if (!(sender is ISafetySpaceDto safetySpace))
                return;
            IsProtectedSpace = safetySpace.IsProtectedSpace;
        }
        void AppService_LowerLimitChanged(object sender, SpaceRangeEventArgs e)
        {
            if (!e.ControllerId.Equals(controllerId) || e.SpaceNumber != spaceNumber)
                return;

            // An event whose range DTO belongs to another axis is ignored.
            if (!(sender is IAxisRangeDto range) || range.AxisId != axisId)
                return;
            LowerBound = range.LowerBound.Value;
            // LowerBound's setter does not recompute the violation, so it is done here after the
            // bound is stored.
            IsViolated = CheckForViolation();
        }
        void AppService_StopAtBoundariesChanged(object sender, SpaceEventArgs e)
        {
            if (!e.ControllerId.Equals(controllerId) || e.SpaceNumber != spaceNumber)
                return;
            if (!(sender is ISafetySpaceStoppingDto safetySpaceStopping))
                return;
            StopAtBoundaries = safetySpaceStopping.StopAtBoundaries;
        }
        void AppService_UpperLimitChanged(object sender, SpaceRangeEventArgs e)
        {
            if (!e.ControllerId.Equals(controllerId) || e.SpaceNumber != spaceNumber)
                return;

            if (!(sender is IAxisRangeDto range) || range.AxisId != axisId)
                return;
            UpperBound = range.UpperBound.Value;
            IsViolated = CheckForViolation();
        }
        /// <summary>
        /// Picks the service's protected-space or working-space rule from the current flag and
        /// passes the stored bounds and position; how each rule decides is left to the service.
        /// </summary>
        bool CheckForViolation()
        {
            return IsProtectedSpace
                ? rangeViolationService.IsRangeViolatedInProtectedSpace(LowerBound, UpperBound, currentPosition)
                : rangeViolationService.IsRangeViolatedInWorkingSpace(LowerBound, UpperBound, currentPosition);
        }
        void OnJointChanged(object sender, KinematicJointChangedEventArgs e)
        {
            // Guards against null arguments and drops events for other controllers or
            // interpolators; the sender must be the concrete AxisJointDto type.
            if (e == null || !controllerId.Equals(e.ControllerId) || interpolatorNumber != e.AxisInterpolatorNumber)
                return;

            if (!(sender is AxisJointDto axisJoint) || rangeViolationService == null)
                return;
            currentPosition = axisJoint.CurrentPosition;
            IsViolated = CheckForViolation();
        }
    }
    /// <summary>
    /// Expects values in the order absolute min, absolute max, lower bound, upper bound, available
    /// width, all doubles. A different count, a non-double, a width below 1, or an upper bound not
    /// above the lower bound yields 0.0.
    /// </summary>
    public class BoundariesToWidthConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Length != 5 || !(values[4] is double dWidth) || dWidth < 1.0)
                return 0.0;

            if (!(values[0] is double dAbsMinPosition) || !(values[1] is double dAbsMaxPosition))
                return 0.0;

            if (!(values[2] is double dLowerBound) || !(values[3] is double dUpperBound) || dUpperBound <= dLowerBound)
                return 0.0;

            // Clips the right edge at the absolute maximum: with upper 100 and absolute max 80 the
            // rectangle ends at 80, and with an absolute max of 100 or more it ends at the upper
            // bound.
            var dAbsolute = dAbsMaxPosition >= dUpperBound ? dUpperBound : dAbsMaxPosition;

            // The left offset comes from the companion converter, given the same inputs except the
            // absolute maximum, so the width is measured from where that converter places the left
            // edge.
            var leftOffset = (double)new LowerBoundaryToLeftOffsetConverter().Convert(new object[] { dAbsMinPosition, dLowerBound, dUpperBound, dWidth }, targetType, parameter, culture);
            var dActualWidth = dUpperBound - dLowerBound;
            // Scales by width per unit of the bound span: lower 0, upper 100, dAbsolute 80 and
            // width 200 give 80 / 100 * 200 = 160, and the left offset is then subtracted, e.g.
            // 160 - 20 = 140 for an offset of 20.
            var dWidthFactor = (dAbsolute - dLowerBound) / dActualWidth * dWidth - leftOffset;
            return dWidthFactor;
        }
        /// <summary>
        /// Conversion is one-way only; a binding that tries to write back gets
        /// NotSupportedException.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
