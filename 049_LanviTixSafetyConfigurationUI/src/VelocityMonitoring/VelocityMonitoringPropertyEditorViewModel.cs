/*
 * Edits the velocity monitoring settings of one controller: cartesian monitoring on or off,
 * cartesian maximum, reduced and reduced T1 velocities, and linear and rotational axis maximum
 * velocities, each with a unit. SetActiveObjects takes the controller id from the selected
 * designator and loads every value from the two app services. Setters send user edits back to a
 * service, mostly only when its option holds. Service change events, filtered by controller id,
 * apply DTO values or validated values with their validation result. Two composed lock conditions
 * tie editing to the safety options and the shared simulation lock.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Data.SqlClient;
using LanviTix.SafetyConfiguration.Contracts.Interfaces;
using LanviTix.SafetyConfiguration.Contracts.VelocityMonitoring;
using LanviTix.SafetyConfiguration.UI.Overview;
using LanviTix.SafetyConfiguration.UI.Properties;
using LanviTix.Utils.LockConditions;
using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace LanviTix.SafetyConfiguration.UI.VelocityMonitoring
{
    /// <summary>
    /// Exported through MEF as a property editor; CanHandle decides which selected objects it
    /// takes.
    /// </summary>
    [Export(typeof(IPropertyEditor))]
    public class VelocityMonitoringPropertyEditorViewModel : InputErrorAware, IPropertyEditor, IReloadOnDataChanged
    {
        /// <summary>
        /// Axes service: reads and writes the linear and rotational maximum velocities and
        /// evaluates the axes option for a controller.
        /// </summary>
        private readonly IAxesVelocityMonitoringAppServiceOptionProxy axesVelocityAppService;
        /// <summary>
        /// Cartesian service: reads and writes the cartesian monitoring settings and evaluates the
        /// cartesian option for a controller.
        /// </summary>
        private readonly ICartesianVelocityMonitoringAppServiceOptionProxy cartesianVelocityAppService;
        /// <summary>
        /// Backing fields hold the values of the current controller; the unit fields are set only
        /// from service data, through private setters.
        /// </summary>
        private double cartesianMaxVelocity;
        private string cartesianMaxVelocityUnit;
        private double cartesianReducedVelocity;
        private double cartesianReducedVelocityT1;
        private string cartesianReducedVelocityT1Unit;
        private string cartesianReducedVelocityUnit;
        /// <summary>
        /// Id of the controller being edited; null before any selection, after a non-designator
        /// selection and after that controller is removed. Every setter and handler checks it
        /// before talking to the services.
        /// </summary>
        private string controllerId;
        private bool isCartesianMonitoringEnabled;
        private double linearAxisMaxVelocity;
        private string linearAxisMaxVelocityUnit;
        private double rotationalAxisMaxVelocity;
        private string rotationalAxisMaxVelocityUnit;

        [ImportingConstructor]
        public VelocityMonitoringPropertyEditorViewModel(
            [Import] IAxesVelocityMonitoringAppServiceOptionProxy axesVelocityAppService,
            [Import] ICartesianVelocityMonitoringAppServiceOptionProxy cartesianVelocityAppService,
            [Import] IOverviewViewModel overviewViewModel,
            [Import] IDeviceControllerTracker controllerTracker,
            [Import] IPlausibilityErrorCorrectionNotifier plausibilityErrorCorrectionNotifier)
        {
            this.axesVelocityAppService = axesVelocityAppService;
            this.cartesianVelocityAppService = cartesianVelocityAppService;
            // The overview is told which controller is in context whenever the selection changes.
            OverviewViewModel = overviewViewModel;

            ////AxesVelocityMonitoring
            axesVelocityAppService.LinearAxesMaxVelocityChanged += AppServiceLinearAxesMaxVelocityChanged;
            // Each value event from the services is routed to a handler that first checks the
            // controller id.
            axesVelocityAppService.RotationalAxesMaxVelocityChanged += AppServiceRotationalAxesMaxVelocityChanged;

            ////CartesianVelocityMonitoring
            cartesianVelocityAppService.CartesianMaxVelocityChanged += AppService_CartesianMaxVelocityChanged;
            // Monitoring on or off has its own event; unlike the velocity events, it never carries
            // validation info.
            cartesianVelocityAppService.CartesianMonitoringChanged += AppService_CartesianMonitoringChanged;
            cartesianVelocityAppService.CartesianReducedVelocityChanged += AppService_CartesianReducedVelocityChanged;
            cartesianVelocityAppService.CartesianReducedVelocityT1Changed += AppService_CartesianReducedVelocityT1Changed;

            ////axis velocity lock condition
            var axisVelocitySafetyOptionChanged = new LockCondition(lc => controllerId == null || !axesVelocityAppService.EvaluateOption(controllerId),
                                                               Resources.LockOptionSopOrSrmOrSvmRequired);
            // The axis lock combines the option condition with the shared simulation lock. The
            // option condition is true when no controller is selected or the axes option does not
            // hold for it. Its lambda reads controllerId on each evaluation, so it follows later
            // selection changes.
            AxisVelocityLock = new OrComposedLockCondition(new List<ILockCondition> { axisVelocitySafetyOptionChanged, SimulationLock });

            // A safety option change only asks the lock to be re-evaluated; values are not
            // reloaded here.
            axesVelocityAppService.SafetyOptionsChanged += AxisVelocityAppService_SafetyOptionsChanged;

            // Same pattern for the cartesian option, with its own lock message.
            var cartesianVelocitySafetyOptionChanged = new LockCondition(lc => controllerId == null || !cartesianVelocityAppService.EvaluateOption(controllerId),
                                                               Resources.LockOptionSopOrSvmRequired);
            CartesianVelocityLock = new OrComposedLockCondition(new List<ILockCondition> { cartesianVelocitySafetyOptionChanged, SimulationLock });
            cartesianVelocityAppService.SafetyOptionsChanged += CartesianVelocityAppService_SafetyOptionsChanged;

            ////controller removed
            controllerTracker.ControllerRemoved += ControllerTracker_ControllerRemoved;

            ////plausibility error correction
            plausibilityErrorCorrectionNotifier.PlausibilityErrorResolved += OnDataChanged;
        }

        public void Initialize()
        {
        }

        /// <summary>
        /// Only velocity monitoring designators are edited here.
        /// </summary>
        public bool CanHandle(object obj)
        {
            return obj is IVelocityMonitoringDesignator;
        }

        /// <summary>
        /// Sorting and filtering have no effect on this fixed set of properties.
        /// </summary>
        public void SortProperties(SortOrder sortOrder)
        {
        }

        public void SetFilter(string filterText)
        {
        }

        /// <summary>
        /// Called when the selection changes. A designator starts editing its controller; any other
        /// item, null included, ends editing.
        /// </summary>
        public void SetActiveObjects(object item, IList<INamed> items)
        {
            if (item is IVelocityMonitoringDesignator designator)
            {
                // The id must be set before SetupSafetyData, which loads both DTOs by this id.
                controllerId = designator.ControllerId;
                SetupSafetyData();
                OverviewViewModel.SetControllerContext(controllerId);
            }
            else
            {
                // Restores the base class's valid values before Cleanup clears the id, so each
                // setter call this may trigger still sees the old controller.
                RestoreValidValues();
                Cleanup();
                OverviewViewModel.ClearControllerContext();
            }
        }

        public bool TranslateRotateVisibility { get; set; }

        public bool DefinesName => true;

        /// <summary>
        /// Reloads every value, but only for a data change of the controller being edited; the
        /// constructor also attaches it to plausibility error resolution.
        /// </summary>
        public void OnDataChanged(object sender, DataChangedEventArgs eventArgs)
        {
            if ((controllerId == null) || (controllerId != eventArgs.ControllerId))
            {
                return;
            }

            SetupSafetyData();
        }

        public ILockCondition AxisVelocityLock { get; }

        /// <summary>
        /// Gets or sets the cartesian max velocity.
        /// </summary>
        /// <value>
        /// The cartesian max velocity.
        /// </value>
        public double CartesianMaxVelocity
        {
            get => cartesianMaxVelocity;
            set
            {
                // Equals compares the boxed values, so an unchanged value returns early. This also
                // ends the round trip when a service echoes a value back through its change event.
                if (Equals(value, cartesianMaxVelocity))
                {
                    return;
                }

                cartesianMaxVelocity = value;

                // The service gets the new value only when a controller is selected and its
                // cartesian option holds; otherwise the value stays local but the view is still
                // notified.
                if (controllerId != null && cartesianVelocityAppService.EvaluateOption(controllerId))
                {
                    cartesianVelocityAppService.SetCartesianMaxVelocity(cartesianMaxVelocity, controllerId);
                }

                NotifyOfPropertyChange(() => CartesianMaxVelocity);
            }
        }

        /// <summary>
        /// Gets the cartesian max velocity unit.
        /// </summary>
        /// <value>
        /// The cartesian max velocity unit.
        /// </value>
        public string CartesianMaxVelocityUnit
        {
            get => cartesianMaxVelocityUnit;

            private set
            {
                // Ordinal string comparison; an equal unit, or null replacing null, sends no
                // notification.
                if (value == cartesianMaxVelocityUnit)
                {
                    return;
                }

                cartesianMaxVelocityUnit = value;
                NotifyOfPropertyChange(() => CartesianMaxVelocityUnit);
            }
        }

        /// <summary>
        /// Gets or sets the reduced velocity.
        /// </summary>
        /// <value>
        /// The cartesian reduced velocity.
        /// </value>
        public double CartesianReducedVelocity
        {
            get => cartesianReducedVelocity;
            set
            {
                if (Equals(value, cartesianReducedVelocity))
                {
                    return;
                }

                cartesianReducedVelocity = value;
                // Same rule as the maximum velocity: the write is skipped without a controller or
                // the cartesian option, but the local value still changes.
                if (controllerId != null && cartesianVelocityAppService.EvaluateOption(controllerId))
                {
                    cartesianVelocityAppService.SetCartesianReducedVelocity(cartesianReducedVelocity, controllerId);
                }

                NotifyOfPropertyChange(() => CartesianReducedVelocity);
            }
        }

        /// <summary>
        /// Gets or sets the cartesian reduced velocity (T1).
        /// </summary>
        /// <value>
        /// The cartesian reduced velocity.
        /// </value>
        public double CartesianReducedVelocityT1
        {
            get => cartesianReducedVelocityT1;
            set
            {
                if (Equals(value, cartesianReducedVelocityT1))
                {
                    return;
                }

                cartesianReducedVelocityT1 = value;
                // The T1 value follows the same option check as the other cartesian velocities.
                if (controllerId != null && cartesianVelocityAppService.EvaluateOption(controllerId))
                {
                    cartesianVelocityAppService.SetCartesianReducedVelocityT1(cartesianReducedVelocityT1, controllerId);
                }

                NotifyOfPropertyChange(() => CartesianReducedVelocityT1);
            }
        }

        /// <summary>
        /// Gets the cartesian reduced velocity (T1) unit.
        /// </summary>
        /// <value>
        /// The cartesian reduced velocity unit.
        /// </value>
        public string CartesianReducedVelocityT1Unit
        {
            get => cartesianReducedVelocityT1Unit;

            private set
            {
                if (value == cartesianReducedVelocityT1Unit)
                {
                    return;
                }

                cartesianReducedVelocityT1Unit = value;
                NotifyOfPropertyChange(() => CartesianReducedVelocityT1Unit);
            }
        }

        /// <summary>
        /// Gets the cartesian reduced velocity unit.
        /// </summary>
        /// <value>
        /// The cartesian reduced velocity unit.
        /// </value>
        public string CartesianReducedVelocityUnit
        {
            get => cartesianReducedVelocityUnit;

            private set
            {
                if (value == cartesianReducedVelocityUnit)
                {
                    return;
                }

                cartesianReducedVelocityUnit = value;
                NotifyOfPropertyChange(() => CartesianReducedVelocityUnit);
            }
        }

        public ILockCondition CartesianVelocityLock { get; }

        /// <summary>
        /// Gets or sets a value indicating whether cartesian monitoring enabled.
        /// </summary>
        /// <value>
        ///   <c>true</c> if cartesian monitoring enabled; otherwise, <c>false</c>.
        /// </value>
        public bool IsCartesianMonitoringEnabled
        {
            get => isCartesianMonitoringEnabled;
            set
            {
                // A repeated value returns early, so loading the same state again does not call
                // the service.
                if (Equals(value, isCartesianMonitoringEnabled))
                {
                    return;
                }

                isCartesianMonitoringEnabled = value;
                // Unlike the velocity setters, this sends the value for any selected controller
                // without checking the option.
                if (controllerId != null)
                {
                    cartesianVelocityAppService.SetCartesianMonitoring(isCartesianMonitoringEnabled, controllerId);
                }

                NotifyOfPropertyChange(() => IsCartesianMonitoringEnabled);
            }
        }

        /// <summary>
        /// Gets or sets the linear axis maximum velocity.
        /// </summary>
        /// <value>
        /// The linear axis maximum velocity.
        /// </value>
        public double LinearAxisMaxVelocity
        {
            get => linearAxisMaxVelocity;
            set
            {
                if (Equals(value, linearAxisMaxVelocity))
                {
                    return;
                }

                linearAxisMaxVelocity = value;
                // Axis values are checked against the axes option, not the cartesian one.
                if (controllerId != null && axesVelocityAppService.EvaluateOption(controllerId))
                {
                    axesVelocityAppService.SetLinearAxesMaxVelocity(linearAxisMaxVelocity, controllerId);
                }

                NotifyOfPropertyChange(() => LinearAxisMaxVelocity);
            }
        }

        /// <summary>
        /// Gets the linear axis maximum velocity unit.
        /// </summary>
        /// <value>
        /// The linear axis maximum velocity unit.
        /// </value>
        public string LinearAxisMaxVelocityUnit
        {
            get => linearAxisMaxVelocityUnit;

            private set
            {
                if (value == linearAxisMaxVelocityUnit)
                {
                    return;
                }

                linearAxisMaxVelocityUnit = value;
                NotifyOfPropertyChange(() => LinearAxisMaxVelocityUnit);
            }
        }

        /// <summary>
        /// Gets the overview view model.
        /// </summary>
        /// <value>
        /// The overview view model.
        /// </value>
        public IOverviewViewModel OverviewViewModel { get; }

        /// <summary>
        /// Gets or sets the rotational axis maximum velocity.
        /// </summary>
        /// <value>
        /// The rotational axis maximum velocity.
        /// </value>
        public double RotationalAxisMaxVelocity
        {
            get => rotationalAxisMaxVelocity;
            set
            {
                if (Equals(value, rotationalAxisMaxVelocity))
                {
                    return;
                }

                rotationalAxisMaxVelocity = value;
                // Example: with controller "C1" selected and the axes option false, setting 90
                // updates the field and the view but does not call SetRotationalAxesMaxVelocity.
                if (controllerId != null && axesVelocityAppService.EvaluateOption(controllerId))
                {
                    axesVelocityAppService.SetRotationalAxesMaxVelocity(rotationalAxisMaxVelocity, controllerId);
                }

                NotifyOfPropertyChange(() => RotationalAxisMaxVelocity);
            }
        }

        /// <summary>
        /// Gets the rotational axis maximum velocity unit.
        /// </summary>
        /// <value>
        /// The rotational axis maximum velocity unit.
        /// </value>
        public string RotationalAxisMaxVelocityUnit
        {
            get => rotationalAxisMaxVelocityUnit;

            private set
            {
                if (value == rotationalAxisMaxVelocityUnit)
                {
                    return;
                }

                rotationalAxisMaxVelocityUnit = value;
                NotifyOfPropertyChange(() => RotationalAxisMaxVelocityUnit);
            }
        }

        /// <summary>
        /// Every editor instance shares the one SimulationLockCondition.
        /// </summary>
        public ILockCondition SimulationLock => SimulationLockCondition.Instance;

        private void AppService_CartesianMaxVelocityChanged(object sender, CartesianVelocityEventArgs e)
        {
            // Events for other controllers are ignored; null is checked first, so Equals is called
            // on a non-null id.
            if ((controllerId == null) || !controllerId.Equals(e.ControllerId))
            {
                return;
            }

            // Without validation info, the values come from the sender when it is a cartesian DTO;
            // any other sender leaves them unchanged.
            if (e.ValidationInfo == null)
            {
                if (sender is ICartesianVelocityDto dto)
                {
                    CartesianMaxVelocity = dto.CartesianMaxVelocity.Value;
                    CartesianMaxVelocityUnit = dto.CartesianMaxVelocity.Unit;
                }
            }
            else
            {
                // With validation info, the result is passed to CheckValidationResult under the
                // property name, then the validated value and unit replace the current ones.
                // Example: the user enters 5000, validation returns 2000; the setter stores 2000
                // and, if the option holds, writes 2000 back to the service.
                this.CheckValidationResult(nameof(CartesianMaxVelocity), e.ValidationInfo.CartesianMaxVelocityValidation);
                CartesianMaxVelocity = e.ValidationInfo.CartesianMaxVelocityValidation.ValidatedValue;
                CartesianMaxVelocityUnit = e.ValidationInfo.CartesianMaxVelocityValidation.Unit;
            }
        }

        private void AppService_CartesianMonitoringChanged(object sender, CartesianVelocityEventArgs e)
        {
            if ((controllerId == null) || !controllerId.Equals(e.ControllerId))
            {
                return;
            }

            // Applies the DTO's flag through the setter, which also sends it back to the service
            // when it differs from the current value.
            if (sender is ICartesianVelocityDto dto)
            {
                IsCartesianMonitoringEnabled = dto.CartesianMonitoringEnabled;
            }
        }

        private void AppService_CartesianReducedVelocityChanged(object sender, CartesianVelocityEventArgs e)
        {
            if ((controllerId == null) || !controllerId.Equals(e.ControllerId))
            {
                return;
            }

            if (e.ValidationInfo == null)
            {
                if (sender is ICartesianVelocityDto dto)
                {
                    CartesianReducedVelocity = dto.CartesianReducedVelocity.Value;
                    CartesianReducedVelocityUnit = dto.CartesianReducedVelocity.Unit;
                }
            }
            else
            {
                // The validation is recorded before the value changes, so the view already has the
                // error state when the new value notifies.
                this.CheckValidationResult(nameof(CartesianReducedVelocity), e.ValidationInfo.CartesianReducedVelocityValidation);
                CartesianReducedVelocity = e.ValidationInfo.CartesianReducedVelocityValidation.ValidatedValue;
                CartesianReducedVelocityUnit = e.ValidationInfo.CartesianReducedVelocityValidation.Unit;
            }
        }

        private void AppService_CartesianReducedVelocityT1Changed(object sender, CartesianVelocityEventArgs e)
        {
            if ((controllerId == null) || !controllerId.Equals(e.ControllerId))
            {
                return;
            }

            if (e.ValidationInfo == null)
            {
                if (sender is ICartesianVelocityDto dto)
                {
                    // Value and unit come from the same quantity on the DTO.
                    CartesianReducedVelocityT1 = dto.CartesianReducedVelocityT1.Value;
                    CartesianReducedVelocityT1Unit = dto.CartesianReducedVelocityT1.Unit;
                }
            }
            else
            {
                this.CheckValidationResult(nameof(CartesianReducedVelocityT1), e.ValidationInfo.CartesianReducedVelocityT1Validation);
                CartesianReducedVelocityT1 = e.ValidationInfo.CartesianReducedVelocityT1Validation.ValidatedValue;
                CartesianReducedVelocityT1Unit = e.ValidationInfo.CartesianReducedVelocityT1Validation.Unit;
            }
        }

        private void AppServiceLinearAxesMaxVelocityChanged(object sender, AxisVelocityEventArgs e)
        {
            if ((controllerId == null) || !controllerId.Equals(e.ControllerId))
            {
                return;
            }

            // Axis events follow the same two paths as the cartesian ones, with the axes DTO as
            // sender.
            if (e.ValidationInfo == null)
            {
                if (sender is IAxesVelocityDto dto)
                {
                    LinearAxisMaxVelocity = dto.LinearAxesMaxVelocity.Value;
                    LinearAxisMaxVelocityUnit = dto.LinearAxesMaxVelocity.Unit;
                }
            }
            else
            {
                // Example: a rejected linear value is recorded under LinearAxisMaxVelocity, and
                // the field takes the validated value, which the setter may send to the service
                // again.
                this.CheckValidationResult(nameof(LinearAxisMaxVelocity), e.ValidationInfo.LinearAxisMaxVelocityValidation);
                LinearAxisMaxVelocity = e.ValidationInfo.LinearAxisMaxVelocityValidation.ValidatedValue;
                LinearAxisMaxVelocityUnit = e.ValidationInfo.LinearAxisMaxVelocityValidation.Unit;
            }
        }

        private void AppServiceRotationalAxesMaxVelocityChanged(object sender, AxisVelocityEventArgs e)
        {
            if ((controllerId == null) || !controllerId.Equals(e.ControllerId))
            {
                return;
            }

            if (e.ValidationInfo == null)
            {
                if (sender is IAxesVelocityDto dto)
                {
                    RotationalAxisMaxVelocity = dto.RotationalAxesMaxVelocity.Value;
                    RotationalAxisMaxVelocityUnit = dto.RotationalAxesMaxVelocity.Unit;
                }
            }
            else
            {
                this.CheckValidationResult(nameof(RotationalAxisMaxVelocity), e.ValidationInfo.RotationalAxisMaxVelocityValidation);
                RotationalAxisMaxVelocity = e.ValidationInfo.RotationalAxisMaxVelocityValidation.ValidatedValue;
                RotationalAxisMaxVelocityUnit = e.ValidationInfo.RotationalAxisMaxVelocityValidation.Unit;
            }
        }

        /// <summary>
        /// Only the lock is re-checked; values already shown stay until the next data change or
        /// selection.
        /// </summary>
        private void AxisVelocityAppService_SafetyOptionsChanged(object sender, Contracts.OptionHandling.SafetyOptionChangedEventArgs e)
        {
            AxisVelocityLock.RaiseRequerySuggested();
        }

        private void CartesianVelocityAppService_SafetyOptionsChanged(object sender, Contracts.OptionHandling.SafetyOptionChangedEventArgs e)
        {
            CartesianVelocityLock.RaiseRequerySuggested();
        }

        /// <summary>
        /// The id is cleared before the requery, so both option conditions now see null and report
        /// locked. The shown values are not reset.
        /// </summary>
        private void Cleanup()
        {
            controllerId = null;
            AxisVelocityLock.RaiseRequerySuggested();
            CartesianVelocityLock.RaiseRequerySuggested();
        }

        /// <summary>
        /// Ends editing only when the removed controller is the one being edited.
        /// </summary>
        private void ControllerTracker_ControllerRemoved(object sender, ControllerChangedEventArgs e)
        {
            if ((controllerId == null) || !controllerId.Equals(e.ControllerId))
            {
                return;
            }

            Cleanup();
        }

        /// <summary>
        /// Needs a non-null controllerId; both callers set or check it first. Values go through the
        /// public setters, so each value that differs from the previous one is also written back to
        /// its service when the option allows. Units are set after values, and cartesian data
        /// before axis data.
        /// </summary>
        private void LoadVelocityMonitoringData()
        {
            var cartesianVelocityDto = cartesianVelocityAppService.GetCartesianVelocityDto(controllerId);
            IsCartesianMonitoringEnabled = cartesianVelocityDto.CartesianMonitoringEnabled;
            CartesianMaxVelocity = cartesianVelocityDto.CartesianMaxVelocity.Value;
            CartesianReducedVelocity = cartesianVelocityDto.CartesianReducedVelocity.Value;
            CartesianReducedVelocityT1 = cartesianVelocityDto.CartesianReducedVelocityT1.Value;
            CartesianMaxVelocityUnit = cartesianVelocityDto.CartesianMaxVelocity.Unit;
            CartesianReducedVelocityUnit = cartesianVelocityDto.CartesianReducedVelocity.Unit;
            CartesianReducedVelocityT1Unit = cartesianVelocityDto.CartesianReducedVelocityT1.Unit;

            var axesVelocityDto = axesVelocityAppService.GetAxesVelocityDto(controllerId);
            LinearAxisMaxVelocity = axesVelocityDto.LinearAxesMaxVelocity.Value;
            RotationalAxisMaxVelocity = axesVelocityDto.RotationalAxesMaxVelocity.Value;
            LinearAxisMaxVelocityUnit = axesVelocityDto.LinearAxesMaxVelocity.Unit;
            RotationalAxisMaxVelocityUnit = axesVelocityDto.RotationalAxesMaxVelocity.Unit;
        }

        /// <summary>
        /// After loading, both locks are re-checked, since a new controller may have different
        /// option states.
        /// </summary>
        private void SetupSafetyData()
        {
            LoadVelocityMonitoringData();
            AxisVelocityLock.RaiseRequerySuggested();
            CartesianVelocityLock.RaiseRequerySuggested();
        }
    }
}
