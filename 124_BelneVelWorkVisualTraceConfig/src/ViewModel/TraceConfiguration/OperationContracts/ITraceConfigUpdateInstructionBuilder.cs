using System.Collections.Generic;
using BelneVel.WorkVisual.Trace.Config.DataContracts;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfiguration.OperationContracts
{
  /// <summary>
  /// Builder for <see cref="TraceConfigUpdateInstruction"/>.
  /// </summary>
  public interface ITraceConfigUpdateInstructionBuilder
  {
    /// <summary>
    /// Builds the trace configuration update instructions.
    /// </summary>
    IEnumerable<TraceConfigUpdateInstruction> Build();
  }
}
