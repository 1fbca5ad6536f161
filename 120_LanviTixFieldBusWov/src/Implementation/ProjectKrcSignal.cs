/*
 * Wraps a KRC-side connectable signal. It always reports itself as a KRC signal that is never
 * split, and counts as grouped when its connectable signal bundles more than one original signal.
 * It hands split and group decisions to a new KrcSignalLogic on every access.
 */
using Syritia.SignalConnection;
using LanviTix.FieldBus.Extensions;
using LanviTix.FieldBus.Interfaces;
using LanviTix.FieldBus.Wov.Implementation.Extension;
using LanviTix.FieldBus.Wov.Implementation.SignalLogic;
using BelneVel.SignalConnection.Common;
using BelneVel.SignalConnection.Common.KrcSpecific;

namespace LanviTix.FieldBus.Wov.Implementation
{
  /// <inheritdoc cref="IProjectKrcSignal" />
  public class ProjectKrcSignal : ProjectSignal, IProjectKrcSignal
  {
    /// <inheritdoc cref="ProjectSignal" />
    public ProjectKrcSignal(IFdtTreeItem treeItem, ConnectableSignal originalSignal,
      ISignalConnectionService signalConnectionService) : base(
      treeItem, originalSignal, signalConnectionService)
    {
    }

    /// <inheritdoc cref="IProjectKrcSignal.Index" />
    public int Index => SignalExtension.GetKrcIndex(this);

    /// <inheritdoc />
    public override string DisplayName
    {
      get
      {
        // The label is the connectable signal's display name plus the IO description when one is
        // set: "In1" with description "Valve open" gives "In1 / Valve open". With no wrapped
        // signal, both values are null and null is returned.
        var name = OriginalSignal?.DisplayName;
        var signal = OriginalSignal?.GetOriginalSignal<IIOSignal>();
        if (signal != null && !string.IsNullOrEmpty(signal.Description))
        {
          name += $" / {signal.Description}";
        }

        return name;
      }
    }

    /// <inheritdoc />
    public override bool IsGrouped =>
      IsKrcSignal && OriginalSignal != null && OriginalSignal.GetOriginalSignals().Count > 1;

    /// <inheritdoc />
    public override bool IsKrcSignal => true;

    /// <inheritdoc />
    public override bool IsSplitted => false;

    /// <inheritdoc />
    public override ISignalLogic SignalLogic =>
      new KrcSignalLogic(SignalConnectionService);
  }
}
