/*
 * Shared base for build steps that run code generator extensions: it resolves services lazily from
 * the supplied provider, reads the code generation configuration and builds the transformation
 * profile for a controller. Derived steps supply Title, Message and Run, and use GetProfile,
 * IsBuildInExtenion and Translate from here. Its progress weight equals the extension count, so
 * each extension adds one unit to the factory's step count.
 */
using System;

using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;

using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.CodeGeneration.Contracts;
using BelneVel.CodeGeneration.PlugIn;
using BelneVel.DeploymentPackage;

namespace BelneVel.CodeGeneration
{
	public abstract class CodeGeneratorsStep : IBuildStep
	{
		private CodeGenerationConfiguration configuration;

		private ISyritiaConfigurationService configurationService;
		private IObjectStore objectStore;
		private IAtomsServices atomsServices;
		private ICommonResourceService2 commonResourceService;

		public abstract string Title { get; }

		public abstract string Message { get; }

		public abstract void Run(IBuildRun buildRun);

		protected CodeGeneratorsStep(IServiceProvider serviceProvider, ExtensionManager extensionManager, IBaseQueries baseQueries)
		{
			// ServiceProvider must be assigned before the configuration read below, because
			// ConfigurationService resolves through it.
			ServiceProvider = serviceProvider;
			ExtensionManager = extensionManager;
			this.BaseQueries = baseQueries;

			configuration = ConfigurationService.ReadConfiguration("BelneVel.CodeGeneration") as CodeGenerationConfiguration;
		}

		public IBaseQueries BaseQueries { get; private set; }

		public CodeGenerationConfiguration Configuration
		{
			// If the constructor's read returned null, each access tries again.
			get { return configuration ?? (configuration = ConfigurationService.ReadConfiguration("BelneVel.CodeGeneration") as CodeGenerationConfiguration); }
		}

		public ICommonResourceService2 CommonResourceService
		{
			get { return commonResourceService ?? (commonResourceService = ServiceProvider.GetService(typeof (ICommonResourceService2)) as ICommonResourceService2); }
		}

		public IAtomsServices AtomsServices
		{
			get { return atomsServices ?? (atomsServices = ServiceProvider.GetService(typeof (IAtomsServices)) as IAtomsServices); }
		}

		public ISyritiaConfigurationService ConfigurationService
		{
			get { return configurationService ?? (configurationService = ServiceProvider.GetService(typeof (ISyritiaConfigurationService)) as ISyritiaConfigurationService); }
		}

		public BuildContext Context { get; set; }

		public ExtensionManager ExtensionManager { get; private set; }

		public IObjectStore ObjectStore
		{
			get { return objectStore ?? (objectStore = ServiceProvider.GetService(typeof (IObjectStore)) as IObjectStore); }
		}

		public virtual int PrecentualWeight
		{
			get { return ExtensionManager.Count; }
		}

		public IServiceProvider ServiceProvider { get; private set; }

		public override string ToString()
		{
			return "Run code generators";
		}

		protected bool IsBuildInExtenion(IPlugInSource plugInSource)
		{
			if (Configuration == null)
			{
				return false;
			}

			// Matching uses the runtime type name of the plug-in source, without namespace; with
			// no configuration nothing counts as built in.
			string extensionName = plugInSource.GetType().Name;

			return Configuration.IsBuildInExtension(extensionName);
		}

		protected ITransformationProfile GetProfile(IBaseQueries baseQueries, IDeviceController controller)
		{
			var transformationProfile = new TransformationProfile(new UpdatableProfileSpecificEnvironment());

			// Without a controller the profile carries only its environment; no project, device or
			// strategy is set.
			if (controller == null)
			{
				return transformationProfile;
			}

			ISolution solution = ObjectStore.Solution;
			// Project metadata comes from the solution through its ISolutionInfoService
			// implementation; the cast throws if the solution does not implement it.
			ISolutionInfo solutionInfo = ((ISolutionInfoService)solution).GetMetadata(solution.ConnectionString);
			transformationProfile.Project = ProjectAccess.Instance.CreatetProjectInfo(solution.ConnectionString, solutionInfo);
			transformationProfile.Project.Path = null;
			transformationProfile.TargetDevice = controller;
			// A null or empty firmware version or controller type falls back to a fixed default
			// string.
			transformationProfile.ControllerVersion = string.IsNullOrEmpty(controller.FirmwareVersion) ? "5.5" : controller.FirmwareVersion;
			transformationProfile.ControllerType = string.IsNullOrEmpty(controller.ControllerType) ? "KRC2" : controller.ControllerType;
			transformationProfile.Strategy = baseQueries.GetStrategy();

			var baseQueriesProvider = new BaseQueriesProvider();
			// Publish is called last, once TargetDevice and Strategy are already on the profile.
			baseQueriesProvider.Publish(baseQueries, transformationProfile);

			return transformationProfile;
		}

		protected string Translate(string key)
		{
			if (CommonResourceService == null)
			{
				// Without the resource service, the untranslated key is returned as the text.
				return key;
			}

			return CommonResourceService.GetString(key);
		}
	}
}
