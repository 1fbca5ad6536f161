using System;
using System.Collections.Generic;

namespace BelneVel.Common.ApplicationServices.UserkeyBar {
  /// <summary>
  /// Access to a user key bar instance
  /// </summary>
  /// <remarks>
  /// Instances of this interface represent a provider type that can be implemented in various
  /// deployments. For example an implementation expecting a Baylor keyboard or an implementation
  /// expecting to find its counterpart being focused in a desktop application.
  /// </remarks>
  public interface IUserkeyBar {
    /// <summary>
    /// Unique ID for the user keybar
    /// </summary>
    string BarID { get; }

    /// <summary>
    /// The string id of the keybar's owner - used to map arguments directed at the keybar's owner to the right provider
    /// </summary>
    string OwnerID { get; }
    
    /// <summary>
    /// Number of user keys in the bar
    /// </summary>
    int NumUserkeys { get; }

    /// <summary>
    /// Representative access to the user keys inside this user key bar
    /// </summary>
    IList<IUserkey> Userkeys { get; }

    /// <summary>
    /// Action callback invoked whenever a user key has been pressed or released
    /// </summary>
    Action<KeyEventArgs> KeyEvent { get; set; }

    /// <summary>
    /// Action callback invoked when the user clicks on a critical user key to obtain information on the function that will be triggered if the user continues with the action.
    /// </summary>
    Func<KeyEventArgs,string> CriticalKeyInformationCallback { get; set; }
  }
}
