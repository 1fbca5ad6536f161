/*
 * Module row for the trigger area. GetTriggerMessages creates one per distinct module name.
 */
using BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfigurationUpdate.Adapters;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfigurationUpdate.Adapters.Triggers
{
  public class ModuleUpdateAdapter : UpdateModuleBaseAdapter
  {
    public ModuleUpdateAdapter(string displayName) : base(displayName)
    {
    }
  }
}
