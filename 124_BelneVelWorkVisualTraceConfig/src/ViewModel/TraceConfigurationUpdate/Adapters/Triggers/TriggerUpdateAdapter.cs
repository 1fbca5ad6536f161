/*
 * Feature row for one trigger under a trigger module. GetTriggerMessages sets its display name,
 * instruction type and Reason text.
 */
using BelneVel.WorkVisual.Trace.Config.DataContracts;
using BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfigurationUpdate.Adapters;


namespace BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfigurationUpdate.Adapters.Triggers
{
  public class TriggerUpdateAdapter : UpdateFeatureBaseAdapter
  {
    public TriggerUpdateAdapter(string displayName, UpdateInstructionType updateInstructionType) :
      base(displayName, updateInstructionType)
    {
    }
  }
}
