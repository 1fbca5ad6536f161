using System;

namespace BelneVel.Common.ApplicationServices.UserkeyBar {
  /// <summary>
  /// Implementation of the common terminal input service serving userkey functionality.
  /// </summary>
  public interface IUserkeyBarProvider {
    /// <summary>
    /// A userkey bar either provided by the integrated keypad or the provider provided as an overloay.
    /// </summary>
    IUserkeyBar CurrentUserkeyBar { get; set; }


    /// <summary>
    /// Event raised when the <see cref="CurrentUserkeyBar"/> changes.
    /// </summary>
    event EventHandler<CurrentUserkeyBarChangedEventArgs> CurrentUserkeyBarChanged;

    /// <summary>
    /// Takes the key itself, not its ID or position.
    /// </summary>
    void ShowToolTip(IUserkey userKey, string text);

    /// <summary>
    /// The provider holds one observer; reach AddKeyBarToObservation through it.
    /// </summary>
    IUserkeyBarObserver Observer { get; }

    void CancelCriticalKeyConfirmation();
  }
}
