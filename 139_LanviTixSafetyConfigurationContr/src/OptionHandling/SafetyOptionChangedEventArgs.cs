using LanviTix.SafetyConfiguration.Contracts.Enums;
using System;

namespace LanviTix.SafetyConfiguration.Contracts.OptionHandling
{
  /// <summary>
  /// EventArgs that contain everything that is needed to handle <see cref="SafetyConfig.SafetyOptionChanged"/> event.
  /// </summary>
  public class SafetyOptionChangedEventArgs : EventArgs
  {
    /// <summary>
    /// Constructor of <see cref="SafetyOptionChangedEventArgs"/> that represents the EventArgs of event <see cref="SafetyConfig.SafetyOptionChanged"/>.
    /// </summary>
    /// <param name="controllerId">Name of controller network. The first chain e.g. has the name "Chain_0"</param>
    /// <param name="newOptionType">New safety option</param>
    /// <param name="isUpdate">If the new option is an update option</param>
    public SafetyOptionChangedEventArgs(string controllerId, SafetyOptionType newOptionType, bool isUpdate)
    {
      ControllerId = controllerId;
      NewSafetyOption = newOptionType;
      IsUpdate = isUpdate;
    }

    /// <summary>
    /// Name of controller network. The first chain e.g. has the name "Chain_0"
    /// </summary>
    public string ControllerId { get; }

    /// <summary>
    /// New safety option
    /// </summary>
    public SafetyOptionType NewSafetyOption { get; }

    /// <summary>
    /// If the new option is an update option
    /// </summary>
    public bool IsUpdate { get; }
  }
}
