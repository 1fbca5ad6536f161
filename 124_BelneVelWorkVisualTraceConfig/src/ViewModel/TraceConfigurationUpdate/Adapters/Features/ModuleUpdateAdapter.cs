/*
 * Concrete module row for the features area that adds nothing to its base.
 */
namespace BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfigurationUpdate.Adapters.Features
{
  public class ModuleUpdateAdapter : UpdateModuleBaseAdapter
  {
    public ModuleUpdateAdapter(string displayName) : base(displayName)
    {
    }
  }
}
