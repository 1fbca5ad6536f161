/*
 * Wraps an existing axis slider and adds an editable reference position that is kept in step with
 * a reference position app service. Axis data are read through from the wrapped slider, and its
 * property changes are raised again under the same names. The reference position flows both ways.
 * User edits are written to the service when its option is enabled for the controller. Service
 * events for this axis push values or validation results back. Dispose removes both subscriptions
 * and then disposes the wrapped slider.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using LanviTix.SafetyConfiguration.Contracts.ReferencePosition;
using LanviTix.SafetyConfiguration.UI.AxisSliders;
using LanviTix.Utils.LockConditions;

namespace LanviTix.SafetyConfiguration.UI.ReferencePosition
{
    public sealed class ReferencePositionAxisSlider : InputErrorAware, IAxisSlider
    {
        /// <summary>
        /// This instance owns the wrapped slider: Dispose disposes it after removing the event
        /// handlers.
        /// </summary>
        private readonly IAxisSlider axisSlider;
        private readonly IReferencePositionAppServiceOptionProxy refPosService;

        private double referencePosition;
        private string referencePositionUnit;

        public ReferencePositionAxisSlider(IReferencePositionAppServiceOptionProxy refPosService, IAxisSlider axisSlider)
        {
            this.refPosService = refPosService;
            this.axisSlider = axisSlider;
            this.axisSlider.PropertyChanged += AxisSlider_PropertyChanged;

            // The subscription is made before the option check, so events for this axis are still
            // handled when the option is off and the initial load below is skipped.
            this.refPosService.AxisReferencePositionChanged += AppService_ReferencePositionChanged;
            // With the option off, ReferencePosition stays 0, its unit stays null and both
            // mastering values stay 0.
            if (!this.refPosService.EvaluateOption(this.ControllerId))
            {
                return;
            }

            IReferencePositionAxisDto axisDto = this.refPosService.GetAxisDto(this.AxisId, this.ControllerId);
            // A value other than the current 0 goes through the setter, which writes it straight
            // back to the service because the option was just found enabled.
            this.ReferencePosition = axisDto.ReferencePosition.Value;
            this.ReferencePositionUnit = axisDto.ReferencePosition.Unit;
            this.MasteringPosition = axisDto.MasteringPosition;
            this.MasteringTolerance = axisDto.MinRefDistance;
        }

        public void Dispose()
        {
            this.axisSlider.PropertyChanged -= AxisSlider_PropertyChanged;
            this.refPosService.AxisReferencePositionChanged -= AppService_ReferencePositionChanged;

            // Runs only after both handlers are removed, so no event from the service or the
            // wrapped slider can arrive while it works.
            this.RestoreValidValues();

            this.axisSlider.Dispose();
        }

        /// <summary>
        /// Each IAxisSlider property from here through PositionUnit reads from the wrapped slider
        /// on every access, with nothing cached.
        /// </summary>
        public double HardwareMaxPosition
        {
            get
            {
                return this.axisSlider.HardwareMaxPosition;
            }
        }

        public double HardwareMinPosition
        {
            get
            {
                return this.axisSlider.HardwareMinPosition;
            }
        }

        public string RobotName
        {
            get
            {
                return this.axisSlider.RobotName;
            }
        }

        public double SoftwareMaxPosition
        {
            get
            {
                return this.axisSlider.SoftwareMaxPosition;
            }
        }

        public double SoftwareMinPosition
        {
            get
            {
                return this.axisSlider.SoftwareMinPosition;
            }
        }

        public string AxisName
        {
            get
            {
                return this.axisSlider.AxisName;
            }
        }

        public uint AxisId
        {
            get
            {
                return this.axisSlider.AxisId;
            }
        }

        public int AxisInterpolatorNumber
        {
            get
            {
                return this.axisSlider.AxisInterpolatorNumber;
            }
        }

        public string ControllerId
        {
            get
            {
                return this.axisSlider.ControllerId;
            }
        }

        public ILockCondition CouplingGroupLock
        {
            get
            {
                return this.axisSlider.CouplingGroupLock;
            }
        }

        public uint CouplingGroupNumber
        {
            get
            {
                return this.axisSlider.CouplingGroupNumber;
            }
        }

        public double CurrentPosition
        {
            get
            {
                return this.axisSlider.CurrentPosition;
            }
        }

        public bool IsCouplingAxis
        {
            get
            {
                return this.axisSlider.IsCouplingAxis;
            }
        }

        public bool IsLinearAxis
        {
            get
            {
                return this.axisSlider.IsLinearAxis;
            }
        }

        public bool IsSimulatedAxis
        {
            get
            {
                return this.axisSlider.IsSimulatedAxis;
            }
        }

        public string PositionUnit
        {
            get
            {
                return this.axisSlider.PositionUnit;
            }
        }

        /// <summary>
        /// Set once by the constructor from the service DTO, with the tolerance taken from
        /// MinRefDistance. Neither property raises a change notification.
        /// </summary>
        public double MasteringPosition { get; set; }

        public double MasteringTolerance { get; set; }

        public double ReferencePosition
        {
            get
            {
                return this.referencePosition;
            }

            set
            {
                // Returning early on an unchanged value also means a service event that repeats
                // the current value is not written back to the service.
                if (value.Equals(this.referencePosition))
                {
                    return;
                }

                this.referencePosition = value;
                // The local value and the notification still update when the option is off; only
                // the write to the service is skipped.
                if (this.refPosService.EvaluateOption(this.ControllerId))
                {
                    this.refPosService.SetAxisReferencePosition(value, this.AxisId, this.ControllerId);
                }

                this.NotifyOfPropertyChange(() => this.ReferencePosition);
            }
        }

        public string ReferencePositionUnit
        {
            get { return this.referencePositionUnit; }
            // Private, because the unit only comes from the service, either in the constructor or
            // in a change event.
            private set
            {
                if (value.Equals(this.referencePositionUnit))
                {
                    return;
                }

                this.referencePositionUnit = value;
                this.NotifyOfPropertyChange(() => this.ReferencePositionUnit);
            }
        }

        private void AppService_ReferencePositionChanged(object sender, AxisReferencePositionEventArgs e)
        {
            // Events for any other controller or axis are ignored.
            if (!this.ControllerId.Equals(e.ControllerId) || !this.AxisId.Equals(e.AxisId))
            {
                return;
            }

            // Without validation info, the event is a plain change and the new value comes from
            // the sender. The sender must be the axis DTO; any other sender is ignored.
            if (e.ValidationInfo == null)
            {
                if (!(sender is IReferencePositionAxisDto axisDto))
                {
                    return;
                }

                this.ReferencePosition = axisDto.ReferencePosition.Value;
                this.ReferencePositionUnit = axisDto.ReferencePosition.Unit;
                return;
            }

            // The validation result is reported for ReferencePosition before the validated value
            // is adopted. If that value differs from the current one, the setter writes it back to
            // the service.
            this.CheckValidationResult(nameof(this.ReferencePosition), e.ValidationInfo.ReferencePositionValidation);
            this.ReferencePosition = e.ValidationInfo.ReferencePositionValidation.ValidatedValue;
        }

        private void AxisSlider_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The change is raised again under the same name because the delegating properties
            // above have no backing fields of their own.
            this.NotifyOfPropertyChange(e.PropertyName);
        }
    }
}
