/*
 * View model for editing the hardware options of one controller, exported as a property editor
 * that accepts only IHardwareOptionsDesignator items. SetActiveObjects selects the controller,
 * loads its stored periphery values into the backing fields, and sets which interface types and
 * extended options are offered. It also points the shared overview view model at that controller,
 * or clears it. Each bound property caches its value, forwards a changed value to the periphery
 * app service for the current controller, and raises a change notification. Service events,
 * plausibility-error resolution and controller removal are all filtered by the current controller
 * id before they touch this state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Data.SqlClient;
using LanviTix.SafetyConfiguration.Contracts.Enums;
using Caliburn.Micro;
using LanviTix.SafetyConfiguration.Contracts.Interfaces;
using LanviTix.SafetyConfiguration.Contracts.SafetyPeriphery;
using LanviTix.SafetyConfiguration.UI.Overview;
using TelveVo.Create3D;
using TelveVo.UX.Shared;
using LanviTix.SafetyConfiguration.UI.Properties;
using LanviTix.Utils.LockConditions;

namespace LanviTix.SafetyConfiguration.UI.HardwareOptions
{
    [Export(typeof(IPropertyEditor))]
    public class HardwareOptionsPropertyEditorViewModel : InputErrorAware, IPropertyEditor, IReloadOnDataChanged
    {
        private readonly ISafetyPeripheryAppService appService;
        private readonly IDeviceControllerTracker controllerTracker;
        /// <summary>
        /// Id of the controller being edited. It is null when no hardware options item is active or
        /// the controller was removed, and every service call and event filter depends on it.
        /// </summary>
        private string controllerId;
        /// <summary>
        /// Cached copies of the service values. The setters compare against them, so an unchanged
        /// value causes no service call and no notification.
        /// </summary>
        private CustomerInterfaceType customerInterface;
        private OperatorSafetyAck operatorSafetyAcknowledgement;
        private bool safetyStop1Enabled;
        private bool secondBrakeControlEnabled;
        private Us2PeripheralContactor us2Contactor;

        [ImportingConstructor]
        public HardwareOptionsPropertyEditorViewModel(
            [Import] IOverviewViewModel overviewViewModel,
            [Import] ISafetyPeripheryAppService appService,
            [Import] IDeviceControllerTracker controllerTracker,
            [Import] IPlausibilityErrorCorrectionNotifier plausibilityErrorCorrectionNotifier)
        {
            OverviewViewModel = overviewViewModel;
            this.appService = appService;
            // Changes made elsewhere for the edited controller reach the bound properties through
            // these five events.
            appService.CustomerInterfaceChanged += AppService_OnCustomerInterfaceChanged;
            appService.OperatorSafetyAckChanged += AppService_OnOperatorSafetyAckChanged;
            appService.Us2PeripheralContactorChanged += AppService_OnUs2PeripheralContactorChanged;
            appService.SecondBrakeControlEnabledChanged += AppService_OnSecondBrakeControlEnabledChanged;
            appService.SafetyStop1ActivationChanged += AppService_OnSafetyStop1ActivationChanged;

            this.controllerTracker = controllerTracker;
            controllerTracker.ControllerRemoved += ControllerTracker_ControllerRemoved;

            // A resolved plausibility error reloads all stored values through OnDataChanged, but
            // only for the matching controller.
            plausibilityErrorCorrectionNotifier.PlausibilityErrorResolved += OnDataChanged;
        }

        public void Initialize()
        {
        }

        public bool CanHandle(object obj)
        {
            // Any other object, including null, returns false.
            return obj is IHardwareOptionsDesignator;
        }

        public void SortProperties(SortOrder sortOrder)
        {
        }

        public void SetFilter(string filterText)
        {
        }

        /// <summary>
        /// controllerId is set before SetupSafetyData, which loads the stored values without
        /// sending them back to the service.
        /// </summary>
        public void SetActiveObjects(object item, IList<INamed> items)
        {
            if (item is IHardwareOptionsDesignator hardwareOptionsDesignator)
            {
                controllerId = hardwareOptionsDesignator.ControllerId;

                SetupSafetyData();
                // This reads the controller's type and firmware version from the tracker, so it
                // also needs controllerId to be set.
                SetupControllerSpecificVisibility();

                // The overview panel is pointed at the same controller, so both views show one
                // context.
                OverviewViewModel.SetControllerContext(controllerId);
            }
            else
            {
                // Once the id is cleared, later edits and service events reach no controller. The
                // cached values and the offered interface types stay as they were.
                controllerId = null;
                OverviewViewModel.ClearControllerContext();
            }
        }

        public bool TranslateRotateVisibility { get; set; }

        public bool DefinesName => true;

        public void OnDataChanged(object sender, DataChangedEventArgs eventArgs)
        {
            // Reloading is limited to the controller currently shown. With none selected, every
            // notification is ignored.
            if (controllerId == null || controllerId != eventArgs.ControllerId)
                return;

            SetupSafetyData();
        }

        public CustomerInterfaceType CustomerInterface
        {
            get => customerInterface;
            set
            {
                // The equality guard keeps user edits and service events from causing a repeated
                // service call or notification when nothing changed.
                if (Equals(value, customerInterface))
                    return;
                customerInterface = value;

                // Without a controller the value is still cached and notified, but nothing is
                // written to the service.
                if (controllerId != null)
                {
                    appService.SetCustomerInterface(value, controllerId);
                }

                NotifyOfPropertyChange(() => CustomerInterface);
            }
        }
        public IEnumerable CustomerInterfaceTypes { get; private set; }

        public bool ExtendedHardwareOptionsVisible { get; private set; }

        public OperatorSafetyAck OperatorSafetyAcknowledgement
        {
            get => operatorSafetyAcknowledgement;
            set
            {
                if (Equals(value, operatorSafetyAcknowledgement))
                    return;
                operatorSafetyAcknowledgement = value;
                if (controllerId != null)
                {
                    appService.SetOperatorSafetyAcknowledgment(value, controllerId);
                }
                NotifyOfPropertyChange(() => OperatorSafetyAcknowledgement);
            }
        }

        public IOverviewViewModel OverviewViewModel { get; }

        public bool SafetyStop1Enabled
        {
            get => safetyStop1Enabled;
            set
            {
                if (Equals(value, safetyStop1Enabled))
                    return;
                safetyStop1Enabled = value;

                if (controllerId != null)
                {
                    // The bool maps to a separate enable or disable call. For example, setting
                    // true while editing controller "A" calls EnableSafetyStop1("A").
                    if (safetyStop1Enabled)
                        appService.EnableSafetyStop1(controllerId);
                    else
                    {
                        appService.DisableSafetyStop1(controllerId);
                    }
                }

                NotifyOfPropertyChange(() => SafetyStop1Enabled);
            }
        }

        public bool SecondBrakeControlEnabled
        {
            get => secondBrakeControlEnabled;
            set
            {
                if (Equals(value, secondBrakeControlEnabled))
                    return;
                secondBrakeControlEnabled = value;

                if (controllerId != null)
                {
                    if (secondBrakeControlEnabled)
                        appService.EnableSecondBrakeControl(controllerId);
                    else
                    {
                        appService.DisableSecondBrakeControl(controllerId);
                    }
                }

                NotifyOfPropertyChange(() => SecondBrakeControlEnabled);
            }
        }

        /// <summary>
        /// Exposes the shared simulation lock singleton to the view.
        /// </summary>
        public ILockCondition SimulationLock => SimulationLockCondition.Instance;

        public Us2PeripheralContactor Us2Contactor
        {
            get => us2Contactor;
            set
            {
                if (Equals(value, us2Contactor))
                    return;
                us2Contactor = value;
                if (controllerId != null)
                {
                    appService.SetUs2PeripheralContactor(value, controllerId);
                }
                NotifyOfPropertyChange(() => Us2Contactor);
            }
        }

        private void AppService_OnCustomerInterfaceChanged(object sender, PeripheryDataEventArgs e)
        {
            if (controllerId == null || !controllerId.Equals(e.ControllerId))
                return;

            // The sender is cast to the periphery data object that carries the new value, and a
            // sender of another type throws. Because the value is assigned through the property, a
            // value that differs from the cached one also goes through the setter's service call.
            // An equal value is dropped by the guard.
            CustomerInterface = ((ISafetyPeripheryDataDto)sender).CustomerInterface;
        }

        private void AppService_OnOperatorSafetyAckChanged(object sender, PeripheryDataEventArgs e)
        {
            if (controllerId == null || !controllerId.Equals(e.ControllerId))
                return;

            OperatorSafetyAcknowledgement = ((ISafetyPeripheryDataDto)sender).OperatorSafetyAck;
        }

        private void AppService_OnSafetyStop1ActivationChanged(object sender, PeripheryDataEventArgs e)
        {
            if (controllerId == null || !controllerId.Equals(e.ControllerId))
                return;

            SafetyStop1Enabled = ((ISafetyPeripheryDataDto)sender).SafetyStop1Enabled;
        }

        private void AppService_OnSecondBrakeControlEnabledChanged(object sender, PeripheryDataEventArgs e)
        {
            if (controllerId == null || !controllerId.Equals(e.ControllerId))
                return;

            SecondBrakeControlEnabled = ((ISafetyPeripheryDataDto)sender).SecondBrakeControlEnabled;
        }

        private void AppService_OnUs2PeripheralContactorChanged(object sender, PeripheryDataEventArgs e)
        {
            if (controllerId == null || !controllerId.Equals(e.ControllerId))
                return;

            Us2Contactor = ((ISafetyPeripheryDataDto)sender).Us2PeripheralContactor;
        }

        private void ControllerTracker_ControllerRemoved(object sender, ControllerChangedEventArgs e)
        {
            // Only the id is cleared here. The overview view model handles the same removal event
            // on its own.
            if (controllerId == null || !controllerId.Equals(e.ControllerId))
                return;

            controllerId = null;
        }

        private void SetupControllerSpecificVisibility()
        {
            // The firmware string must parse as a Version, otherwise the Version constructor
            // throws.
            var controllerDto = controllerTracker.GetDeviceControllerDto(controllerId);
            var controllerType = controllerDto.ControllerType;
            var controllerFw = controllerDto.FirmwareVersion;
            // Neither of these properties raises a change notification when set, so both are
            // notified here.
            ExtendedHardwareOptionsVisible = controllerType.ToLowerInvariant().Contains("krc4");
            // ExtendedHardwareOptionsVisible is true only for type names that contain "krc4" in
            // any letter case. For example, type "KRC5" with firmware "8.7.5" gets four interface
            // types, and any type below that version gets two.
            CustomerInterfaceTypes = CustomerInterfaceTypeSource.GetValues(controllerType, new Version(controllerFw));
            NotifyOfPropertyChange(() => ExtendedHardwareOptionsVisible);
            NotifyOfPropertyChange(() => CustomerInterfaceTypes);
        }

        private void SetupSafetyData()
        {
            // Values are assigned to the fields directly, and a change notification is raised for
            // each one.
            var periphineryData = appService.GetPeripheryDataDto(controllerId);

            // Setting the fields rather than the properties keeps the setters from sending the
            // values just read back to the service.
            safetyStop1Enabled = periphineryData.SafetyStop1Enabled;
            operatorSafetyAcknowledgement = periphineryData.OperatorSafetyAck;
            customerInterface = periphineryData.CustomerInterface;
            us2Contactor = periphineryData.Us2PeripheralContactor;
            secondBrakeControlEnabled = periphineryData.SecondBrakeControlEnabled;
            // Notifications are raised for all five properties, so bindings refresh even when a
            // value did not change.
            NotifyOfPropertyChange(() => SafetyStop1Enabled);
            NotifyOfPropertyChange(() => OperatorSafetyAcknowledgement);
            NotifyOfPropertyChange(() => CustomerInterface);
            NotifyOfPropertyChange(() => Us2Contactor);
            NotifyOfPropertyChange(() => SecondBrakeControlEnabled);
        }
    }
}
