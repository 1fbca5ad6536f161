using System;
using System.Collections.Generic;
using BelneVel.Common.ApplicationServices.GlobalState;

namespace BelneVel.Common.ApplicationServices.UserkeyBar {
  /// <summary>
  /// Basic interface to set and read the current settings for a particular Userkey activation
  /// </summary>
  public interface IActivationSettings {
    /// <summary>
    /// Set a status that will overrule any conditions set.
    /// </summary>
    Nullable<bool> ActivationForced { get; set; }

    /// <summary>
    /// User level required to activate the Userkeys attached to this instance 
    /// </summary>
    String RequiredRight { get; set; }

    /// <summary>
    /// List of global state conditions that need to evaluate to true for the conditions to be met - in order to activate the Userkeys attached to this instance.
    /// </summary>
    IList<StateCondition> StateConditions { get; }
  }
}
