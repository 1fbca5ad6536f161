/*
 * Adds a GetSafetyConfig extension to a scripting controller that builds the safety-configuration
 * scripting object through the controller's dependency container. It resolves the component
 * framework, looks up the safety-config handling component by its fixed name, and registers the
 * device controller, that component and the scripting controller in a lifetime context. The
 * container then creates the object, so those registrations are there for its constructor.
 */
using Syritia.Components;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.SafetyConfig.WorkVisualImpl;
using BelneVel.Atoms.Device;
using Landalia.WorkVisual.Scripting.Extensions;
using System;

namespace Landalia.WorkVisual.Scripting.SafetyConfig
{
    public static class Extensions
  {
    public static IScriptingSafetyConfig GetSafetyConfig(this IScriptingController controller)
    {
      if (controller == null) {
        throw new ArgumentNullException("controller");
      }

      var container = controller.GetContainer();
      ISyritiaComponentFramework componentFramework = container.Resolve<ISyritiaComponentFramework>();
      IDeviceController deviceController = controller.GetOriginalObject<IDeviceController>();
      SafetyConfigHandlingComponent component = (SafetyConfigHandlingComponent)componentFramework.GetComponent("BelneVel.SafetyConfig.WorkVisualImpl.SafetyConfigWorkVisualComponent");

      using (LifetimeContext lifetime = new LifetimeContext(container as IExtendedContainer)) {
        lifetime.Register<IDeviceController>(deviceController);
        lifetime.Register<SafetyConfigHandlingComponent>(component);
        lifetime.Register<IScriptingController>(controller);

        return container.Create<ScriptingSafetyConfig>();
      }
    }
  }
}
