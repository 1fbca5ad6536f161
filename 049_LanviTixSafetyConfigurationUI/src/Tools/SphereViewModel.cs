/*
 * Presents one collision sphere of a tool on a controller as an editable center, radius and
 * monitoring flag, with their units, name, selection and highlight state. The constructor loads
 * the sphere from the service, attaches handlers for position, radius and monitoring changes, and
 * builds the lock for the remove button. User edits go from the setters to the service. Service
 * events come back through the handlers, with values taken either from the sender DTO or from the
 * validation info. Selection and highlighting go out only as event aggregator messages. Dispose
 * detaches the handlers and disposes the lock, and it does nothing on a second call.
 */
namespace LanviTix.SafetyConfiguration.UI.Tools
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Input;

    using Caliburn.Micro;

    using LanviTix.SafetyConfiguration.Contracts.ToolMonitoring;
    using LanviTix.SafetyConfiguration.Contracts.Validation;
    using LanviTix.Utils.Commands;
    using LanviTix.Utils.LockConditions;

    /// <summary>
    ///     The view model for a tool monitoring collision sphere.
    /// </summary>
    public sealed class SphereViewModel : InputErrorAware, IDisposable
    {
        private readonly IToolMonitoringSpheresAppServiceOptionProxy appService;

        private readonly string controllerId;

        /// <summary>
        /// Resolved once from the IoC container in the constructor and used for highlight messages.
        /// </summary>
        private readonly IEventAggregator eventAggregator;

        private readonly uint toolNumber;

        private double centerX;

        private string centerXUnit;

        private double centerY;

        private string centerYUnit;

        private double centerZ;

        private string centerZUnit;

        /// <summary>
        /// Set at the end of Dispose so that repeated calls return early.
        /// </summary>
        private bool disposed;

        private bool isSelected;

        private bool monitoringEnabled;

        private double radius;

        private string radiusUnit;

        /// <summary>
        /// Created on first access of RemoveButtonClick and reused after that.
        /// </summary>
        private ICommand removeButtonClick;

        private string sphereName;

        /// <summary>
        ///     Initializes a new instance of the <see cref="SphereViewModel" /> class.
        /// </summary>
        /// <param name="sphereId">The sphere number.</param>
        /// <param name="toolNumber">The tool number.</param>
        /// <param name="controllerId">The controller number.</param>
        /// <param name="appService">The AppService.</param>
        public SphereViewModel(
            uint sphereId,
            uint toolNumber,
            string controllerId,
            IToolMonitoringSpheresAppServiceOptionProxy appService)
        {
            this.SphereId = sphereId;
            this.toolNumber = toolNumber;
            this.controllerId = controllerId;
            this.appService = appService;
            // The IoC container must already be set up when a sphere view model is constructed.
            this.eventAggregator = Caliburn.Micro.IoC.Get<IEventAggregator>();

            // Loading runs before AddListeners, so the setters called during loading run without
            // this instance's handlers attached.
            this.LoadSafetyData();
            this.AddListeners();

            // The lock is engaged when the sphere option is not available for this controller, or
            // when this is sphere number 1 of tool 1, so that sphere can never be removed through
            // this button.
            var lockCondition = new LockCondition(
                lc => !appService.EvaluateOption(controllerId)
                      || (toolNumber == 1 && appService.GetSphereNumberBySphereId(this.SphereId, controllerId) == 1),
                string.Empty);

            // The two conditions are combined with OR: the button is locked if either the rule
            // above or the simulation lock is engaged.
            this.RemoveButtonLock = new OrComposedLockCondition(
                new List<ILockCondition>
                    {
                        lockCondition,
                        SimulationLockCondition.Instance
                    });
        }

        public double CenterX
        {
            get => this.centerX;
            set
            {
                // An equal value returns early, so no service call is made; object.Equals on
                // doubles also treats NaN as equal to NaN.
                if (object.Equals(this.centerX, value))
                {
                    return;
                }

                this.centerX = value;
                // The service receives all three current coordinates, so changing X also resends
                // the present Y and Z. The service is called before the property change is raised.
                this.UpdateSphereCenter();
                this.NotifyOfPropertyChange(() => this.CenterX);
            }
        }

        public string CenterXUnit
        {
            get => this.centerXUnit;
            private set
            {
                if (value == this.centerXUnit)
                {
                    return;
                }

                this.centerXUnit = value;
                this.NotifyOfPropertyChange(() => this.CenterXUnit);
            }
        }

        public double CenterY
        {
            get => this.centerY;
            set
            {
                if (object.Equals(this.centerY, value))
                {
                    return;
                }

                this.centerY = value;
                this.UpdateSphereCenter();
                this.NotifyOfPropertyChange(() => this.CenterY);
            }
        }

        public string CenterYUnit
        {
            get => this.centerYUnit;
            private set
            {
                if (value == this.centerYUnit)
                {
                    return;
                }

                this.centerYUnit = value;
                this.NotifyOfPropertyChange(() => this.CenterYUnit);
            }
        }

        public double CenterZ
        {
            get => this.centerZ;
            set
            {
                if (object.Equals(this.centerZ, value))
                {
                    return;
                }

                this.centerZ = value;
                this.UpdateSphereCenter();
                this.NotifyOfPropertyChange(() => this.CenterZ);
            }
        }

        public string CenterZUnit
        {
            get => this.centerZUnit;
            private set
            {
                if (value == this.centerZUnit)
                {
                    return;
                }

                this.centerZUnit = value;
                this.NotifyOfPropertyChange(() => this.CenterZUnit);
            }
        }

        public bool IsSelected
        {
            get => this.isSelected;
            set
            {
                if (this.isSelected == value)
                {
                    return;
                }

                this.isSelected = value;
                // Only selecting publishes a message; deselecting just updates the flag.
                if (this.isSelected)
                {
                    IoC.Get<IEventAggregator>()
                       .Publish(new ToolSphereListSelectionMessage(this.SphereId, this.controllerId));
                }

                this.NotifyOfPropertyChange(() => this.IsSelected);
            }
        }

        public bool MonitoringEnabled
        {
            get => this.monitoringEnabled;
            set
            {
                if (this.monitoringEnabled == value)
                {
                    return;
                }

                this.monitoringEnabled = value;
                // The new flag is written to the service before the UI is notified; an equal value
                // never reaches this call because of the guard above.
                this.appService.SetSphereMonitoring(
                    this.monitoringEnabled,
                    this.SphereId,
                    this.toolNumber,
                    this.controllerId);
                this.NotifyOfPropertyChange(() => this.MonitoringEnabled);
            }
        }

        public double Radius
        {
            get => this.radius;
            set
            {
                if (object.Equals(this.radius, value))
                {
                    return;
                }

                this.radius = value;
                // Like the center, the radius is sent to the service on every real change, for
                // this sphere, tool and controller.
                this.appService.SetSphereRadius(this.radius, this.SphereId, this.toolNumber, this.controllerId);
                this.NotifyOfPropertyChange(() => this.Radius);
            }
        }

        public string RadiusUnit
        {
            get => this.radiusUnit;
            private set
            {
                if (value == this.radiusUnit)
                {
                    return;
                }

                this.radiusUnit = value;
                this.NotifyOfPropertyChange(() => this.RadiusUnit);
            }
        }

        /// <summary>
        ///     Gets the remove sphere button click event handler.
        /// </summary>
        public ICommand RemoveButtonClick => this.removeButtonClick
                                             ?? (this.removeButtonClick = new RelayCommand(this.DeleteSphere, true));

        /// <summary>
        /// Built once in the constructor and disposed in Dispose.
        /// </summary>
        public ILockCondition RemoveButtonLock { get; }

        public uint SphereId { get; }

        /// <summary>
        /// The setter only updates the view; the name is not written back to the service here.
        /// </summary>
        public string SphereName
        {
            get => this.sphereName;
            set
            {
                if (object.Equals(this.sphereName, value))
                {
                    return;
                }

                this.sphereName = value;
                this.NotifyOfPropertyChange(() => this.SphereName);
            }
        }

        public void PublishSphereHighlighted()
        {
            // The same message type carries true here and false in PublishSphereNotHighlighted; no
            // local state changes.
            this.eventAggregator.Publish(new ToolSphereListHighlightMessage(this.SphereId, this.controllerId, true));
        }

        public void PublishSphereNotHighlighted()
        {
            this.eventAggregator.Publish(new ToolSphereListHighlightMessage(this.SphereId, this.controllerId, false));
        }

        /// <summary>
        ///     Sets the IsSelected property.
        /// </summary>
        public void SelectSphere()
        {
            this.IsSelected = true;
        }

        /// <summary>
        ///     Removes all error messages.
        /// </summary>
        internal void ResetErrors()
        {
            // The work is delegated to RestoreValidValues, which is inherited from
            // InputErrorAware.
            this.RestoreValidValues();
        }

        /// <summary>
        ///     Updates the sphere name.
        /// </summary>
        internal void UpdateSphereName()
        {
            // The name is reread from the service's sphere DTO for this sphere id and controller,
            // not passed in.
            this.SphereName = this.appService.GetSphereDto(this.SphereId, this.controllerId).Name;
        }

        /// <summary>
        ///     Add the sphere listeners.
        /// </summary>
        private void AddListeners()
        {
            this.appService.SphereCenterPositionChanged += this.AppService_SpherePositionChanged;
            this.appService.SphereRadiusChanged += this.AppService_SphereRadiusChanged;
            this.appService.SphereMonitoringChanged += this.AppService_MonitoringChanged;
        }

        private void AppService_MonitoringChanged(object sender, SphereEventArgs e)
        {
            // The new value is read from the sender, so an event whose sender is not a sphere DTO
            // is ignored even if the ids match.
            if (sender is ISafetyToolSphereDtoWithValueObjects sphere)
            {
                if (e.SphereId.Equals(this.SphereId))
                {
                    if (e.ToolNumber.Equals(this.toolNumber) && e.ControllerId.Equals(this.controllerId))
                    {
                        // This goes through the setter, which writes the value back to the service
                        // only when it differs from the current flag, so an event carrying the
                        // same value stops at the guard.
                        this.MonitoringEnabled = sphere.MonitoringEnabled;
                    }
                }
            }
        }

        private void AppService_SpherePositionChanged(object sender, SphereEventArgs e)
        {
            // Events for any other sphere, tool or controller are dropped; all three must match.
            if (!e.SphereId.Equals(this.SphereId) || !e.ToolNumber.Equals(this.toolNumber)
                                                  || !e.ControllerId.Equals(this.controllerId))
            {
                return;
            }

            // Without validation info, the event reports an accepted position, and the values come
            // from the sender DTO.
            if (e.ValidationInfo == null)
            {
                var sphere = sender as ISafetyToolSphereDtoWithValueObjects;
                if (sphere == null)
                {
                    return;
                }

                // The fields are written instead of the setters, so the incoming center is not
                // sent back to the service through UpdateSphereCenter.
                this.centerX = sphere.CenterX.Value;
                this.centerY = sphere.CenterY.Value;
                this.centerZ = sphere.CenterZ.Value;
                this.NotifyOfPropertyChange(() => this.CenterX);
                this.NotifyOfPropertyChange(() => this.CenterY);
                this.NotifyOfPropertyChange(() => this.CenterZ);
                // Units go through their setters, which raise a change only when the unit text
                // actually differs.
                this.CenterXUnit = sphere.CenterX.Unit;
                this.CenterYUnit = sphere.CenterY.Unit;
                this.CenterZUnit = sphere.CenterZ.Unit;
            }
            else
            {
                // Each axis result is passed to the inherited CheckValidationResult under that
                // axis's property name, before the validated values replace what the user typed.
                this.CheckValidationResult(nameof(this.CenterX), e.ValidationInfo.CenterXValidation);
                this.CheckValidationResult(nameof(this.CenterY), e.ValidationInfo.CenterYValidation);
                this.CheckValidationResult(nameof(this.CenterZ), e.ValidationInfo.CenterZValidation);
                // The fields are set directly, so no partial center is sent back to the service.
                this.centerX = e.ValidationInfo.CenterXValidation.ValidatedValue;
                this.centerY = e.ValidationInfo.CenterYValidation.ValidatedValue;
                this.centerZ = e.ValidationInfo.CenterZValidation.ValidatedValue;
                this.NotifyOfPropertyChange(() => this.CenterX);
                this.NotifyOfPropertyChange(() => this.CenterY);
                this.NotifyOfPropertyChange(() => this.CenterZ);
                this.CenterXUnit = e.ValidationInfo.CenterXValidation.Unit;
                this.CenterYUnit = e.ValidationInfo.CenterYValidation.Unit;
                this.CenterZUnit = e.ValidationInfo.CenterZValidation.Unit;
            }
        }

        private void AppService_SphereRadiusChanged(object sender, SphereEventArgs e)
        {
            if (!e.SphereId.Equals(this.SphereId) || !e.ToolNumber.Equals(this.toolNumber)
                                                  || !e.ControllerId.Equals(this.controllerId))
            {
                return;
            }

            // Unlike the center, the radius is applied through its setter in both branches below.
            if (e.ValidationInfo == null)
            {
                if (sender is ISafetyToolSphereDtoWithValueObjects sphere)
                {
                    // Because the setter is used, a radius that differs from the current field is
                    // written back to the service with SetSphereRadius; an equal radius stops at
                    // the guard.
                    this.Radius = sphere.Radius.Value;
                    this.RadiusUnit = sphere.Radius.Unit;
                }
            }
            else
            {
                // The result is checked under the Radius property name, and then the validated
                // radius is applied.
                this.CheckValidationResult(nameof(this.Radius), e.ValidationInfo.RadiusValidation);
                this.Radius = e.ValidationInfo.RadiusValidation.ValidatedValue;
                this.RadiusUnit = e.ValidationInfo.RadiusValidation.Unit;
            }
        }

        /// <summary>
        ///     Remove all listeners.
        /// </summary>
        public void Dispose()
        {
            // The check makes Dispose safe to call more than once: the handlers are detached and
            // the lock disposed only on the first call.
            if (this.disposed)
            {
                return;
            }

            this.appService.SphereCenterPositionChanged -= this.AppService_SpherePositionChanged;
            this.appService.SphereRadiusChanged -= this.AppService_SphereRadiusChanged;
            this.appService.SphereMonitoringChanged -= this.AppService_MonitoringChanged;
            // The lock is disposed here, along with the three service handlers, because it was
            // created by this instance.
            this.RemoveButtonLock?.Dispose();

            this.disposed = true;
        }

        /// <summary>
        ///     Remove the sphere referred to by this view model.
        /// </summary>
        /// <param name="obj">The relay command params.</param>
        private void DeleteSphere(object obj)
        {
            // The command argument is ignored. The service deletes the sphere by id, tool and
            // controller, and this instance is not disposed here.
            this.appService.DeleteSphere(this.SphereId, this.toolNumber, this.controllerId);
        }

        /// <summary>
        ///     Loads the safety data.
        /// </summary>
        private void LoadSafetyData()
        {
            // The center goes to the fields directly; each other setter below writes to the
            // service only when the loaded value differs from the field's current value.
            var sphere = this.appService.GetSphereDto(this.SphereId, this.controllerId);

            this.centerX = sphere.CenterX.Value;
            this.centerY = sphere.CenterY.Value;
            this.centerZ = sphere.CenterZ.Value;
            // The radius field starts at 0, so a loaded radius of 25 reaches SetSphereRadius while
            // a loaded 0 does not; likewise, monitoring is written back only when the loaded flag
            // is true.
            this.Radius = sphere.Radius.Value;
            this.MonitoringEnabled = sphere.MonitoringEnabled;
            this.SphereName = sphere.Name;

            // Units are assigned after the values, and each raises its own change only if the text
            // differs from the current unit.
            this.CenterXUnit = sphere.CenterX.Unit;
            this.CenterYUnit = sphere.CenterY.Unit;
            this.CenterZUnit = sphere.CenterZ.Unit;
            this.RadiusUnit = sphere.Radius.Unit;
        }

        /// <summary>
        ///     Updates the center of the sphere.
        /// </summary>
        private void UpdateSphereCenter()
        {
            // The center is read through the properties, so the service always gets the three
            // coordinates as they are currently stored.
            this.appService.SetSpherePosition(
                this.CenterX,
                this.CenterY,
                this.CenterZ,
                this.SphereId,
                this.toolNumber,
                this.controllerId);
        }
    }
}
