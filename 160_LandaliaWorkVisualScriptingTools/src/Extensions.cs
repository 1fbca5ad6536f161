/*
 * Adds extension methods on IScriptingController that obtain the tools-and-bases API from the
 * controller's dependency container. GetToolsAndBases registers the underlying device controller
 * and a file model provider factory in a lifetime context, then resolves IToolsAndBases inside
 * that context. CreateBase and CreateTool get a fresh API object on every call and delegate to it.
 */
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Interfaces.CodeGeneration;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.CoreUtil.DependencyInjection;
using Syritia.ObjectStore;
using Landalia.WorkVisual.Scripting.Extensions;

namespace Landalia.WorkVisual.Scripting.ToolsAndBases
{
  public static class Extensions
  {
    public static IToolsAndBases GetToolsAndBases(this IScriptingController controller)
    {
      var original = controller.GetOriginalObject<IDeviceController>();
      var container = controller.GetContainer();

      using (var ctxt = new LifetimeContext(container as IExtendedContainer))
      {
        ctxt.Register<IDeviceController>(original);
        // Registered as a factory that builds the provider from IAtomsServices and IObjectStore
        // resolved from the container.
        ctxt.Register<IFileModelWrapperProvider>(c =>
          FileModelProvider.GetInstance(
            c.Resolve<IAtomsServices>(),
            c.Resolve<IObjectStore>()));

        return container.Resolve<IToolsAndBases>();
      }
    }

    public static IScriptingBase CreateBase(this IScriptingController controller, int baseIndex, string name)
    {
      var api = GetToolsAndBases(controller);
      return api.CreateBase(baseIndex, name);
    }

    public static IScriptingTool CreateTool(this IScriptingController controller, int toolIndex, string name)
    {
      var api = GetToolsAndBases(controller);
      return api.CreateTool(toolIndex, name);
    }
  }
}
