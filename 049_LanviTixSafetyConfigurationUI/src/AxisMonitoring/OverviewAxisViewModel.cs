/*
 * Presents one axis's monitoring parameters (brake time, reduced velocity, its T1 value, tolerance
 * and the reduced-velocity monitoring flag) for binding, and sends each edit to the app service.
 * The constructor reads the axis DTO once and then subscribes to the service's change events. Each
 * handler keeps only events for this axis and controller, and takes either the values of a DTO
 * sender or a validated value from the event's validation info. Two lock conditions are asked to
 * requery when safety options or the monitoring flag change. Dispose detaches every handler and
 * disposes the locks, so it must be called when the view model is dropped.
 */
using System;
using System.Linq.Expressions;
using System.Windows;
using Caliburn.Micro;
using LanviTix.SafetyConfiguration.Contracts.AxisMonitoring;
using LanviTix.SafetyConfiguration.UI.Properties;
using LanviTix.Utils.LockConditions;

namespace LanviTix.SafetyConfiguration.UI.AxisMonitoring
{
    public sealed class OverviewAxisViewModel
        : InputErrorAware
        , IDisposable
    {
        /// <summary>
        /// Stored as IAxisMonitoringAppService even though the constructor receives the option
        /// proxy. Dispose casts back to the proxy type to detach SafetyOptionsChanged.
        /// </summary>
        private readonly IAxisMonitoringAppService appService;
        /// <summary>
        /// axisId and controllerId identify this axis in every Set call and in every event filter
        /// below.
        /// </summary>
        private readonly uint                      axisId;
        private readonly string                    controllerId;
        /// <summary>
        /// The editable values go through their setters when they must reach the service. Handlers
        /// that must not send a value back write the fields directly instead.
        /// </summary>
        private uint   brakeTime;
        private string brakeTimeUnit;
        private bool   isReducedVelocityMonitored;
        private double reducedVelocity;
        private double reducedVelocityT1;
        private string reducedVelocityT1Unit;
        private string reducedVelocityUnit;
        private double tolerance;
        private string toleranceUnit;

        public OverviewAxisViewModel(uint axisId, IAxisMonitoringAppServiceOptionProxy appService, string controllerId)
        {
            this.axisId       = axisId;
            this.appService   = appService;
            this.controllerId = controllerId;

            // Read once here; later changes arrive only through the events subscribed below.
            var axisMonitoringAxisDto = appService.GetAxisDto(axisId, controllerId);

            AxisName          = axisMonitoringAxisDto.AxisName;
            // The editable values are loaded into fields rather than properties, so loading
            // neither calls the service's Set methods nor raises notifications.
            brakeTime         = axisMonitoringAxisDto.BrakeTime.Value;
            IsLinearAxis      = axisMonitoringAxisDto.IsLinear;
            IsCouplingAxis    = axisMonitoringAxisDto.IsCoupling;
            CouplingGroupNumber = axisMonitoringAxisDto.CouplingGroupNumber;
            IsSimulatedAxis   = axisMonitoringAxisDto.IsSimulated;
            isReducedVelocityMonitored = axisMonitoringAxisDto.IsReducedVelocityMonitored;
            reducedVelocity   = axisMonitoringAxisDto.ReducedVelocity.Value;
            reducedVelocityT1 = axisMonitoringAxisDto.ReducedVelocityT1.Value;
            tolerance         = axisMonitoringAxisDto.Tolerance.Value;
            RobotName         = appService.GetRobotName(axisId, controllerId);
            // Units go through the private setters, which notify. Nothing can have subscribed yet,
            // so here they only store the value.
            BrakeTimeUnit            = axisMonitoringAxisDto.BrakeTime.Unit;
            ReducedVelocityUnit      = axisMonitoringAxisDto.ReducedVelocity.Unit;
            ReducedVelocityT1Unit    = axisMonitoringAxisDto.ReducedVelocityT1.Unit;
            ToleranceUnit            = axisMonitoringAxisDto.Tolerance.Unit;

            // Each event carries an axis id and a controller id, so every handler first discards
            // events meant for other axes.
            appService.BrakeTimeChanged           += AppService_BrakeTimeChanged;
            appService.ReducedVelocityT1Changed   += AppService_ReducedVelocityT1Changed;
            appService.ReducedVelocityChanged     += AppService_ReducedVelocityChanged;
            appService.ReducedVelocityMonitoringChanged += AppService_ReducedVelocityMonitoringChanged;
            appService.ToleranceChanged           += AppService_ToleranceChanged;
            appService.SafetyOptionsChanged       += AppService_OnSafetyOptionsChanged;

            // The predicate is true when no controller id is set or IsSvmOrSopInstalled returns
            // false. It queries the service on every evaluation, which is why SafetyOptionsChanged
            // raises a requery.
            var svmOrSopNeededLockCondition = new LockCondition(_ => string.IsNullOrEmpty(controllerId) || !appService.IsSvmOrSopInstalled(controllerId), Resources.LockOptionSopOrSvmRequired);
            // Composes the option condition with the shared SimulationLockCondition instance.
            SopOrSvmNeededLockCondition     = new OrComposedLockCondition(new ILockCondition[] { svmOrSopNeededLockCondition, SimulationLockCondition.Instance });

            // Reads IsReducedVelocityMonitored at evaluation time. The setter of that property
            // must therefore raise a requery for the value fields to update their lock state.
            var axisMonitoringNeededLockCondition = new LockCondition(_ => !IsReducedVelocityMonitored, Resources.AxisMonitoringNeededLockCondition);
            // Reuses the same svmOrSop condition instance as SopOrSvmNeededLockCondition and adds
            // the monitoring condition.
            ReducedVelocityValueLockCondition     = new OrComposedLockCondition(new ILockCondition[] { svmOrSopNeededLockCondition, axisMonitoringNeededLockCondition, SimulationLockCondition.Instance });
        }

        /// <summary>
        /// Detaches the six handlers the constructor attached, calls RestoreValidValues, and then
        /// disposes both composed lock conditions. The inner svmOrSop and monitoring conditions are
        /// only reachable through those composites.
        /// </summary>
        public void Dispose()
        {
            appService.BrakeTimeChanged           -= AppService_BrakeTimeChanged;
            appService.ReducedVelocityT1Changed   -= AppService_ReducedVelocityT1Changed;
            appService.ReducedVelocityChanged     -= AppService_ReducedVelocityChanged;
            appService.ReducedVelocityMonitoringChanged -= AppService_ReducedVelocityMonitoringChanged;
            appService.ToleranceChanged           -= AppService_ToleranceChanged;
            ((IAxisMonitoringAppServiceOptionProxy)appService).SafetyOptionsChanged -= AppService_OnSafetyOptionsChanged;

            RestoreValidValues();

            SopOrSvmNeededLockCondition.Dispose();
            ReducedVelocityValueLockCondition.Dispose();
        }

        public string AxisName { get; }

        public uint BrakeTime
        {
            get => brakeTime;
            set
            {
                // Object.Equals on the boxed values; an unchanged value returns early, with no Set
                // call and no notification. Example: with brakeTime 200, assigning 200 does
                // nothing. Assigning 250 stores it, calls SetBrakeTime(250, axisId, controllerId)
                // and notifies.
                if (Equals(brakeTime, value))
                {
                    return;
                }

                brakeTime = value;
                // The field is updated before this call. If the service raises BrakeTimeChanged
                // synchronously with the same value, the handler's assignment therefore meets the
                // guard above and stops there.
                appService.SetBrakeTime(value, axisId, controllerId);
                NotifyOfPropertyChange(() => BrakeTime);
            }
        }

        public string BrakeTimeUnit
        {
            get => brakeTimeUnit;
            private set
            {
                // Ordinal string comparison; assigning null while the field is null is also
                // ignored.
                if (value == brakeTimeUnit)
                {
                    return;
                }

                brakeTimeUnit = value;
                NotifyOfPropertyChange(() => BrakeTimeUnit);
            }
        }

        public uint CouplingGroupNumber { get; }

        public bool IsCouplingAxis { get; }

        public bool IsLinearAxis { get; }

        public bool IsReducedVelocityMonitored
        {
            get => isReducedVelocityMonitored;
            set
            {
                if (isReducedVelocityMonitored == value)
                {
                    return;
                }

                isReducedVelocityMonitored = value;
                appService.SetReducedVelocityMonitoring(value, axisId, controllerId);
                NotifyOfPropertyChange(() => IsReducedVelocityMonitored);
                // Needed because ReducedVelocityValueLockCondition contains a predicate that reads
                // this property. Without it, the value fields would keep their old lock state
                // until some other requery.
                ReducedVelocityValueLockCondition.RaiseRequerySuggested();
            }
        }

        public bool IsSimulatedAxis { get; }

        public double ReducedVelocity
        {
            get => reducedVelocity;
            set
            {
                // Equals on boxed doubles treats NaN as equal to NaN, so assigning NaN twice is
                // ignored, whereas == would never match it.
                if (Equals(reducedVelocity, value))
                {
                    return;
                }

                reducedVelocity = value;
                appService.SetReducedVelocity(value, axisId, controllerId);
                NotifyOfPropertyChange(() => ReducedVelocity);
            }
        }

        public double ReducedVelocityT1
        {
            get => reducedVelocityT1;
            set
            {
                if (Equals(reducedVelocityT1, value))
                {
                    return;
                }

                reducedVelocityT1 = value;
                appService.SetReducedVelocityT1(value, axisId, controllerId);
                NotifyOfPropertyChange(() => ReducedVelocityT1);
            }
        }

        public string ReducedVelocityT1Unit
        {
            get => reducedVelocityT1Unit;
            private set
            {
                if (value == reducedVelocityT1Unit)
                {
                    return;
                }

                reducedVelocityT1Unit = value;
                NotifyOfPropertyChange(() => ReducedVelocityT1Unit);
            }
        }

        public string ReducedVelocityUnit
        {
            get => reducedVelocityUnit;
            private set
            {
                if (value == reducedVelocityUnit)
                {
                    return;
                }

                reducedVelocityUnit = value;
                NotifyOfPropertyChange(() => ReducedVelocityUnit);
            }
        }

        public ILockCondition ReducedVelocityValueLockCondition { get; }

        public string RobotName { get; }

        public ILockCondition SopOrSvmNeededLockCondition { get; }

        public double Tolerance
        {
            get => tolerance;
            set
            {
                if (Equals(tolerance, value))
                {
                    return;
                }

                tolerance = value;
                appService.SetTolerance(value, axisId, controllerId);
                NotifyOfPropertyChange(() => Tolerance);
            }
        }

        public string ToleranceUnit
        {
            get => toleranceUnit;
            private set
            {
                if (value == toleranceUnit)
                {
                    return;
                }

                toleranceUnit = value;
                NotifyOfPropertyChange(() => ToleranceUnit);
            }
        }

        void AppService_BrakeTimeChanged(object sender, AxisParameterChangedEventArgs e)
        {
            // e.AxisId is compared with Equals and e.ControllerId by string equality; both must
            // match.
            if (!e.AxisId.Equals(axisId) || !e.ControllerId.Equals(controllerId))
            {
                return;
            }

            // Without validation info, the event only announces a new value, which is taken from
            // the sender when it is an axis DTO. A sender of any other type changes nothing.
            if (e.ValidationInfo is null)
            {
                if (sender is IAxisMonitoringAxisDto safetyAxisDto)
                {
                    BrakeTime = safetyAxisDto.BrakeTime.Value;
                    BrakeTimeUnit = safetyAxisDto.BrakeTime.Unit;
                }

                return;
            }

            // Records the validation outcome under the BrakeTime property name, then adopts the
            // validated value through the setter. If that value differs from the field, the setter
            // sends it to SetBrakeTime again. Example: with field 5000 and validated value 3000,
            // the setter stores 3000 and calls SetBrakeTime(3000, axisId, controllerId).
            this.CheckValidationResult<uint>(nameof(BrakeTime), e.ValidationInfo.BrakeTimeValidation);
            BrakeTime     = e.ValidationInfo.BrakeTimeValidation.ValidatedValue;
            BrakeTimeUnit = e.ValidationInfo.BrakeTimeValidation.Unit;
        }

        private void AppService_OnSafetyOptionsChanged(object sender, Contracts.OptionHandling.SafetyOptionChangedEventArgs e)
        {
            // A change of installed options can flip the SVM/SOP predicate, and both composed
            // locks contain it.
            SopOrSvmNeededLockCondition.RaiseRequerySuggested();
            ReducedVelocityValueLockCondition.RaiseRequerySuggested();
        }

        private void AppService_ReducedVelocityChanged(object sender, AxisParameterChangedEventArgs e)
        {
            if (!e.AxisId.Equals(axisId) || !e.ControllerId.Equals(controllerId))
            {
                return;
            }

            if (e.ValidationInfo is null)
            {
                if (sender is IAxisMonitoringAxisDto safetyAxisDto)
                {
                    ReducedVelocity = safetyAxisDto.ReducedVelocity.Value;
                    ReducedVelocityUnit = safetyAxisDto.ReducedVelocity.Unit;
                }

                return;
            }

            this.CheckValidationResult<double>(nameof(ReducedVelocity), e.ValidationInfo.ReducedVelocityValidation);
            // Here the field is written and notified directly instead of going through the setter.
            // The validated reduced velocity is therefore not passed back to SetReducedVelocity.
            reducedVelocity     = e.ValidationInfo.ReducedVelocityValidation.ValidatedValue;
            NotifyOfPropertyChange(nameof(ReducedVelocity));

            ReducedVelocityUnit = e.ValidationInfo.ReducedVelocityValidation.Unit;
        }

        private void AppService_ReducedVelocityMonitoringChanged(object sender, AxisParameterChangedEventArgs e)
        {
            if (!e.AxisId.Equals(axisId) || !e.ControllerId.Equals(controllerId))
            {
                return;
            }

            // Validation info is not consulted here. The flag is updated only from a DTO sender,
            // and it is written to the field, so SetReducedVelocityMonitoring is not called back.
            if (sender is IAxisMonitoringAxisDto safetyAxisDto)
            {
                isReducedVelocityMonitored = safetyAxisDto.IsReducedVelocityMonitored;
                NotifyOfPropertyChange(nameof(IsReducedVelocityMonitored));
            }
        }

        private void AppService_ReducedVelocityT1Changed(object sender, AxisParameterChangedEventArgs e)
        {
            if (!e.AxisId.Equals(axisId) || !e.ControllerId.Equals(controllerId))
            {
                return;
            }

            if (e.ValidationInfo is null)
            {
                if (sender is IAxisMonitoringAxisDto safetyAxisDto)
                {
                    ReducedVelocityT1 = safetyAxisDto.ReducedVelocityT1.Value;
                    ReducedVelocityT1Unit = safetyAxisDto.ReducedVelocityT1.Unit;
                }

                return;
            }

            // Same pattern as brake time: the validated value goes through the setter, which
            // forwards it to SetReducedVelocityT1 only when it differs from the field.
            this.CheckValidationResult<double>(nameof(ReducedVelocityT1), e.ValidationInfo.ReducedVelocityT1Validation);
            ReducedVelocityT1     = e.ValidationInfo.ReducedVelocityT1Validation.ValidatedValue;
            ReducedVelocityT1Unit = e.ValidationInfo.ReducedVelocityT1Validation.Unit;
        }

        private void AppService_ToleranceChanged(object sender, AxisParameterChangedEventArgs e)
        {
            if (!e.AxisId.Equals(axisId) || !e.ControllerId.Equals(controllerId))
            {
                return;
            }

            if (e.ValidationInfo is null)
            {
                if (sender is IAxisMonitoringAxisDto safetyAxisDto)
                {
                    Tolerance = safetyAxisDto.Tolerance.Value;
                    ToleranceUnit = safetyAxisDto.Tolerance.Unit;
                }

                return;
            }

            // The validated tolerance goes through the setter as well, so SetTolerance is called
            // again only when it differs from the stored value.
            this.CheckValidationResult<double>(nameof(Tolerance), e.ValidationInfo.ToleranceValidation);
            Tolerance     = e.ValidationInfo.ToleranceValidation.ValidatedValue;
            ToleranceUnit = e.ValidationInfo.ToleranceValidation.Unit;
        }
    }
}
