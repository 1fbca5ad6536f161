/*
 * View model for one axis slider. On construction it reads the axis's fixed data and limits from
 * the axis monitoring service and the kinematic tracker, and afterwards it keeps CurrentPosition
 * in step with joint-change events. The axis DTO supplies the interpolator number, which is the
 * key for both the joint lookup and the event filtering. Both tracker events share one handler,
 * and Dispose must be called to detach them and to dispose the coupling group lock.
 */
using System;
using System.ComponentModel;
using Caliburn.Micro;
using LanviTix.SafetyConfiguration.Contracts.AxisMonitoring;
using LanviTix.SafetyConfiguration.Contracts.Interfaces;
using LanviTix.SafetyConfiguration.UI.Properties;
using LanviTix.Utils.LockConditions;

namespace LanviTix.SafetyConfiguration.UI.AxisSliders
{
    public sealed class AxisSliderViewModel : IAxisSlider
    {
        private double currentPosition;
        private readonly IKinematicTracker kinematicTracker;

        public AxisSliderViewModel(uint axisId, string controllerId)
        {
            // Both services come from the Caliburn.Micro IoC container, so they must be registered
            // before a slider is created.
            var axisMonitoringAppService = IoC.Get<IAxisMonitoringAppServiceOptionProxy>();
            kinematicTracker = IoC.Get<IKinematicTracker>();

            AxisId = axisId;
            ControllerId = controllerId;

            var axisDto = axisMonitoringAppService.GetAxisDto(axisId, controllerId);
            AxisName = axisDto.AxisName;
            IsLinearAxis = axisDto.IsLinear;
            IsCouplingAxis = axisDto.IsCoupling;
            CouplingGroupNumber = axisDto.CouplingGroupNumber;
            IsSimulatedAxis = axisDto.IsSimulated;

            AxisInterpolatorNumber = axisDto.InterpolatorNumber;

            var axisDef = kinematicTracker.GetAxisJointDto(AxisInterpolatorNumber, controllerId);

            // This goes through the property setter, which raises PropertyChanged only if the
            // value differs from the initial 0.
            CurrentPosition = axisDef.CurrentPosition;
            HardwareMaxPosition = axisDef.HardUpperLimit;
            HardwareMinPosition = axisDef.HardLowerLimit;

            SoftwareMaxPosition = axisDef.SoftUpperLimit;
            SoftwareMinPosition = axisDef.SoftLowerLimit;

            RobotName = axisMonitoringAppService.GetRobotName(axisId, controllerId);
            // The predicate holds whenever the axis belongs to a coupling group, that is, when the
            // group number is nonzero; the number never changes, so the result is fixed for this
            // instance.
            CouplingGroupLock = new LockCondition(lc => CouplingGroupNumber != 0, Resources.LockCouplingGroup);

            // Robot and external joints report through separate events, but the handler filters by
            // controller and interpolator number, so one handler serves both.
            kinematicTracker.RobotKinematicJointChanged += KinematicTracker_KinematicJointChanged;
            kinematicTracker.ExternalKinematicJointChanged += KinematicTracker_KinematicJointChanged;
        }

        public uint AxisId { get; }
        public int AxisInterpolatorNumber { get; }

        public string AxisName { get; }
        public string ControllerId { get; }

        public ILockCondition CouplingGroupLock { get; }

        public uint CouplingGroupNumber { get; }

        public double CurrentPosition
        {
            get => currentPosition;
            set
            {
                // for compare reasons - the only case where we need an equals type comparison from the beginning on to avoid NAN issues. Should not appear for double values.
                if (value.Equals(currentPosition))
                {
                    return;
                }

                currentPosition = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(CurrentPosition)));
            }
        }

        public void Dispose()
        {
            CouplingGroupLock.Dispose();
            kinematicTracker.RobotKinematicJointChanged -= KinematicTracker_KinematicJointChanged;
            kinematicTracker.ExternalKinematicJointChanged -= KinematicTracker_KinematicJointChanged;
        }

        public double HardwareMaxPosition { get; }
        public double HardwareMinPosition { get; }
        public bool IsCouplingAxis { get; }
        public bool IsLinearAxis { get; }
        public bool IsSimulatedAxis { get; }

        /// <summary>
        /// Linear axes are shown in millimetres and all others in degrees.
        /// </summary>
        public string PositionUnit => IsLinearAxis ? Resources.UnitMillimeter : Resources.UnitDegree;
        public string RobotName { get; }

        public double SoftwareMaxPosition { get; }
        public double SoftwareMinPosition { get; }

        public event PropertyChangedEventHandler PropertyChanged;

        private void KinematicTracker_KinematicJointChanged(object sender, Contracts.Interfaces.KinematicJointChangedEventArgs e)
        {
            // Events for other controllers or interpolators are ignored; for example, an event
            // with interpolator number 3 does not move the slider whose number is 2.
            if (e == null || !ControllerId.Equals(e.ControllerId) || AxisInterpolatorNumber != e.AxisInterpolatorNumber)
            {
                return;
            }

            // The position is taken from the sender, not from the event args, and the update is
            // skipped when the sender is any other type.
            if (!(sender is Contracts.Interfaces.AxisJointDto axisDef))
            {
                return;
            }

            CurrentPosition = axisDef.CurrentPosition;
        }
    }
}
