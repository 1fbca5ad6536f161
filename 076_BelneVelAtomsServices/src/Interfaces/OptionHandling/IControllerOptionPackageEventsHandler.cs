using System;
using BelneVel.AtomsServices.OptionHandling.ControllerOptionPackageEventsImplementation;

namespace BelneVel.AtomsServices.Interfaces.OptionHandling
{
  /// <summary>
  /// Common methods to handle ControllerOptionPackageEvents
  /// </summary>
  public interface IControllerOptionPackageEventsHandler
  {
    /// <summary>
    /// Fires when an option controller package operation was executed
    /// </summary>
    event EventHandler<ControllerOptionPackageEventsArgs> ControllerOptionPackageOperationExecuted;

    /// <summary>
    /// Method to raise the ControllerOptionPackageOperationExecuted event
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    void RaiseControllerOptionPackageEvents(object sender, ControllerOptionPackageEventsArgs e);
  }
}
