/*
 * Concrete I/O-channel feature row that only forwards its display name and instruction type to the
 * base adapter.
 */
using BelneVel.WorkVisual.Trace.Config.DataContracts;


namespace BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfigurationUpdate.Adapters.IoChannels
{
  public class FeatureUpdateAdapter : UpdateFeatureBaseAdapter
  {
    public FeatureUpdateAdapter(string displayName, UpdateInstructionType updateInstructionType) :
      base(displayName, updateInstructionType)
    {
    }
  }
}
