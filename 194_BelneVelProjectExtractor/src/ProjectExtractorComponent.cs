/*
 * The component keeps its own dependency container, created in Initialize. That container gets its
 * singleton registrations only when the framework raises StartupCompleted. The internal properties
 * resolve each service on first use and cache it. Anything requested before startup completes, or
 * not registered here, comes from the base SyritiaComponent lookup.
 */
using System;
using Syritia.Components;
using Syritia.ObjectStore;
using BelneVel.AtomsServices;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.Logging;
using BelneVel.ProjectExtractor.Implementation;
using BelneVel.ProjectExtractor.Implementation.NetworkShareManagement;
using BelneVel.ProjectExtractor.Interfaces;
using AtomsServicesInterfaces = BelneVel.AtomsServicesInterfaces.IAtomsServices;

namespace BelneVel.ProjectExtractor
{
  /// <summary>
  /// Component hosted by the Syritia framework; it resolves services from its own container first and
  /// falls back to the framework.
  /// </summary>
  public class ProjectExtractorComponent : SyritiaComponent, IServiceProvider
  {
    private ISyritiaConfigurationService syritiaConfigurationService;
    private IExtractor extractor;
    private INetworkAccessWrapper networkAccessWrapper;

    private IObjectStore objectStore;
    private IUserCredentialsManager userCredentialsManager;

    public object GetService(Type service)
    {
      if(service == null)
      {
        return null;
      }

      // Before Initialize the TypeLoader is null, so the call yields null and the base lookup
      // answers.
      var serviceObject = TypeLoader?.Resolve(service);

      return serviceObject ?? base.GetService(service);
    }

    /// <summary>
    /// A null result is not cached and is requested again on the next access; a non-null one is
    /// kept for the component's lifetime.
    /// </summary>
    internal ISyritiaConfigurationService SyritiaConfigurationService => syritiaConfigurationService ?? (syritiaConfigurationService = (ISyritiaConfigurationService) GetService(typeof(ISyritiaConfigurationService)));

    internal IUserCredentialsManager UserCredentialsManager => userCredentialsManager ?? (userCredentialsManager = (IUserCredentialsManager) GetService(typeof(IUserCredentialsManager)));

    internal IExtractor Extractor => extractor ?? (extractor = (IExtractor) GetService(typeof(IExtractor)));

    internal INetworkAccessWrapper NetworkAccessWrapper => networkAccessWrapper ?? (networkAccessWrapper = (INetworkAccessWrapper) GetService(typeof(INetworkAccessWrapper)));

    internal IObjectStore ObjectStore => objectStore ?? (objectStore = (IObjectStore) GetService(typeof(IObjectStore)));

    private IContainer TypeLoader { get; set; }

    public override void Initialize()
    {
      // When ComponentFramework is null, no handler is attached and the container stays empty, so
      // every request falls back to the base lookup.
      TypeLoader = new Container(ComponentFramework);
      if(ComponentFramework != null)
      {
        ComponentFramework.StartupCompleted += ComponentFrameworkOnStartupCompleted;
      }
    }

    private void ComponentFrameworkOnStartupCompleted(object sender, EventArgs eventArgs)
    {
      // ObjectStore is not registered in this container, so it resolves through the framework
      // while the services component is created.
      TypeLoader.Register<BelneVel.AtomsServicesInterfaces.IAtomsServices>(new AtomsServicesComponent(ObjectStore)).WithLifetime(Lifetime.Singleton);
      TypeLoader.Register<IFileSystemAccess, FileSystemAccess>().WithLifetime(Lifetime.Singleton);
      // The logger is registered as the existing ProjectExtractorLogger.Instance object rather
      // than as a type to construct.
      TypeLoader.Register<ILogger>(ProjectExtractorLogger.Instance).WithLifetime(Lifetime.Singleton);
      TypeLoader.Register<IExtractor, Extractor>().WithLifetime(Lifetime.Singleton);
      TypeLoader.Register<INetworkAccessWrapper, NetworkAccessWrapper>().WithLifetime(Lifetime.Singleton);
      TypeLoader.Register<IConsoleWrapper, ConsoleWrapper>().WithLifetime(Lifetime.Singleton);
      TypeLoader.Register<IUserCredentialsManager, UserCredentialsManager>().WithLifetime(Lifetime.Singleton);
    }
  }
}
