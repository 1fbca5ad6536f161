/*
 * Shows one axis's braking data for one controller as bindable properties, most of them read once
 * from the app service's axis DTO in the constructor. Only the brake ramp gradient and its unit
 * stay live. The constructor subscribes to the app service's activation event and to a
 * safe-monitoring service taken from the IoC container, and both handlers reload the gradient.
 * Dispose removes both subscriptions and must be called when the view model is dropped, or both
 * services keep referencing it and keep updating it.
 */
using System;
using Caliburn.Micro;
using LanviTix.SafetyConfiguration.Contracts.BrakingBefore;
using LanviTix.SafetyConfiguration.Contracts.SafeMonitoring;

namespace LanviTix.SafetyConfiguration.UI.BrakingBefore
{
    public sealed class AxisViewModel : PropertyChangedBase, IDisposable
    {
        private readonly IBrakingBeforeRestrictedAreasAppServiceOptionProxy appService;
        private readonly uint axisId;
        private readonly string controllerId;
        private readonly ISafeMonitoringAppServiceOptionProxy safeMonAppService;
        private double brakeRampGradient;
        private string brakeRampGradientUnit;

        public AxisViewModel(
            uint axisId,
            string controllerId,
            IBrakingBeforeRestrictedAreasAppServiceOptionProxy appService
        )
        {
            this.axisId = axisId;
            this.controllerId = controllerId;
            this.appService = appService;
            // Everything copied from this DTO is a snapshot. Only BrakeRampGradient and
            // BrakeRampGradientUnit are written again later, by UpdateBrakeRampGradient.
            IBrakingBeforeRestrictedAreasAxisDto axisDto = appService.GetAxisDto(axisId, controllerId);
            AxisName = axisDto.AxisName;
            IsLinearAxis = axisDto.IsLinear;
            IsCouplingAxis = axisDto.IsCoupling;
            CouplingGroupNumber = axisDto.CouplingGroupNumber;
            IsSimulatedAxis = axisDto.IsSimulated;
            BrakeRampGradient = axisDto.BrakeRampGradient.Value;
            BrakeRampGradientUnit = axisDto.BrakeRampGradient.Unit;
            RampStopGroup = axisDto.RampStopGroup;
            // The robot name is not part of the axis DTO, so it needs its own call with the same
            // axis and controller keys.
            RobotName = appService.GetRobotName(axisId, controllerId);
            IsRampStopApproved = axisDto.IsRampStopApproved;

            appService.ActivationChanged += AppService_ActivationChanged;

            // Resolved from the container rather than passed in, so that a change in safe
            // monitoring also triggers a gradient reload.
            safeMonAppService = IoC.Get<ISafeMonitoringAppServiceOptionProxy>();
            safeMonAppService.MonitoringChanged += SafeMonAppService_MonitoringChanged;
        }

        public void Dispose()
        {
            appService.ActivationChanged -= AppService_ActivationChanged;

            safeMonAppService.MonitoringChanged -= SafeMonAppService_MonitoringChanged;
        }

        public string AxisName { get; }

        /// <summary>
        /// Unlike the unit setter below, this setter has no equality check, so every reload raises
        /// a change notification even when the value is unchanged.
        /// </summary>
        public double BrakeRampGradient
        {
            get => brakeRampGradient;
            private set
            {
                brakeRampGradient = value;
                NotifyOfPropertyChange(() => BrakeRampGradient);
            }
        }

        public string BrakeRampGradientUnit
        {
            get => brakeRampGradientUnit;
            private set
            {
                // The static Equals also handles a null current or new unit without throwing.
                if (Equals(brakeRampGradientUnit, value))
                {
                    return;
                }

                brakeRampGradientUnit = value;
                NotifyOfPropertyChange(() => BrakeRampGradientUnit);
            }
        }

        public uint CouplingGroupNumber { get; }

        public bool IsCouplingAxis { get; }

        public bool IsLinearAxis { get; }

        public bool IsRampStopApproved { get; }

        public bool IsSimulatedAxis { get; }

        public uint RampStopGroup { get; private set; }

        public string RobotName { get; }

        private void AppService_ActivationChanged(object sender, BrakeBeforeRestrictedAreasEventArgs e)
        {
            UpdateBrakeRampGradient();
        }

        private void SafeMonAppService_MonitoringChanged(object sender, SafeMonitoringEventArgs e)
        {
            UpdateBrakeRampGradient();
        }

        /// <summary>
        /// When EvaluateOption is false for the controller, the method returns early and the last
        /// shown gradient and unit stay as they were. Otherwise it reads the whole axis DTO again
        /// but copies only the gradient value and its unit.
        /// </summary>
        private void UpdateBrakeRampGradient()
        {
            if (!appService.EvaluateOption(controllerId))
            {
                return;
            }

            IBrakingBeforeRestrictedAreasAxisDto axisDto = appService.GetAxisDto(axisId, controllerId);
            BrakeRampGradient = axisDto.BrakeRampGradient.Value;
            BrakeRampGradientUnit = axisDto.BrakeRampGradient.Unit;
        }
    }
}
