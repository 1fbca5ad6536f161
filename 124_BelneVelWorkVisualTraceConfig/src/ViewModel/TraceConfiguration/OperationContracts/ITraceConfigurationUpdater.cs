using System.Collections.Generic;
using BelneVel.WorkVisual.Trace.Config.DataContracts;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Adapters;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfiguration.OperationContracts
{
  /// <summary>
  /// Component that executes trace configuration updates.
  /// </summary>
  public interface ITraceConfigurationUpdater
  {
    /// <summary>
    /// Updates the given <see cref="ConfigurationContainer"/> with <see cref="TraceConfigUpdateInstruction"/>.
    /// </summary>
    /// <param name="loadedConfiguration">The loaded configuration.</param>
    /// <param name="updateInstructions">The update instructions.</param>
    TraceConfigurationUpdateResult Update(ConfigurationContainer loadedConfiguration, IEnumerable<TraceConfigUpdateInstruction> updateInstructions);
  }
}
