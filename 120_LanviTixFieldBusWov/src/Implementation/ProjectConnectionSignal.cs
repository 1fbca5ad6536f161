using Syritia.SignalConnection;
using BelneVel.SignalConnection.Common.KrcSpecific;

namespace LanviTix.FieldBus.Wov.Implementation
{
  /// <inheritdoc cref="IProjectConnectionSignal" />
  public class ProjectConnectionSignal : ProjectSignal, Interfaces.IProjectConnectionSignal
  {
    /// <inheritdoc cref="ProjectSignal" />
    public ProjectConnectionSignal(IFdtTreeItem treeItem, ConnectableSignal originalSignal,
      ISignalConnectionService signalConnectionService) : base(
      treeItem, originalSignal, signalConnectionService)
    {
    }
  }
}
