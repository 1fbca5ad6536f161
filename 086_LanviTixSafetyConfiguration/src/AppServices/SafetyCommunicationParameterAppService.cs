using System;
using System.ComponentModel.Composition;
using System.Globalization;
using LanviTix.SafetyConfiguration.Contracts;
using LanviTix.SafetyConfiguration.Contracts.SafetyPeriphery;
using LanviTix.SafetyConfiguration.Contracts.Validation;
using LanviTix.SafetyConfiguration.DTOs;
using LanviTix.SafetyConfiguration.Validation;
using BelneVel.Interfaces.Safety;

namespace LanviTix.SafetyConfiguration.AppServices
{
    /// <summary>
    /// The App service for the safety communication parameter.
    /// </summary>
    [Export(typeof(ISafetyIdsAppService))]
    [Export(typeof(ICipSafetyAppService))]
    [Export(typeof(ISafetyNetworkAppService))]
    public class SafetyCommunicationParameterAppService : ISafetyIdsAppService, ICipSafetyAppService, ISafetyNetworkAppService
    {
        /// <summary>
        /// One instance serves all three exported interfaces, so the setters of each interface
        /// share these providers and their per-controller models.
        /// </summary>
        private readonly ISafetyIdDataProvider safetyIdModelProvider;
        private readonly ISafetyNetworkDataProvider safetyNetworkModelProvider;
        private readonly ICipSafetyDataProvider cipSafetyModelProvider;

        /// <summary>
        /// Constructor of <see cref="SafetyCommunicationParameterAppService"/> with the model providers imported.
        /// </summary>
        /// <param name="safetyIdModelProvider">Safety ID data provider.</param>
        /// <param name="safetyNetworkModelProvider">Safety network data provider.</param>
        /// <param name="cipSafetyModelProvider">CIP Safety data provider.</param>
        [ImportingConstructor]
        public SafetyCommunicationParameterAppService([Import] ISafetyIdDataProvider safetyIdModelProvider, [Import] ISafetyNetworkDataProvider safetyNetworkModelProvider, [Import] ICipSafetyDataProvider cipSafetyModelProvider)
        {
            // The providers are stored without a null check, so a missing import only shows up
            // later as a NullReferenceException on first use.
            this.safetyIdModelProvider = safetyIdModelProvider;
            this.safetyNetworkModelProvider = safetyNetworkModelProvider;
            this.cipSafetyModelProvider = cipSafetyModelProvider;
        }

        /// <see cref="ISafetyIdsAppService.SafetyIdEtherCatChanged"/>
        public event EventHandler<PeripheryDataEventArgs>? SafetyIdEtherCatChanged;

        /// <see cref="ISafetyIdsAppService.SafetyIdProfiNetChanged"/>
        public event EventHandler<PeripheryDataEventArgs>? SafetyIdProfiNetChanged;

        /// <see cref="ISafetyNetworkAppService.SafetyNetworkIpAddressChanged"/>
        public event EventHandler<PeripheryDataEventArgs>? SafetyNetworkIpAddressChanged;

        /// <see cref="ISafetyNetworkAppService.SafetyNetworkSnnChanged"/>
        public event EventHandler<PeripheryDataEventArgs>? SafetyNetworkSnnChanged;

        /// <see cref="ICipSafetyAppService.GetCipSafetyDto"/>
        public ISafetyPeripheryCipSafetyDto GetCipSafetyDto(string controllerId)
        {
            // Every getter and setter looks up the model again by controller ID, so no
            // controller's data is held in this service between calls.
            return GetCipSafetyModel(controllerId).AsDto();
        }

        /// <see cref="ISafetyIdsAppService.GetSafetyIdsDto(string)"/>
        public ISafetyPeripherySafetyIdsDto GetSafetyIdsDto(string controllerId)
        {
            // Throws ArgumentException when the provider returns null for the controller, just as
            // the setters do before changing anything.
            return GetSafetyIdModel(controllerId).AsDto();
        }

        /// <see cref="ISafetyIdsAppService.SetSafetyIdEtherCat(uint, string)"/>
        public void SetSafetyIdEtherCat(uint safetyId, string controllerId)
        {
            // Get model
            var safetyIdModel = GetSafetyIdModel(controllerId);

            // Execute change on model
            safetyIdModel.FsoeId.CurrentValue = safetyId.ToString(CultureInfo.InvariantCulture);

            // Raise
            SafetyIdEtherCatChanged?.Invoke(
                safetyIdModel.AsDto(),
                new PeripheryDataEventArgs(controllerId, safetyIdModel.Validate()));
        }

        /// <see cref="ISafetyIdsAppService.SetSafetyIdProfiNet(uint, string)"/>
        public void SetSafetyIdProfiNet(uint safetyId, string controllerId)
        {
            // Get model
            var safetyIdModel = GetSafetyIdModel(controllerId);

            // Execute change on model
            safetyIdModel.ProfisafeId.CurrentValue = safetyId.ToString(CultureInfo.InvariantCulture);

            // Raise
            SafetyIdProfiNetChanged?.Invoke(
                safetyIdModel.AsDto(),
                new PeripheryDataEventArgs(controllerId, safetyIdModel.Validate()));
        }

