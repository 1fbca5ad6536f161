/*
 * Builds an ExtensionManager from the entries in the "BelneVel.Codegeneration.Extensions"
 * configuration section. It resolves each named component to an IPlugInSource and adds it with its
 * calling mode, in ascending Priority order.
 */
namespace BelneVel.CodeGeneration
{
 using System;
 using System.ComponentModel;
 using System.Linq;
 using BelneVel.CodeGeneration.PlugIn;
 using BelneVel.CodeGeneration.Contracts;
 using Syritia.Components;

 public class PlugInFactory : IPlugInStoreFactory
 {
  private readonly ISyritiaComponentFramework framework;
  private readonly ISyritiaConfigurationService configurationService;

  internal PlugInFactory(ISyritiaConfigurationService configurationService, ISyritiaComponentFramework framework)
  {
   this.framework = framework;
   this.configurationService = configurationService;
  }

  public ExtensionManager CreateExtensionManager()
  {
   var plugInSection = (IExtensionInfo[])configurationService.ReadConfiguration("BelneVel.Codegeneration.Extensions");
   var factory = new ExtensionManager();
   // OrderBy is stable, so entries with equal Priority keep their configured order.
   foreach (var pluginInfo in plugInSection.OrderBy(extensionInfo => extensionInfo.Priority))
   {
    var pluginSourceComponent = framework.GetComponent(pluginInfo.ComponentName);
    var source = GetPlugInSource(pluginSourceComponent);
    if (source == null)
    {
     // A single component without a plug-in source aborts the whole creation; no partial manager
     // is returned.
     throw new ServiceNotFoundException("Could not find IPlugInSource implementation in component: " + pluginInfo.ComponentName);
    }
    factory.Add(source, pluginInfo.Mode);
   }
   return factory;
  }
  private static IPlugInSource GetPlugInSource(IComponent component)
  {
   // The component is used directly when it implements IPlugInSource; otherwise it is asked for
   // one as a service provider, and null comes back when neither works.
   var result = component as IPlugInSource;
   if (result == null)
   {
    var serviceProvider = component as IServiceProvider;
    if (serviceProvider != null)
    {
     result = serviceProvider.GetService(typeof(IPlugInSource)) as IPlugInSource;
    }
   }
   return result;
  }
 }
}
