/*
 * Concrete module row for the module-instance area that only forwards the display name to the base
 * adapter.
 */
using BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfigurationUpdate.Adapters;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfigurationUpdate.Adapters.ModuleInstances
{
  public class ModuleUpdateAdapter : UpdateModuleBaseAdapter
  {
    public ModuleUpdateAdapter(string displayName) : base(displayName)
    {
    }
  }
}
