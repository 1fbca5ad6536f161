/*
 * Shows a controller's reference position settings as a safety node whose lock state follows the
 * controller's safety options. The constructor resolves the option proxy from the IoC container.
 * It builds a lock condition that is locked whenever the option check fails for this controller,
 * and it subscribes to option changes so that condition is re-evaluated.
 */
using Caliburn.Micro;
using LanviTix.CellDiagram.Interfaces.Nodes;
using LanviTix.SafetyConfiguration.Contracts.Interfaces;
using LanviTix.SafetyConfiguration.Contracts.OptionHandling;
using LanviTix.SafetyConfiguration.Contracts.ReferencePosition;
using LanviTix.SafetyConfiguration.Properties;
using LanviTix.Utils.LockConditions;

namespace LanviTix.SafetyConfiguration.CellDiagramIntegration.ReferencePosition
{
  public class ReferencePositionNode : SafetyNodeBase, IReferencePositionDesignator
  {
    private const string IconFileName = "reference_position";

    public ReferencePositionNode(string controllerId)
    {
      ControllerId = controllerId;
      var appService = IoC.Get<IReferencePositionAppServiceOptionProxy>();

      // The lambda asks the proxy each time it is evaluated, so the lock always reflects the
      // current options rather than those at construction.
      LockCondition = new LockCondition(lc => !appService.EvaluateOption(ControllerId),
        Resources.LockSafeOperationOrSafeRangeMonitoringOrSafeVelocityMonitoring);

      appService.SafetyOptionsChanged += OnSafetyOptionsChanged;
    }

    #region IReferencePositionDesignator

    public string ControllerId { get; }

    #endregion

    #region SafetyNodeBase

    public override ILockCondition LockCondition { get; }

    public override string Name => Resources.ReferencePosition;

    public override uint Order => SafetyNodeOrder.ReferencePosition.Value;

    public override string SvgIconName => $"SafetyConfiguration/{IconFileName}";

    #endregion

    #region Methods

    /// <summary>
    /// Reacts to a change for any controller without filtering on e. Only a requery is requested;
    /// the lock lambda itself checks this ControllerId.
    /// </summary>
    private void OnSafetyOptionsChanged(object sender, SafetyOptionChangedEventArgs e)
    {
      LockCondition?.RaiseRequerySuggested();
    }

    #endregion
  }
}
