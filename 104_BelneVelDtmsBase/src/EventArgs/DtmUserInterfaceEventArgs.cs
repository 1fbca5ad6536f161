namespace BelneVel.Dtms.Base.EventArgs {
  using System;

  using BelneVel.Dtms.Base.UserInterface;

  /// <summary>
  /// Arguments that get passed with the event when the user interface has been created.
  /// </summary>
  [CLSCompliant(false)]
  public class DtmUserInterfaceEventArgs : EventArgs {
    /// <summary>
    /// Initializes a new instance of the <see cref="DtmUserInterfaceEventArgs"/> class.
    /// </summary>
    /// <param name="userInterface">The user interface.</param>
    internal DtmUserInterfaceEventArgs(DtmUserInterfaceBase userInterface) {
      // The value is stored as given; null is not checked here.
      this.UserInterface = userInterface;
    }

    /// <summary>
    /// Gets the user interface.
    /// </summary>
    /// <value>The user interface.</value>
    public DtmUserInterfaceBase UserInterface { get; private set; }
  }
}
