using System.Collections.Generic;
using BelneVel.WorkVisual.Trace.Config.DataContracts;
using BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfigurationUpdate.Adapters;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfigurationUpdate
{
  /// <summary>
  /// Groups update instructions into the areas shown in the update dialog.
  /// </summary>
  public interface IUpdateDialogMessageProvider
  {
    /// <summary>
    /// Provides the update areas.
    /// </summary>
    /// <param name="traceConfigUpdateInstructions">The trace configuration update instructions.</param>
    IEnumerable<UpdateAreaAdapter> GetUpdateAreas(IList<TraceConfigUpdateInstruction> traceConfigUpdateInstructions);
  }
}
