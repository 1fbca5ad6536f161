/*
 * Concrete feature row for the features update area that only forwards its display name and
 * instruction type to the base adapter.
 */
using BelneVel.WorkVisual.Trace.Config.DataContracts;
using BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfigurationUpdate.Adapters;


namespace BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfigurationUpdate.Adapters.Features
{
  public class FeatureUpdateAdapter : UpdateFeatureBaseAdapter
  {
    public FeatureUpdateAdapter(string displayName, UpdateInstructionType updateInstructionType) : base(displayName, updateInstructionType)
    {
    }
  }
}
