using System;
using System.Collections.Generic;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.Common.Descriptions;

namespace BelneVel.SafetyConfig.ViewModel.Interfaces
{
    /// <summary>
    ///     Provides data of the safety devices of a safety configuration
    /// </summary>
    public interface ISafetyDeviceManagementData
    {
        #region Events

        /// <summary>
        ///     Raised, if the changes were saved
        /// </summary>
        event EventHandler<EventArgs<bool>> DataSaved;

        /// <summary>
        ///     Raised, if the FSoE Id has been changed
        /// </summary>
        event EventHandler<EventArgs<uint>> FsoeIdChanged;

        /// <summary>
        ///     Raised, if the ProfiSafe Id has been changed
        /// </summary>
        event EventHandler<EventArgs<uint>> ProfisafeIdChanged;
        #endregion

        #region Properties

        /// <summary>
        ///     Gets the FSoE Id value data
        /// </summary>
        ISafetyIdValueDataInternal FsoeId { get; }

        /// <summary>
        ///     Gets whether the data has been changed or not
        /// </summary>
        bool HasChanges { get; }

        /// <summary>
        ///     Gets the ProfiSafe Id value data
        /// </summary>
        ISafetyIdValueDataInternal ProfisafeId { get; }

        #endregion

        #region Methods

        /// <summary>
        ///     Returns the plausibility errors of safety devices
        /// </summary>
        /// <returns>The safety device plausibility errors</returns>
        IList<IPlausibilityResult> GetPlausibilityErrors();

        /// <summary>
        ///     Returns the safety devices with an Id greater than zero
        /// </summary>
        /// <returns>The list of the safety device</returns>
        IList<SafetyDevice> GetSafetyDevices();

        /// <summary>
        ///     Resets all changes
        /// </summary>
        void ResetChanges();

        /// <summary>
        ///     Save all changes to the drive configuration and the controller(s)
        /// </summary>
        /// <param name="saveSolution">Indicates whether the solution should be saved too or not</param>
        void SaveChanges(bool saveSolution);

        /// <summary>
        /// Saves the device parameters for the FSoE device.
        /// </summary>
        /// <returns>True on success. False if no data could be persisted because no value has changed.</returns>
        bool SaveFsoeDevice();

        /// <summary>
        /// Saves the device parameters for the PROFIsafe device.
        /// </summary>
        /// <returns>True on success. False if no data could be persisted because no value has changed.</returns>
        bool SaveProfiSafeDevice();

        /// <summary>
        ///     Updates the safety device data
        /// </summary>
        /// <param name="busDescriptionParser">
        ///     The bus description parser to provide the device information. If this value is null, no IDs
        ///     will be provided
        /// </param>

        void Update(IBusDescriptionParser busDescriptionParser);

        #endregion
    }
}
