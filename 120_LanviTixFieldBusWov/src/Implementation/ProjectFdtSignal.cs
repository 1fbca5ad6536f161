using Syritia.SignalConnection;
using LanviTix.FieldBus.Interfaces;
using BelneVel.SignalConnection.Common.KrcSpecific;

namespace LanviTix.FieldBus.Wov.Implementation
{
  /// <inheritdoc cref="IProjectFdtSignal" />
  public class ProjectFdtSignal : ProjectSignal, IProjectFdtSignal
  {
    /// <inheritdoc cref="ProjectSignal" />
    public ProjectFdtSignal(IFdtTreeItem treeItem, ConnectableSignal originalSignal,
      ISignalConnectionService signalConnectionService) : base(
      treeItem, originalSignal, signalConnectionService)
    {
    }
  }
}
