/*
 * Copies paired FDT signals into the layout's signal behaviors. Each left signal is matched by
 * system name to a behavior's KRC key, and that behavior's FDT key and value are then taken from a
 * wrapper around the paired right signal. A SignalsConsolidated event is published at the end,
 * whether or not any behavior changed.
 */
using System.Collections.Generic;
using System.Linq;
using Syritia.SignalConnection;
using Caliburn.Micro;
using LanviTix.FieldBus.Behavior;
using LanviTix.FieldBus.Enum;
using LanviTix.FieldBus.Wov.Implementation.Extension;
using LanviTix.FieldBus.Wov.Implementation.SignalLogic;
using BelneVel.SignalConnection.Common;
using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace LanviTix.FieldBus.Wov.Implementation
{
  internal class SignalConsolidator
  {
    private readonly ISimComponent simComponent;
    private readonly IApplication application;
    private readonly IEventAggregator eventAggregator;

    public SignalConsolidator(ISimComponent simComponent, IApplication application,
      IEventAggregator eventAggregator)
    {
      this.simComponent = simComponent;
      this.application = application;
      this.eventAggregator = eventAggregator;
    }

    public void ConsolidateSignals(
      IEnumerable<ConnectableSignal> connectableSignalsLeft,
      IEnumerable<ConnectableSignal> connectableSignalsRight)
    {
      var behaviors = GetTechPacketBehaviorsWithConnection().ToList();
      // Pairs are made by position, so the right sequence must hold at least as many items as the
      // left one; otherwise the index runs past the array.
      var connectableSignalsRightArray = connectableSignalsRight.ToArray();
      var idx = 0;

      foreach (var krcSignal in connectableSignalsLeft)
      {
        UpdateBehavior(behaviors, krcSignal, connectableSignalsRightArray[idx++]);
      }

      eventAggregator.Publish(EventType.SignalsConsolidated);
    }

    private void UpdateBehavior(IEnumerable<ISignalBehavior> behaviors, ConnectableSignal krcSignal,
      ConnectableSignal fdtSignal)
    {
      var signalSystemName = krcSignal.SystemName;
      // Matches by suffix and ignores case, so "A1" also matches a key ending in "BA1"; only the
      // first match is updated.
      var behavior = behaviors.FirstOrDefault(x =>
        x.KrcSignalNameKey != null && x.KrcSignalNameKey.EndsWith(signalSystemName,
          System.StringComparison.InvariantCultureIgnoreCase));

      if (behavior != null)
      {
        var fdtWrapper =
          new ConnectableSignalWrapper(simComponent, fdtSignal.GetOriginalSignal<IFieldbusSignal>()?.DeviceName,
            new List<ConnectableSignal> { fdtSignal });
        behavior.FdtSignalNameKey = fdtWrapper.Key;
        behavior.FdtSignalNameValue = fdtWrapper.Value;
      }
    }

    /// <summary>
    ///   Gets all tech packet behaviors known to the layout having at least one connection to an input or output signal
    /// </summary>
    /// <returns>list of tech packet behaviors</returns>
    private IEnumerable<ISignalBehavior> GetTechPacketBehaviorsWithConnection()
    {
      // Takes components that have a TechPackageInterface signal behavior, then keeps all of their
      // signal behaviors that carry an FDT or KRC key; inside the lambda, simComponent means each
      // world component, not the field.
      return application.World.Components.Where(x =>
          x.Behaviors.Any(y => y.Type == BehaviorType.TechPackageInterface && y is ISignalBehavior))
        .SelectMany(simComponent =>
          simComponent.Behaviors.OfType<ISignalBehavior>().Where(x =>
            !string.IsNullOrEmpty(x.FdtSignalNameKey) || !string.IsNullOrEmpty(x.KrcSignalNameKey)));
    }
  }
}