        /// <see cref="ISafetyNetworkAppService.GetSafetyNetworkDto"/>
        public ISafetyPeripherySafetyNetworkDto GetSafetyNetworkDto(string controllerId)
        {
            // The network DTO carries the IP address together with the SNN date and time, so
            // listeners of either network event receive all three values.
            return GetSafetyNetworkModel(controllerId).AsDto();
        }

        /// <see cref="ISafetyNetworkAppService.SetSafetyNetworkIpAddress"/>
        public void SetSafetyNetworkIpAddress(string ipAddress, string controllerId)
        {
            // Get model
            var safetyNetworkModel = GetSafetyNetworkModel(controllerId);

            // Execute change on model
            safetyNetworkModel.IpAddress.CurrentValue = ipAddress;

            // Raise
            SafetyNetworkIpAddressChanged?.Invoke(
                safetyNetworkModel.AsDto(),
                new PeripheryDataEventArgs(controllerId, safetyNetworkModel.Validate()));
        }

        /// <see cref="ISafetyNetworkAppService.SetSafetyNetworkSnnDate"/>
        public void SetSafetyNetworkSnnDate(string date, string controllerId)
        {
            // Get model
            var safetyNetworkModel = GetSafetyNetworkModel(controllerId);

            // Execute change on model
            safetyNetworkModel.SnnDate.CurrentValue = date;

            // Raise
            SafetyNetworkSnnChanged?.Invoke(
                safetyNetworkModel.AsDto(),
                new PeripheryDataEventArgs(controllerId, safetyNetworkModel.Validate()));
        }

        /// <see cref="ISafetyNetworkAppService.SetSafetyNetworkSnnTime"/>
        public void SetSafetyNetworkSnnTime(string time, string controllerId)
        {
            // Get model
            var safetyNetworkModel = GetSafetyNetworkModel(controllerId);

            // Execute change on model
            safetyNetworkModel.SnnTime.CurrentValue = time;

            // Raise
            SafetyNetworkSnnChanged?.Invoke(
                safetyNetworkModel.AsDto(),
                new PeripheryDataEventArgs(controllerId, safetyNetworkModel.Validate()));
        }

        /// <summary>
        /// Retrieves the CIP safety model for controller.
        /// </summary>
        /// <param name="controllerId">The controller id.</param>
        /// <returns>The retrieved CIP safety data.</returns>
        /// <exception cref="ArgumentException">If the controller does not provide CIP safety data.</exception>
        private ICipSafetyData GetCipSafetyModel(string controllerId)
        {
            // The provider may return null for a controller that has no CIP safety data, and that
            // case is turned into an ArgumentException here.
            var model = this.cipSafetyModelProvider.GetCipSafetyData(controllerId);
            if (model is null)
            {
                // The message names the data kind but not the controller ID, so callers that log
                // it have to add the ID themselves.
                throw new ArgumentException("CIP safety data cannot be retrieved für given controller ID.");
            }

            return model;
        }

        /// <summary>
        /// Retrieves the safety ID model for controller.
        /// </summary>
        /// <param name="controllerId">The controller id.</param>
        /// <returns>The retrieved safety id data.</returns>
        /// <exception cref="ArgumentException">If the controller does not provide safety id data.</exception>
        private ISafetyIdData GetSafetyIdModel(string controllerId)
        {
            // Both safety ID setters rely on this lookup, so an unknown controller fails before
            // either the FSoE ID or the PROFIsafe ID is written.
            var model = this.safetyIdModelProvider.GetSafetyIdData(controllerId);
            if (model is null)
            {
                // Throwing here keeps the setters from raising a change event for a controller
                // that has no safety ID data.
                throw new ArgumentException("Safety ID data cannot be retrieved für given controller ID.");
            }

            return model;
        }

        /// <summary>
        /// Retrieves the safety network model for controller.
        /// </summary>
        /// <param name="controllerId">The controller id.</param>
        /// <returns>The retrieved safety network data.</returns>
        /// <exception cref="ArgumentException">If the controller does not provide safety network data.</exception>
        private ISafetyNetworkData GetSafetyNetworkModel(string controllerId)
        {
            // Setting the SNN date and setting the SNN time both raise SafetyNetworkSnnChanged, so
            // a listener cannot tell from the event which part changed.
            var model = this.safetyNetworkModelProvider.GetSafetyNetworkData(controllerId);
            if (model is null)
            {
                // The lookup fails before the IP address, SNN date or SNN time is assigned, so a
                // failed call leaves the model untouched.
                throw new ArgumentException("Safety network data cannot be retrieved für given controller ID.");
            }

            return model;
        }
    }
}
