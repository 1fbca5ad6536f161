/*
 * Builds, for one controller, the ordered lists of code-generation actions and the action that
 * writes their results out. GetPreBuildSteps returns actions that gather and update domain
 * objects: the local controller, team members, machines, bases, tools, safety relations,
 * semaphores and workspace restore. GetBuildSteps returns actions that write variables into models
 * of $config.dat, $custom.dat and $option.dat, and actions that produce whole XML files. Each .dat
 * model is loaded through GetModel, which first seeds the file from a default if the controller
 * lacks it. Services are fetched lazily from the service provider and cached in fields. The
 * whole-file actions share one results queue, which the action from GetPersistAction later reads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syritia.Archive;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.UIFramework;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.Interfaces.CodeGeneration;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.CodeGeneration;
using BelneVel.DeploymentPackage;
using BelneVel.Krl;
using BelneVel.Krl.CodeGeneration;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.ProjectAnalysis;
using BelneVel.RoboTeam.CodeGeneration.Actions.ConfigDat;
using BelneVel.RoboTeam.CodeGeneration.Actions.CustomDat;
using BelneVel.RoboTeam.CodeGeneration.Actions.PreBuildSteps;
using BelneVel.RoboTeam.CodeGeneration.ControllerModel;
using BelneVel.RoboTeam.CodeGeneration.Helper;
using BelneVel.RoboTeam.DataAccess;
using BelneVel.RoboTeam.FileModel;
using BelneVel.RoboTeam.Interfaces;
using Path = System.IO.Path;
using Version = System.Version;

namespace BelneVel.RoboTeam.CodeGeneration.Actions
{
	public class ActionFactory
	{
		/// <summary>
		/// Controller whose files are generated; passed to service lookups, file-existence checks
		/// and file-model requests.
		/// </summary>
		private readonly IDeviceController controller;

	    /// <summary>
	    /// Compared against 8.3 and 8.5 to choose which steps run and which providers are used.
	    /// </summary>
	    private readonly Version controllerVersion;

		private readonly IFileModelFactory fileModelFactory;

		private readonly IPlatformModel platformModel;

		private readonly IRoboTeamIpHandler roboTeamIpHandler;

		private readonly IServiceProvider serviceProvider;

		private IAtomsServices atomsServices;

		private IDefaultFileProvider defaultFileProvider;

		private IExternalFileProvider externalFileProvider;

		private IFileModelWrapperProvider fileModelWrapperProvider;

		private IMadaServices madaServices;

		private IObjectStore objectStore;

		/// <summary>
		/// Shared queue of intermediate build results, created on first access through
		/// BuildResults.
		/// </summary>
		private Queue results;

		public ActionFactory
            (IDeviceController controller, IPlatformModel platformModel, IRoboTeamIpHandler roboTeamIpHandler, IServiceProvider serviceProvider, IFileModelFactory fileModelFactory, Version controllerVersion)
		{
			this.controller = controller;
			this.platformModel = platformModel;
			this.roboTeamIpHandler = roboTeamIpHandler;
			this.serviceProvider = serviceProvider;
			this.fileModelFactory = fileModelFactory;
		    this.controllerVersion = controllerVersion;
        }

		public IDefaultFileProvider DefaultFileProvider
		{
			// Each lazy property fetches its service on first access and reuses the cached field
			// afterwards.
			get { return defaultFileProvider ?? (defaultFileProvider = serviceProvider.GetServiceSafe<IDefaultFileProvider>()); }
		}

		public IExternalFileProvider ExternalFileProvider
		{
			get { return externalFileProvider ?? (externalFileProvider = serviceProvider.GetServiceSafe<IExternalFileProvider>()); }
		}

		private IAtomsServices AtomsServices
		{
			get { return atomsServices ?? (atomsServices = serviceProvider.GetServiceSafe<IAtomsServices>()); }
		}

		private Queue BuildResults
		{
			// GetPersistAction passes the field itself, not this property, so the persist action
			// only sees a queue once GetBuildSteps has been enumerated as far as
			// ConnectionChainGenerationAction.
			get { return results ?? (results = new Queue()); }
		}

		private IFileModelWrapperProvider FileModelWrapperProvider
		{
			get { return fileModelWrapperProvider ?? (fileModelWrapperProvider = serviceProvider.GetServiceSafe<IFileModelWrapperProvider>()); }
		}

		private bool HigherOrEqual83
		{
            // True for 8.3 and every later version, for example 8.3, 8.3.1 or 9.0; 8.2 gives
            // false.
            get { return (controllerVersion >= new Version(8, 3)); }		    
		}

		private bool HigherOrEqual85
		{
            get { return (controllerVersion >= new Version(8, 5)); }
		}

		private IMadaServices MadaServices
		{
			// Obtained from a factory for this specific controller rather than straight from the
			// service provider.
			get { return madaServices ?? (madaServices = serviceProvider.GetServiceSafe<IMadaServicesFactory>().GetMadaServices(controller)); }
		}

		private IEnumerable<NameBuildingStrategy> NamebuildingStrategies
		{
			get
			{
				// Read again on every access, with no caching; a missing service, or a
				// configuration that is not a NameBuildingStrategy array, yields an empty array.
				var configService = serviceProvider.GetService(typeof (ISyritiaConfigurationService)) as ISyritiaConfigurationService;
				return configService != null ? configService.ReadConfiguration("BelneVel.Roboteam.Namebuilding") as NameBuildingStrategy[] ?? new NameBuildingStrategy[0] : new NameBuildingStrategy[0];
			}
		}

		private IObjectStore ObjectStore
		{
			get { return objectStore ?? (objectStore = serviceProvider.GetServiceSafe<IObjectStore>()); }
		}

		public IEnumerable<ICodeGenerationAction> GetBuildSteps()
		{
			// Tool entries are generated only for controllers below 8.3 that belong to a team.
			var toolGenerationEnabled = !HigherOrEqual83 && controller.Team != null;
			// GetModel seeds a missing file from its default before the model is loaded, so each
			// provider wraps an existing file.
			var configDat = new VariableProvider(GetModel("KRC:\\R1\\System\\$config.dat"));
			var customDat = new VariableProvider(GetModel("KRC:\\STEU\\Mada\\$custom.dat"));
			if (toolGenerationEnabled)
			{
				yield return new CreateLocalMachinesEntriesAction(configDat);
				yield return new CreateRoboTeamMachinesEntriesAction(configDat);
			}
			// Name validation runs only for team members on 8.5 or later.
			if (controller.Team != null && HigherOrEqual85)
			{
			    yield return new NameValidationAction();
			}
			yield return new FrameGenerationAction(configDat, toolGenerationEnabled);
			yield return new LinkFramesAction(configDat, toolGenerationEnabled);
			yield return new CoopKrcGenerationAction(customDat);
			yield return new CustomDatPrimitivesGenerationAction(customDat);
			yield return new WorkspacesGenerationAction(customDat);
			// The module is passed alongside its variable provider so the action can also delete
			// variables from it.
			var optionDat = GetModel("KRC:\\Steu\\Mada\\$option.dat");
			yield return new OptionDatGenerationAction(new VariableProvider(optionDat), optionDat);
			// Each whole-file action gets a synchronized wrapper around the same underlying queue,
			// so all their results land in one queue.
			yield return new ConnectionChainGenerationAction(fileModelFactory.GetFileModel<ConnectionChain>(controller), Queue.Synchronized(BuildResults));
			yield return new KnetGenerationAction(fileModelFactory.GetFileModel<IKnetModel>(controller), Queue.Synchronized(BuildResults));
			yield return new SysBusDriverActivationAction(fileModelFactory.GetFileModel<ModuleList>(controller), Queue.Synchronized(BuildResults));
			yield return new SysBusDriverConfigurationAction(fileModelFactory.GetFileModel<SysBusDriver>(controller), Queue.Synchronized(BuildResults));
			yield return new TimeSyncActivationAction(fileModelFactory.GetFileModel<ModuleList>(controller), Queue.Synchronized(BuildResults));
			yield return new TimeSyncMasterActivationAction(fileModelFactory.GetFileModel<TimeSync>(controller), Queue.Synchronized(BuildResults));
			yield return new TimeSyncBaseGenerationAction(DefaultFileProvider, Queue.Synchronized(BuildResults));
		}

		public ICodeGenerationAction GetPersistAction()
		{
			// Hands over the raw results field, which stays null until BuildResults has been read.
			return new PersistAction(results, platformModel);
		}

		public IEnumerable<ICodeGenerationAction> GetPreBuildSteps()
		{
			var controllerFacade = new ControllerFacade(roboTeamIpHandler);
			var safetyFacade = new SafetyFacade();
			var domainObjectProvider = new DomainObjectProvider(ObjectStore, this.AtomsServices.TheCell);
			// Below 8.3 the name provider is built with true; from 8.3 on it is built with false.
			IDomainObjectNameProvider defaultNameProvider = new DefaultDomainObjectNameProvider(!HigherOrEqual83);
			IMachineDescriptionProvider machineDescriptionProvider;
			// Machine descriptions come from DescriptionProvider82 below 8.3, and from the
			// controller's Mada services from 8.3 on.
			if (!HigherOrEqual83)
			{
				machineDescriptionProvider = new DescriptionProvider82();
			}
			else
			{
				machineDescriptionProvider = new DescriptionProvider83(MadaServices);
			}
			var roboTeamMachinesService = new RoboTeamMachinesService(defaultNameProvider, domainObjectProvider, machineDescriptionProvider);
			var controllerPropertiesAccessor = new PropertiesAccessor(controller, ObjectStore);
			var framesProvider = new FramesProvider();
			var linkedFrameNameProvider = new LinkedFrameNameProvider(NamebuildingStrategies);
			yield return new AddLocalControllerAction(controller, defaultNameProvider, controllerFacade, safetyFacade);
			yield return new AddTeamMembersAction(defaultNameProvider, controllerFacade, safetyFacade, serviceProvider.GetService<ICooperationManager>());
			yield return new AddMachinesAction(roboTeamMachinesService, new MeasurementDataAccessor(controllerPropertiesAccessor, domainObjectProvider));
			// Bases and tools each get their own VariableProvider, and each GetModel call repeats
			// the existence check for $config.dat.
			yield return new GatherBasesAction(domainObjectProvider, new VariableProvider(GetModel("KRC:\\R1\\System\\$config.dat")));
			yield return new GatherToolsAction(domainObjectProvider, new VariableProvider(GetModel("KRC:\\R1\\System\\$config.dat")));
			yield return new UpdateBasesAction(framesProvider, domainObjectProvider, linkedFrameNameProvider);
			yield return new UpdateToolsAction(framesProvider, domainObjectProvider, linkedFrameNameProvider);
			yield return new InitSafetyRelationsAction(safetyFacade);
			yield return new CreateSafetyPathsAction();
			// Semaphore names always use a provider built with true, whatever the firmware
			// version.
			var semaphoreNameProvider = new DefaultDomainObjectNameProvider(true);
			yield return new AddSemaphoresAction(semaphoreNameProvider);
			var teamDataProvider = controller.Team;
			// The team may be null here, since the build steps test controller.Team for null.
			yield return new SetWorkSpaceRestoreAction(teamDataProvider);
		}

		private void EnsureDatFileExists(string externalFilePath, string defaultFilePath, ExternalFileAdditionType additionType)
		{
			// An existing file is left untouched; only a missing file is seeded from a default.
			if (ExternalFileProvider.FileExists(controller, externalFilePath))
			{
				return;
			}
			var stream = DefaultFileProvider.GetDefaultFile(defaultFilePath, controller.ControllerType, controller.FirmwareVersion);
			AddExternalFile(externalFilePath, additionType, stream);
		}

		private void EnsureDatFileExists(string externalFilePath, string defaultFilePath, string alternativeDefaultFilePath, ExternalFileAdditionType additionType)
		{
			if (ExternalFileProvider.FileExists(controller, externalFilePath))
			{
				return;
			}
			// When the first default path yields null, the alternative default path is tried.
			var stream = DefaultFileProvider.GetDefaultFile(defaultFilePath, controller.ControllerType, controller.FirmwareVersion) ??
			             DefaultFileProvider.GetDefaultFile(alternativeDefaultFilePath, controller.ControllerType, controller.FirmwareVersion);
			AddExternalFile(externalFilePath, additionType, stream);
		}

		private void AddExternalFile(string externalFile, ExternalFileAdditionType additionType, System.IO.Stream stream)
		{
			// The archive name drops the drive colon, so "KRC:\\R1\\System\\$config.dat" becomes
			// "KRC\\R1\\System\\$config.dat", while the manifest and the command keep the original
			// path.
			var archiveFile = ExternalFilesUtilities.CreateArchiveFile(ObjectStore, externalFile.Replace("KRC:", "KRC"), controller, false);
			ExternalFilesUtilities.CopyFiles(stream, archiveFile);
			var externalFileCommand = new AddExternalFileCommand(ObjectStore);
			var externalFileManifest = new ExternalFileManifest("Mada", "Copy", externalFile, "None", "None", null, additionType);
			externalFileCommand.Execute(controller, externalFileManifest, archiveFile, externalFile);
		}

		private KrlModuleModelWrapper GetModel(string filePath)
		{
			// Only these three exact strings trigger seeding, and the comparison is
			// case-sensitive, so "KRC:\\STEU\\Mada" and "KRC:\\Steu\\Mada" must match the callers'
			// spelling; any other path is loaded without a check.
			if (filePath == "KRC:\\R1\\System\\$config.dat")
			{
				EnsureDatFileExists("KRC:\\R1\\System\\$config.dat", "KRC:\\R1\\System\\$config.dat", ExternalFileAdditionType.Development);
			}
			else if (filePath == "KRC:\\STEU\\Mada\\$custom.dat")
			{
				EnsureDatFileExists("KRC:\\STEU\\Mada\\$custom.dat", "INTERNAT\\KRCSETUP\\KRC\\ROBOTER\\KRC\\STEU\\Mada\\$custom.dat", "INTERNAT\\MADA\\KRC4\\COMMON_FILES\\Steu\\$custom.dat", ExternalFileAdditionType.Mada);
			}
			else if (filePath == "KRC:\\Steu\\Mada\\$option.dat")
			{
				EnsureDatFileExists("KRC:\\Steu\\Mada\\$option.dat", "INTERNAT\\KRCSETUP\\KRC\\ROBOTER\\KRC\\STEU\\Mada\\$option.dat", "INTERNAT\\MADA\\KRC4\\COMMON_FILES\\Steu\\$option.dat", ExternalFileAdditionType.Mada);
			}
			// The "as" cast returns null if the provider returns some other model type.
			return FileModelWrapperProvider.GetFileModel<KrlModuleModelWrapper>(controller, filePath, true) as KrlModuleModelWrapper;
		}
	}
}
