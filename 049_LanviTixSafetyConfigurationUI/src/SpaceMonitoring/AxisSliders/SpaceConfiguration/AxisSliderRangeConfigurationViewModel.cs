/*
 * Wraps an existing axis slider to add range monitoring of that axis in one safety space. It
 * forwards the slider's identity, position and limit properties unchanged and re-raises the
 * slider's property notifications as its own. IsMonitored, LowerLimit and UpperLimit write through
 * to the range-monitoring service when its option evaluates true. Service events flow back into
 * the same properties, bringing validated values and errors when validation info is present. While
 * monitored it owns an AxisRangeRectangleViewModel for drawing the range, a lock condition
 * combines unmonitored state, simulation and the coupling-group lock, and Dispose tears all of
 * this down, including the wrapped slider.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using Caliburn.Micro;
using LanviTix.SafetyConfiguration.Contracts.SpaceMonitoring;
using LanviTix.SafetyConfiguration.UI.AxisSliders;
using LanviTix.SafetyConfiguration.UI.SpaceMonitoring.AxisSliders.RangeRectangles;
using LanviTix.SafetyConfiguration.UI.Properties;
using LanviTix.Utils.LockConditions;
using LanviTix.Utils.Utilities;
using TelveVo.Create3D;

namespace LanviTix.SafetyConfiguration.UI.SpaceMonitoring.AxisSliders.SpaceConfiguration
{
    public sealed class AxisSliderRangeConfigurationViewModel : InputErrorAware, IAxisSlider
    {
        /// <summary>
        /// The wrapped slider is owned by this instance: Dispose disposes it too.
        /// </summary>
        readonly IAxisSlider                             axisSlider;
        readonly IRangeMonitoringAppServiceOptionProxy   rangeMonitoringAppService;
        readonly ISpaceMonitoringAppServiceOptionProxy   spaceMonitoringAppService;
        readonly uint                                    spaceNumber;
        bool                                             isMonitored;
        double?                                          lowerLimit;
        string                                           lowerLimitUnit;
        /// <summary>
        /// Non-null only while IsMonitored is true; it is created and disposed by UpdateRange.
        /// </summary>
        IAxisRangeRectangleViewModel                     rangeRectangleViewModel;
        double?                                          upperLimit;
        string                                           upperLimitUnit;
        /// <summary>
        /// axisSlider and the service must be set first because AxisId and ControllerId read
        /// through them. IsMonitored is assigned before the lock condition exists, which is why its
        /// setter uses ?. on it. If the stored flag is false the setter returns early, so the
        /// explicit UpdateAxisLimits and UpdateRange calls afterwards are what set up the limits
        /// and rectangle in that case.
        /// </summary>
        public AxisSliderRangeConfigurationViewModel(IAxisSlider axisSlider, uint spaceNumber)
        {
            this.axisSlider = axisSlider;
            this.spaceNumber = spaceNumber;
            rangeMonitoringAppService = IoC.Get<IRangeMonitoringAppServiceOptionProxy>();
            spaceMonitoringAppService = IoC.Get<ISpaceMonitoringAppServiceOptionProxy>();
            IsMonitored = this.rangeMonitoringAppService.GetIsAxisMonitored(AxisId, spaceNumber, ControllerId);
            // The lock engages while the axis is not monitored; because the conditions are
            // OR-composed, simulation or the coupling-group lock alone also engages it.
            ILockCondition monitorLock = new LockCondition(lc => !IsMonitored, Resources.AxisMonitoringNeededLimitLockCondition);
            IsMonitoredLockCondition = new OrComposedLockCondition(new List<ILockCondition> {monitorLock, SimulationLockCondition.Instance, axisSlider.CouplingGroupLock});
            UpdateAxisLimits();
            UpdateRange();
            this.rangeMonitoringAppService.AxisRangeMonitoringChanged += AppService_RangeMonitoringChanged;
            this.rangeMonitoringAppService.AxisRangeLowerLimitChanged += AppService_RangeLowerLimitChanged;
            this.rangeMonitoringAppService.AxisRangeUpperLimitChanged += AppService_RangeUpperLimitChanged;
            axisSlider.PropertyChanged += AxisSlider_PropertyChanged;
        }
        public uint    AxisId { get { return axisSlider.AxisId; } }
        public int     AxisInterpolatorNumber { get { return axisSlider.AxisInterpolatorNumber; } }
        public string  AxisName { get { return axisSlider.AxisName; } }
        public string  ControllerId { get { return axisSlider.ControllerId; } }
        public ILockCondition CouplingGroupLock { get { return axisSlider.CouplingGroupLock; } }
        public uint CouplingGroupNumber { get { return axisSlider.CouplingGroupNumber; } }
        public double CurrentPosition { get { return axisSlider.CurrentPosition; } }
        /// <summary>
        /// The rectangle is disposed first so its own service subscriptions are released.
        /// RestoreValidValues from the base class runs after the handlers are detached, and the
        /// wrapped slider is disposed last.
        /// </summary>
        public void Dispose()
        {
            (RangeRectangleViewModel as IDisposable)?.Dispose();
            RangeRectangleViewModel = null;
            IsMonitoredLockCondition.Dispose();
            axisSlider.PropertyChanged -= AxisSlider_PropertyChanged;
            rangeMonitoringAppService.AxisRangeMonitoringChanged -= AppService_RangeMonitoringChanged;
            rangeMonitoringAppService.AxisRangeLowerLimitChanged -= AppService_RangeLowerLimitChanged;
            rangeMonitoringAppService.AxisRangeUpperLimitChanged -= AppService_RangeUpperLimitChanged;
            RestoreValidValues();
            axisSlider.Dispose();
        }
        public double HardwareMaxPosition { get { return axisSlider.HardwareMaxPosition; } }
        public double HardwareMinPosition { get { return axisSlider.HardwareMinPosition; } }
        public bool  IsCouplingAxis { get { return axisSlider.IsCouplingAxis; } }
        public bool  IsLinearAxis { get { return axisSlider.IsLinearAxis; } }
        public bool  IsSimulatedAxis { get { return axisSlider.IsSimulatedAxis; } }
        public string PositionUnit { get { return axisSlider.PositionUnit; } }
        public string RobotName { get { return axisSlider.RobotName; } }
        public double SoftwareMaxPosition { get { return axisSlider.SoftwareMaxPosition; } }
        public double SoftwareMinPosition { get { return axisSlider.SoftwareMinPosition; } }
        public bool IsMonitored
        {
            get
            {
                return isMonitored;
            }
            // The requested state is written to the service first. When enabling,
            // VerifyRangeMonitored then checks that a range can be read; if none can, it posts a
            // warning and the field falls back to false. Limits and the rectangle are then
            // refreshed to the final value before the notification. For example, enabling while
            // the option evaluates false leaves the service untouched, finds no range, warns and
            // ends false.
            set
            {
                if (isMonitored == value)
                    return;
                isMonitored = value;
                SetAxisMonitoringState(isMonitored);
                isMonitored = isMonitored && VerifyRangeMonitored();
                UpdateAxisLimits();
                UpdateRange();
                NotifyOfPropertyChange(() => IsMonitored);
                // Makes bound commands re-query the lock so controls follow the new state; the
                // lock is still null during the constructor's first assignment.
                IsMonitoredLockCondition?.RaiseRequerySuggested();
            }
        }
        public ILockCondition IsMonitoredLockCondition { get; set; }
        public double? LowerLimit
        {
            get
            {
                return lowerLimit;
            }
            set
            {
                // The Equals overload taking 0.01 comes from the utilities extensions. Only when
                // it reports a difference is the field replaced, and a non-null value is sent to
                // the service only if the option evaluates true; a null value only clears the
                // local field.
                if (!lowerLimit.Equals(value, 0.01))
                {
                    lowerLimit = value;
                    if (value.HasValue && rangeMonitoringAppService.EvaluateOption(ControllerId))
                    {
                        rangeMonitoringAppService.SetAxisRangeLowerLimit(lowerLimit.Value, AxisId, spaceNumber, ControllerId);
                    }
                }
                // The notification is raised even when the value was not taken, so a binding
                // re-reads the stored value and shows the unchanged limit.
                NotifyOfPropertyChange(() => LowerLimit);
            }
        }
        public string LowerLimitUnit
        {
            get
            {
                return lowerLimitUnit;
            }
            private set
            {
                if (value == lowerLimitUnit)
                    return;
                lowerLimitUnit = value;
                NotifyOfPropertyChange(() => LowerLimitUnit);
            }
        }
        public IAxisRangeRectangleViewModel RangeRectangleViewModel
        {
            get
            {
                return rangeRectangleViewModel;
            }
            private set
            {
                rangeRectangleViewModel = value;
                NotifyOfPropertyChange(() => RangeRectangleViewModel);
            }
        }
        public double? UpperLimit
        {
            get
            {
                return upperLimit;
            }
            set
            {
                // Follows the same rules as LowerLimit: the comparison with 0.01, a service write
                // only for a value when the option is available, and an unconditional
                // notification.
                if (!upperLimit.Equals(value, 0.01))
                {
                    upperLimit = value;
                    if (value.HasValue && rangeMonitoringAppService.EvaluateOption(ControllerId))
                    {
                        rangeMonitoringAppService.SetAxisRangeUpperLimit(upperLimit.Value, AxisId, spaceNumber, ControllerId);
                    }
                }
                NotifyOfPropertyChange(() => UpperLimit);
            }
        }
        public string UpperLimitUnit
        {
            get
            {
                return upperLimitUnit;
            }
            private set
            {
                if (value == upperLimitUnit)
                    return;
                upperLimitUnit = value;
                NotifyOfPropertyChange(() => UpperLimitUnit);
            }
        }
        /// <summary>
        /// Handles the lower-limit event for this controller, space and axis. Without validation
        /// info the DTO's bound and unit are taken as they are. With validation info, the result is
        /// recorded against LowerLimit for error display, and the validated value and unit replace
        /// the input. Assigning LowerLimit goes through its setter, so a value differing from the
        /// field is also written back to the service.
        /// </summary>
        void AppService_RangeLowerLimitChanged(object sender, SpaceRangeEventArgs e)
        {
            if (!e.ControllerId.Equals(ControllerId) || e.SpaceNumber != spaceNumber)
                return;

            if (!(sender is IAxisRangeDto range) || range.AxisId != AxisId)
                return;

            if (e.ValidationInfo == null)
            {
                LowerLimit = range.LowerBound.Value;
                LowerLimitUnit = range.LowerBound.Unit;
            }
            else
            {
                this.CheckValidationResult(nameof(LowerLimit), e.ValidationInfo.LowerBoundValidation);
                LowerLimit = e.ValidationInfo.LowerBoundValidation.ValidatedValue;
                LowerLimitUnit = e.ValidationInfo.LowerBoundValidation.Unit;
            }
        }
        void AppService_RangeMonitoringChanged(object sender, SpaceRangeEventArgs e)
        {
            if (!e.ControllerId.Equals(ControllerId) || e.SpaceNumber != spaceNumber)
                return;

            // This event has no axis filter, so any monitoring change in this space re-reads this
            // axis's flag. The axis counts as monitored only when the option also evaluates true,
            // and the setter ignores an unchanged value.
            IsMonitored = rangeMonitoringAppService.EvaluateOption(ControllerId) && rangeMonitoringAppService.GetIsAxisMonitored(AxisId, spaceNumber, ControllerId);
        }
        void AppService_RangeUpperLimitChanged(object sender, SpaceRangeEventArgs e)
        {
            if (!e.ControllerId.Equals(ControllerId) || e.SpaceNumber != spaceNumber)
                return;

            if (!(sender is IAxisRangeDto range) || range.AxisId != AxisId)
                return;

            if (e.ValidationInfo == null)
            {
                UpperLimit = range.UpperBound.Value;
                UpperLimitUnit = range.UpperBound.Unit;
            }
            else
            {
                this.CheckValidationResult(nameof(UpperLimit), e.ValidationInfo.UpperBoundValidation);
                UpperLimit = e.ValidationInfo.UpperBoundValidation.ValidatedValue;
                UpperLimitUnit = e.ValidationInfo.UpperBoundValidation.Unit;
            }
        }
        /// <summary>
        /// Re-raises each property change of the wrapped slider under the same name, so bindings to
        /// the forwarded properties stay current.
        /// </summary>
        void AxisSlider_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            NotifyOfPropertyChange(e.PropertyName);
        }
        /// <summary>
        /// Null when the option evaluates false; otherwise the result is whatever the service
        /// returns.
        /// </summary>
        IAxisRangeDto GetRange()
        {
            return rangeMonitoringAppService.EvaluateOption(ControllerId)
                ? rangeMonitoringAppService.GetAxisRangeDto(AxisId, spaceNumber, ControllerId)
                : null;
        }
        /// <summary>
        /// Writes to the service only when the option evaluates true and the stored flag differs
        /// from the requested one.
        /// </summary>
        void SetAxisMonitoringState(bool activateMonitoring)
        {
            if (!rangeMonitoringAppService.EvaluateOption(ControllerId))
            {
                return;
            }

            if (rangeMonitoringAppService.GetIsAxisMonitored(AxisId, spaceNumber, ControllerId) != activateMonitoring)
            {
                rangeMonitoringAppService.SetAxisRangeMonitored(activateMonitoring, AxisId, spaceNumber, ControllerId);
            }
        }
        /// <summary>
        /// Loads limits and units from the range DTO only when the axis is monitored and a DTO is
        /// available. Otherwise both limits become null, which their setters do not send to the
        /// service, and the units keep their last values.
        /// </summary>
        void UpdateAxisLimits()
        {
            if (IsMonitored)
            {
                var axisRange = GetRange();
                if (axisRange != null)
                {
                    LowerLimit = axisRange.LowerBound.Value;
                    UpperLimit = axisRange.UpperBound.Value;
                    LowerLimitUnit = axisRange.LowerBound.Unit;
                    UpperLimitUnit = axisRange.UpperBound.Unit;
                    return;
                }
            }

            LowerLimit = null;
            UpperLimit = null;
        }
        /// <summary>
        /// Creates the rectangle only if none exists, so repeated calls while monitored do not add
        /// a second set of event subscriptions. When unmonitored, the existing rectangle is
        /// disposed before the reference is dropped.
        /// </summary>
        void UpdateRange()
        {
            if (IsMonitored)
            {
                if (RangeRectangleViewModel == null)
                {
                    IAxisRangeRectangleViewModel newRVM = new AxisRangeRectangleViewModel(AxisId, spaceNumber, ControllerId, rangeMonitoringAppService, spaceMonitoringAppService);
                    RangeRectangleViewModel = newRVM;
                }
            }
            else
            {
                (RangeRectangleViewModel as IDisposable)?.Dispose();
                RangeRectangleViewModel = null;
            }
        }
        /// <summary>
        /// Returns false, after posting a warning about the maximum number of axes per monitoring
        /// space, whenever GetRange yields null, including when the option evaluates false.
        /// </summary>
        bool VerifyRangeMonitored()
        {
            if (GetRange() == null)
            {
                var messageService = IoC.Get<IMessageService>();
                messageService.AppendMessage(string.Format(Resources.Error_MaximumNumberOfAxesPerMonitoringSpace), MessageLevel.Warning);
                return false;
            }

            return true;
        }
    }
}
