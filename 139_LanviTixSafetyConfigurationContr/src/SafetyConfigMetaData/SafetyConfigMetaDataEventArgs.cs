using System;

using LanviTix.SafetyConfiguration.Contracts.Interfaces;

namespace LanviTix.SafetyConfiguration.Contracts.SafetyConfigMetaData
{
  /// <summary>
  /// Event arguments for sfemon and fspio interface version of a controller
  /// </summary>
  public class SafetyConfigMetaDataEventArgs : EventArgs
  {
    /// <summary>
    /// Constructor of SafetyConfigMetaDataEventArgs
    /// </summary>
    /// <param name="controllerId">Id of controller network. The first chain e.g. has the Id "Chain_0"</param>
    public SafetyConfigMetaDataEventArgs(string controllerId)
    {
      // ValidationInfo stays null when this constructor is used, so handlers must allow for a
      // missing validation result.
      ControllerId = controllerId;
    }

    /// <summary>
    /// Constructor of SafetyConfigMetaDataEventArgs
    /// </summary>
    /// <param name="controllerId">Id of controller network. The first chain e.g. has the Id "Chain_0"</param>
    /// <param name="validationInfo">Information regarding validity of new sfemon and fpsio interface version</param>
    public SafetyConfigMetaDataEventArgs(string controllerId, ISafetyConfigMetaDataValidationInfo validationInfo)
    {
      // This constructor does not chain to the single-argument one, so both constructors must be
      // kept in step when the controller id handling changes.
      ControllerId = controllerId;
      ValidationInfo = validationInfo;
    }

    /// <summary>
    /// Id of controller network. The first chain e.g. has the Id "Chain_0"
    /// </summary>
    public string ControllerId { get; }

    /// <summary>
    /// Information regarding validity of new sfemon and fpsio interface version
    /// </summary>
    public ISafetyConfigMetaDataValidationInfo ValidationInfo { get; }
  }
}
