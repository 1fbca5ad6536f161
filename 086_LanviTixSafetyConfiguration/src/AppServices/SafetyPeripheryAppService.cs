using System;
using System.ComponentModel.Composition;
using LanviTix.SafetyConfiguration.Contracts;
using LanviTix.SafetyConfiguration.Contracts.Enums;
using LanviTix.SafetyConfiguration.Contracts.SafetyPeriphery;
using LanviTix.SafetyConfiguration.DTOs;
using BelneVel.Interfaces.Safety;

namespace LanviTix.SafetyConfiguration.AppServices
{
    /// <summary>
    /// The App service for the general safety peripheral settings.
    /// </summary>
    [Export(typeof(ISafetyPeripheryAppService))]
    public class SafetyPeripheryAppService : ISafetyPeripheryAppService
    {
        /// <summary>
        /// The common data model holds the periphery options; the interface data model is read
        /// only, and no event is raised for it.
        /// </summary>
        private readonly ISafetyCommonDataProv commonDataProvider;
        /// <summary>
        /// The interface provider is only read, through GetCommunicationInterfaceDto, and no setter
        /// in this service changes it.
        /// </summary>
        private readonly ISafetyInterfaceDataProv interfaceDataProvider;

        /// <summary>
        /// Constructor of <see cref="SafetyPeripheryAppService"/> with the model providers imported.
        /// </summary>
        /// <param name="commonDataProvider">Common data provider.</param>
        /// <param name="interfaceDataProvider">Interface data provider.</param>
        [ImportingConstructor]
        public SafetyPeripheryAppService([Import] ISafetyCommonDataProv commonDataProvider, [Import] ISafetyInterfaceDataProv interfaceDataProvider)
        {
            // The providers are stored without a null check, so a missing import would fail on
            // first use rather than at construction.
            this.commonDataProvider = commonDataProvider;
            this.interfaceDataProvider = interfaceDataProvider;
        }

        /// <see cref="ISafetyPeripheryAppService.CustomerInterfaceChanged"/>
        public event EventHandler<PeripheryDataEventArgs>? CustomerInterfaceChanged;

        /// <see cref="ISafetyPeripheryAppService.OperatorSafetyAckChanged"/>
        public event EventHandler<PeripheryDataEventArgs>? OperatorSafetyAckChanged;

        /// <see cref="ISafetyPeripheryAppService.SafetyStop1ActivationChanged"/>
        public event EventHandler<PeripheryDataEventArgs>? SafetyStop1ActivationChanged;

        /// <see cref="ISafetyPeripheryAppService.SecondBrakeControlEnabledChanged"/>
        public event EventHandler<PeripheryDataEventArgs>? SecondBrakeControlEnabledChanged;

        /// <see cref="ISafetyPeripheryAppService.Us2PeripheralContactorChanged"/>
        public event EventHandler<PeripheryDataEventArgs>? Us2PeripheralContactorChanged;

        /// <see cref="ISafetyPeripheryAppService.GetCommunicationInterfaceDto"/>
        public ISafetyInterfaceDto GetCommunicationInterfaceDto(string controllerId)
        {
            // The interface DTO comes from a different provider than the periphery DTO, so the two
            // can be missing independently for the same controller.
            return GetInterfaceDataModel(controllerId).AsDto();
        }

        /// <see cref="ISafetyPeripheryAppService.GetPeripheryDataDto(string)"/>
        public ISafetyPeripheryDataDto  GetPeripheryDataDto(string controllerId)
        {
            // The periphery DTO is built from the common data model, which is the same model every
            // setter here writes to.
            return GetCommonDataModel(controllerId).AsPeripheryDto();
        }

        /// <see cref="ISafetyPeripheryAppService.SetCustomerInterface"/>
        public void SetCustomerInterface(CustomerInterfaceType customerInterfaceType, string controllerId)
        {
            // Unlike the safety ID and network events, the periphery events carry no validation
            // result, because only the controller ID is passed to the event args.
            var commonDataModel = GetCommonDataModel(controllerId);

            // Execute change on model
            commonDataModel.CustomerInterface.Value = (uint)customerInterfaceType;

            // Raise
            CustomerInterfaceChanged?.Invoke(commonDataModel.AsPeripheryDto(), new PeripheryDataEventArgs(controllerId));
        }

