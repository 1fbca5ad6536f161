/*
 * Builds a fully wired PackageInstaller for one device and installation source. The constructor
 * keeps the service provider, the global and option action handlers and the element handler map.
 * Each Create call then builds a fresh set of collaborators: option registry access, the KOP
 * compatibility checker, the dependency reader chain, file manipulation history, the KOP file
 * container factory, the target file resolver, the element action handler and the external tool
 * installer. It passes them, together with the device info, into a new PackageInstaller. Several
 * objects are built once per call and fed to more than one consumer, so all consumers within one
 * installer share the same instances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.AtomsServices.Interfaces.OptionHandling;
using BelneVel.AtomsServices.OptionHandling;
using BelneVel.AtomsServices.OptionHandling.Dependencies;
using BelneVel.AtomsServices.OptionHandling.DependencyNode;
using BelneVel.AtomsServices.OptionHandling.FileManipulations;
using JetBrains.Annotations;
using BelneVel.AtomsServices.OptionHandling.Contracts;
using BelneVel.CoreUtil.IO;
using BelneVel.Common.Configuration;
using BelneVel.Contracts.DeviceInfo;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.DeploymentPackage.Installer.ExternalTools;
using BelneVel.DeploymentPackage.Installer.Implementation;
using BelneVel.DeploymentPackage.OptionPackage;
using BelneVel.DeploymentPackage.OptionPackage.ExternalTools;
using BelneVel.DeploymentPackage.OptionPackage.FileManipulation;
using BelneVel.DeploymentPackage.OptionPackage.KopConfiguration;
using BelneVel.DeploymentPackage.OptionPackage.ProjectInstallation;
using BelneVel.DeploymentPackage.OptionPackage.UserFiles;
using BelneVel.DeploymentPackage.Logging;
using Syritia.ObjectStore;

namespace BelneVel.DeploymentPackage.Installer
{
  /// <summary>
  /// An instance of this class can create a <see cref="PackageInstaller"/>
  /// </summary>
  public class PackageInstallerFactory
  {
    #region Fields

    /// <summary>
    /// Keyed by element type; the same dictionary and handler instances are handed to the
    /// PackageElementActionHandler of every installer this factory creates.
    /// </summary>
    private readonly IDictionary<string, IPackageElementHandler> elementHandlers;
    private readonly IGlobalActionHandler globalActionHandler;
    private readonly IOptionActionHandler optionActionHandler;
    /// <summary>
    /// Used in Create to look up IObjectStoreManager and to build SolutionContainerFactory, and
    /// assigned as the new installer's ServiceProvider.
    /// </summary>
    private readonly IServiceProvider serviceProvider;

    #endregion

    #region Constructor

        /// <summary>
    /// Initializes a new instance of the <see cref="PackageInstallerFactory"/> class.
    /// </summary>
    /// <param name="serviceProvider">
    /// The service registry from which other services can be obtained.
    /// </param>
    /// <param name="globalActionHandler">
    /// The Global action handler instance to use for the package installation
    /// </param>
    /// <param name="optionActionHandler">
    /// The option action handler instance to use for the package installation
    /// </param>
    /// <param name="elementHandlers">
    /// Handler for the package elements. Defines which installation action shall be executed
    /// for which package element type.
    /// </param>
    public PackageInstallerFactory([NotNull] IServiceProvider serviceProvider, [NotNull] IGlobalActionHandler globalActionHandler,
                                    [NotNull] IOptionActionHandler optionActionHandler,
                                    IDictionary<string, IPackageElementHandler> elementHandlers)
    {
      // These three dependencies are checked here, so a missing one fails when the factory is
      // built rather than on the first Create call.
      if (serviceProvider == null)
      {
        throw new ArgumentNullException("serviceProvider");
      }
      if (globalActionHandler == null)
      {
        throw new ArgumentNullException("globalActionHandler");
      }
      if (optionActionHandler == null)
      {
        throw new ArgumentNullException("optionActionHandler");
      }

      this.serviceProvider = serviceProvider;
      this.globalActionHandler = globalActionHandler;
      this.optionActionHandler = optionActionHandler;
      // The handler map is stored as given; PackageElementActionHandler's constructor rejects a
      // null map, so with a null map every Create call throws ArgumentNullException.
      this.elementHandlers = elementHandlers;
    }

    #endregion

    #region Public Methods and Operators

    /// <summary>
    /// Create a new <see cref="PackageInstaller"/> based on the current <see cref="PackageInstallerFactory"/> configuration.
    /// </summary>
    /// <returns>
    /// A new <see cref="PackageInstaller"/>
    /// </returns>
    public PackageInstaller Create(FullDeviceInfo fullDeviceInfo, bool isKrcRunning, InstallationSource installationSource)
    {
      // This one instance is shared by the registry access wrapper, KrcOptionProjectInstaller,
      // KopFileContainerFactory and the installer itself.
      IOptionPackageAccess optionPackageAccess = OptionPackageAccess.Instance;
      // The same registry access object feeds both the compatibility checker and
      // KopFileContainerFactory.
      ControllerOptionRegistryAccess optionRegistryAccess =
        new ControllerOptionRegistryAccess(new NonAdminManager(optionPackageAccess));

      IApplicationEnvironment applicationEnvironment = ApplicationEnvironment.Current;

      // One logger factory serves both the compatibility checker and the user files history
      // manager factory.
      OptionInstallationLoggerFactory optionInstallationLoggerFactory = new OptionInstallationLoggerFactory(false);

      KopFileCompatibilityChecker compatibilityChecker = new KopFileCompatibilityChecker(optionRegistryAccess,
                                                                                               applicationEnvironment.KRCDirectory,
                                                                                               applicationEnvironment.TechPackageDirectory, optionInstallationLoggerFactory);

      KopConfigurationAccess kopConfigurationAccess = new KopConfigurationAccess();

      // The 'as' cast gives null when the provider has no such service or returns another type,
      // and that null is passed on to KrcOptionProjectInstaller without a check here.
      IObjectStoreManager objectStoreManager = serviceProvider.GetService(typeof(IObjectStoreManager)) as IObjectStoreManager;

      KrcOptionProjectInstaller krcOptionProjectInstaller = new KrcOptionProjectInstaller(
                                                                optionPackageAccess,
                                                                this.optionActionHandler,
                                                                objectStoreManager,
                                                                new FileManipulationKrcToolsLocation());

      IProjectAccess localProjectAccess = ProjectAccess.Instance;
      SolutionContainerFactory solutionContainerFactory = new SolutionContainerFactory(this.serviceProvider, localProjectAccess);

      DependencyFileInfoBuilder dependencyFileInfoBuilder = new DependencyFileInfoBuilder();
      DependencyFileInformationMatcher dependencyFileInformationMatcher = new DependencyFileInformationMatcher();

      ControllerInformationParser controllerInformationParser = new ControllerInformationParser(fullDeviceInfo);
      // The dependency chain is layered: legacy reader, then KOP file reader, then walker, then
      // analyzer.
      LegacyDependencyReader legacyDependencyReader = new LegacyDependencyReader(OptionPackageAccess.Instance.OptionPackageDirectory);
      KopFileDependencyReader kopDependencyReader = new KopFileDependencyReader(legacyDependencyReader);
      // The walker is shared by the compatibility analyzer and the instruction generator, so both
      // resolve dependencies through the same reader chain.
      DependencyHierarchyWalker dependencyHierarchyWalker = new DependencyHierarchyWalker(kopDependencyReader);
      OptionCompatibilityAnalyzer optionCompatibilityAnalyzer = new OptionCompatibilityAnalyzer(dependencyHierarchyWalker);

      FileManipulationSystemHistoriesFilterFactory fileManipulationSystemHistoriesFilterFactory =
        new FileManipulationSystemHistoriesFilterFactory();

      FileManipulationHistoryManager fileManipulationHistoryManager = new FileManipulationHistoryManager();

      // Tracks manipulation history for ordinary files under a fixed option directory; it feeds
      // the reinstall recognizer below.
      FileManipulationHistoryKrcManager fileManipulationHistoryManagerNormalFiles = new FileManipulationHistoryKrcManager(
        "C:\\KRC_Option", 
        fileManipulationSystemHistoriesFilterFactory, 
        fileManipulationHistoryManager);

      // Combines user-file history with the normal-file history above, and is passed to the
      // instruction generator.
      OptionReinstallUserFilesRecognizer optionReinstallRecognizer = new OptionReinstallUserFilesRecognizer(new UserFilesHistoryManagerFactory(optionInstallationLoggerFactory),
        fileManipulationHistoryManagerNormalFiles);

      OptionInstructionGenerator optionInstructionGenerator = new OptionInstructionGenerator(dependencyHierarchyWalker, optionCompatibilityAnalyzer, optionReinstallRecognizer);

      // Controller type and firmware version are read once here from fullDeviceInfo and passed
      // into KopFileContainerFactory at construction.
      ControllerType controllerType = controllerInformationParser.GetControllerType();
      Version controllerVersion = controllerInformationParser.GetFirmwareVersion();

      RegistrySetupOptionMarker setupOptionMarker = new RegistrySetupOptionMarker();

      // Rooted at the KRC directory. The same instance goes to the element action handler, which
      // resolves ActionParameter paths of compensation candidates with it, and to the
      // PackageInstaller.
      ControllerTargetFileResolver targetFileResolver = new ControllerTargetFileResolver(applicationEnvironment.KRCDirectory);

      KopFileContainerFactory kopFileContainerFactory = new KopFileContainerFactory(optionInstructionGenerator,
                                                                                                    optionPackageAccess,
                                                                                                    optionRegistryAccess,
                                                                                                    controllerType, controllerVersion,
                                                                                                    kopConfigurationAccess,
                                                                                                    dependencyFileInfoBuilder, dependencyFileInformationMatcher);

      // Each installer gets its own action handler, but the element handlers inside the map are
      // shared between them.
      PackageElementActionHandler elementActionHandler = new PackageElementActionHandler(this.elementHandlers, targetFileResolver);

      // External tool pipeline: the MSI reader feeds the analyzer, and the analyzer joins the
      // gatekeeper, option analyzer, action creator and container creator in the installer.
      var msiInfoReader = new MsiInformationReader();
      var externalToolAnalyzer = new ExternalToolAnalyzer(msiInfoReader, new FileSystemAccess());
      var externalToolInstaller = new ExternalToolInstaller(
                                      new ExternalToolGateKeeper(),
                                      new ExternalToolOptionAnalyzer(),
                                      externalToolAnalyzer,
                                      new ExternalToolActionCreator(),
                                      new MsiExecutionContainerCreator());

      // The object initializer sets ServiceProvider after the constructor has run, so the
      // constructor itself cannot use it.
      PackageInstaller packageInstaller = new PackageInstaller(fullDeviceInfo, isKrcRunning, installationSource, 
                                                      elementActionHandler, globalActionHandler, this.optionActionHandler,
                                                      krcOptionProjectInstaller, solutionContainerFactory, kopFileContainerFactory,
                                                      compatibilityChecker,
                                                      optionPackageAccess, controllerInformationParser, setupOptionMarker, targetFileResolver,
                                                      new WorkVisualRegistryKeyHelperFactory(),
                                                      externalToolInstaller)
                                                      { ServiceProvider = this.serviceProvider };

      // Apart from the singletons and the constructor-supplied handlers, every collaborator of
      // this installer was created by this call.
      return packageInstaller;
    }
    #endregion
  }
}
