using System;

using LanviTix.SafetyConfiguration.Contracts.Enums;
using LanviTix.SafetyConfiguration.Contracts.Interfaces;

namespace LanviTix.SafetyConfiguration.Contracts.SafetyPeriphery
{
  /// <summary>
  /// Event arguments for the event when periphery data changes.
  /// </summary>
  public class PeripheryDataEventArgs : EventArgs
  {
    /// <summary>
    /// Constructor for the event arguments.
    /// </summary>
    /// <param name="controllerId">Number of the controller network where periphery data has changed.</param>
    public PeripheryDataEventArgs(string controllerId)
    {
      // Every other constructor chains here, so ControllerId is always set before any validation
      // info is assigned.
      ControllerId = controllerId;
    }

    /// <summary>
    /// Constructor for the event arguments. Based on the possibly given validation info (based on the periphery data id).
    /// </summary>
    /// <param name="controllerId">Number of the controller network where periphery data has changed.</param>
    /// <param name="safetyIdValidationInfo">Validation information based on the periphery data id.</param>
    public PeripheryDataEventArgs(string controllerId, ISafetyIdDataValidationInfo safetyIdValidationInfo) : this(controllerId)
    {
      // Only the id validation info is set here, so SafetyNetworkDataValidationInfo stays null for
      // events built with this constructor.
      SafetyIdValidationInfo = safetyIdValidationInfo;
    }

    /// <summary>
    /// Constructor for the event arguments. Based on the possibly given network validation info (based on the fsp interface configuration validation).
    /// </summary>
    /// <param name="controllerId">Number of the controller network where periphery data has changed.</param>
    /// <param name="safetyNetworkDataValidationInfo">Validation information based on the fsp interface configuration.</param>
    public PeripheryDataEventArgs(string controllerId, ISafetyNetworkDataValidationInfo safetyNetworkDataValidationInfo) : this(controllerId)
    {
      // Only the network validation info is set here, so SafetyIdValidationInfo stays null. No
      // constructor sets both kinds of validation info.
      SafetyNetworkDataValidationInfo = safetyNetworkDataValidationInfo;
    }

    /// <summary>
    /// Number of the controller network where the periphery data has changed.
    /// </summary>
    /// <remarks>
    /// The first chain for example has the id "Chain_0".
    /// </remarks>
    public string ControllerId { get; }

    /// <summary>
    /// Validation info for the data changes, e.g. if the new value is outside of the allowed bounds.
    /// </summary>
    /// <remarks>
    /// This value could only be set for the simaulated periphery simulator.
    /// </remarks>
    public ISafetyIdDataValidationInfo SafetyIdValidationInfo { get; }

    /// <summary>
    /// Validation info for the data changes like fsp interface configuration.
    /// </summary>
    /// <remarks>
    /// This value could only be set for the simaulated periphery simulator.
    /// </remarks>
    public ISafetyNetworkDataValidationInfo SafetyNetworkDataValidationInfo { get; }
  }
}