        /// <see cref="ISafetyPeripheryAppService.SetUs2PeripheralContactor(Us2PeripheralContactor, string)"/>
        public void SetUs2PeripheralContactor(Us2PeripheralContactor peripheralContactorSignal, string controllerId)
        {
            // The enum is stored as its numeric value, so renumbering Us2PeripheralContactor
            // changes the value saved in the model.
            var commonDataModel = GetCommonDataModel(controllerId);

            // Execute change on model
            commonDataModel.PeripheralContactor.Value = (uint)peripheralContactorSignal;

            // Raise
            Us2PeripheralContactorChanged?.Invoke(commonDataModel.AsPeripheryDto(), new PeripheryDataEventArgs(controllerId));
        }

        /// <see cref="ISafetyPeripheryAppService.SetOperatorSafetyAcknowledgment"/>
        public void SetOperatorSafetyAcknowledgment(OperatorSafetyAck safetyAcknowledgment, string controllerId)
        {
            // The enum is stored as its underlying uint, so the order of the OperatorSafetyAck
            // members has to stay stable for saved models to read back correctly.
            var commonDataModel = GetCommonDataModel(controllerId);

            // Execute change on model
            commonDataModel.OperatorSafetyAcknowledge.Value = (uint)safetyAcknowledgment;

            // Raise
            OperatorSafetyAckChanged?.Invoke(commonDataModel.AsPeripheryDto(), new PeripheryDataEventArgs(controllerId));
        }

        /// <see cref="ISafetyPeripheryAppService.EnableSecondBrakeControl"/>
        public void EnableSecondBrakeControl(string controllerId)
        {
            // Get model
            var commonDataModel = GetCommonDataModel(controllerId);

            // Execute change on model
            commonDataModel.SecondBrakeEnabled.CurrentBoolValue = true;

            // Raise
            SecondBrakeControlEnabledChanged?.Invoke(commonDataModel.AsPeripheryDto(), new PeripheryDataEventArgs(controllerId));
        }

        /// <see cref="ISafetyPeripheryAppService.DisableSecondBrakeControl"/>
        public void DisableSecondBrakeControl(string controllerId)
        {
            // Get model
            var commonDataModel = GetCommonDataModel(controllerId);

            // Execute change on model
            commonDataModel.SecondBrakeEnabled.CurrentBoolValue = false;

            // Raise
            SecondBrakeControlEnabledChanged?.Invoke(commonDataModel.AsPeripheryDto(), new PeripheryDataEventArgs(controllerId));
        }

        /// <see cref="ISafetyPeripheryAppService.DisableSafetyStop1"/>
        public void DisableSafetyStop1(string controllerId)
        {
            // Get model
            var commonDataModel = GetCommonDataModel(controllerId);

            // Execute change on model
            commonDataModel.RescueSystemEnabled.CurrentBoolValue = false;

            // Raise
            SafetyStop1ActivationChanged?.Invoke(commonDataModel.AsPeripheryDto(), new PeripheryDataEventArgs(controllerId));
        }

        /// <see cref="ISafetyPeripheryAppService.EnableSafetyStop1"/>
        public void EnableSafetyStop1(string controllerId)
        {
            // Get model
            var commonDataModel = GetCommonDataModel(controllerId);

            // Execute change on model
            commonDataModel.RescueSystemEnabled.CurrentBoolValue = true;

            // Raise
            SafetyStop1ActivationChanged?.Invoke(commonDataModel.AsPeripheryDto(), new PeripheryDataEventArgs(controllerId));
        }

        /// <summary>
        /// Retrieves the safety common data model for controller.
        /// </summary>
        /// <param name="controllerId">The controller id.</param>
        /// <returns>The retrieved safety common model.</returns>
        /// <exception cref="ArgumentException">If the controller does not provide safety common data.</exception>
        private ICommonSafetyData GetCommonDataModel(string controllerId)
        {
            // The null-coalescing throw makes a controller without common data fail before any
            // periphery value is written or any event is raised.
            return commonDataProvider.GetCommonData(controllerId) ??
                   throw new ArgumentException("Safety periphery data cannot be retrieved für given controller ID.");
        }

        /// <summary>
        /// Retrieves the safety interface data model for controller.
        /// </summary>
        /// <param name="controllerId">The controller id.</param>
        /// <returns>The retrieved safety interface data model.</returns>
        /// <exception cref="ArgumentException">If the controller does not provide safety interface data.</exception>
        private ISafetyInterfaceData GetInterfaceDataModel(string controllerId)
        {
            // An unknown controller turns into an ArgumentException here rather than a null DTO
            // being returned to the caller.
            return interfaceDataProvider.GetSafetyInterfaceData(controllerId) ??
                   throw new ArgumentException("Safety interface data cannot be retrieved für given controller ID.");
        }
    }
}
