/*
 * Builds the safety controller's output files for one device controller during a platform build.
 * Process opens the external file provider and the SAF file helper, then fetches or creates the
 * controller's view model and clears a per-controller temp directory. It asks
 * GetSafetyBuildTargets for the targets that suit the firmware version. Each target builds into
 * that directory, and only non-null, successful results are added to the platform model. Services
 * such as the device description repository, object store and resource service come from the
 * handling component's site and are looked up when targets are chosen, not in the constructor.
 */
namespace BelneVel.SafetyConfig.WorkVisualImpl
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;
	using Syritia.Components;
	using Syritia.ObjectStore;
	using Atoms.Device;
	using AtomsServices.Interfaces;
	using AtomsServices.Interfaces.CodeGeneration;
	using CoreUtil.Attributes;
	using CoreUtil.Logging;
	using BelneVel.CodeGeneration;
	using BelneVel.Interfaces.Safety;
	using SafetyConfig.CodeGeneration;
	using CodeGenerationHelper = BelneVel.SafetyConfig.CodeGeneration.CodeGenerationHelper;
	using SafetyConfig.Common;
	using SafetyConfig.Common.Descriptions;
	using SafetyConfig.ViewModel.Interfaces;

	/// <summary>
	///   Responsible for creating the files for the safety control from the userData.
	/// </summary>
	[ExcludeFromAutomaticTest]
	public class SafetyConfigTransformer : ITransformer<IDeviceController, IPlatformModel>
	{
		private readonly IMessageLogger commonMessageLogger;
		private readonly IDataModelFactoryWorkVisual dataModelFactory;
		private readonly SafetyApplicationEnvironmentWorkVisual safetyApplicationEnvironment;
		private readonly IServiceProvider serviceProvider;
		private readonly SafetyConfigHandlingComponent handlingComponent;
		private readonly IMessageLogger workVisualMessageLogger;

		/// <summary>
		///   Initializes the members of the class.
		///   The services are taken from the site of the handling component.
		/// </summary>
		public SafetyConfigTransformer(SafetyConfigHandlingComponent handlingComponent)
		{
			// The site, both loggers and the environment are fixed here and shared by every
			// Process call. The data model factory gets the same environment instance that the
			// targets later receive.
			this.handlingComponent = handlingComponent;
			this.serviceProvider = handlingComponent.Site;
			this.commonMessageLogger = handlingComponent.CommonMessageLog;
			this.workVisualMessageLogger = handlingComponent.WorkVisualMessageLog;
			this.safetyApplicationEnvironment = new SafetyApplicationEnvironmentWorkVisual();
			this.dataModelFactory = new DataModelFactoryWorkVisual(this.serviceProvider, this.safetyApplicationEnvironment);
		}

		/// <summary>
		///   The main method for creating the files for the safety control.
		/// </summary>
		/// <param name="item">DeviceController Object</param>
		/// <param name="model">model contains the build targets</param>
		public void Process(IDeviceController item, IPlatformModel model)
		{
			using (SCHelpers.CreateBracket("Execute safety config builds"))
			{
				using (var externalFileProvider = CodeGenerationHelper.ExternalFileProvider.Instance.Initialize(this.serviceProvider))
				{
					using (CodeGenerationHelper.CodeGenerationHelperforSafFiles.Instance.Initialize(externalFileProvider))
					{
						var viewModel = this.handlingComponent.GetOrCreateViewModel(item);
						var targetDir = CreateEmptyCodeGenDirectory(item);

						// GetSafetyBuildTargets runs at once, saving the view model and choosing
						// the targets. Select and Where are lazy, so each Build runs only during
						// the foreach below, while both helpers opened above are still
						// initialized. A null or failed result is skipped without any message.
						var buildResults = this.GetSafetyBuildTargets(model.Profile.TargetDevice, viewModel)
							.Select(target => target.Build(item, model, targetDir))
							.Where(result => result != null && result.BuildSucceeded);

						foreach (var buildResult in buildResults)
						{
							// Each result is added as its own one-item list.
							model.AddBuildResults(new List<IBuildResult> { buildResult });
						}
					}
				}
			}
		}

		internal IEnumerable<ITarget> GetSafetyBuildTargets(IDeviceController controller, ISafetyConfigBaseVM viewModel)
		{
			// Unsaved edits are written first, so the targets build from the current data.
			if (viewModel.ValuesChanged)
			{
				viewModel.Save();
			}

			var list = new List<ITarget>(10);

			Version deviceFirmwareVersion;
			try
			{
				// Version parsing throws on a null, empty or malformed string. Any such failure is
				// traced and turned into a SafetyConfigException that carries the controller's
				// display name, or NotAvailableString when there is none.
				deviceFirmwareVersion = new Version(controller.FirmwareVersion);
			}
			catch (Exception)
			{
				SCHelpers.Trace.WriteLine("Invalid firmware version of device controller: " + controller.FirmwareVersion);
				throw new SafetyConfigException(
						SafetyConfigExceptionType.InvalidFirmwareVersion,
						controller.DisplayName ?? SafetyConfigConstants.NotAvailableString);
			}

			// For a major version below 8 no target is added and the empty list is returned, so
			// Process adds no results.
			if (deviceFirmwareVersion.Major >= 8)
			{
				var arbitraryVersion = new Version(8, 2);
				var version8_3 = new Version(8, 3);
				var version8_4 = new Version(8, 4);

				// Version(8, 2) has no build part, so "8.2.0" compares as greater and passes,
				// while "8.1.9" throws.
				if (deviceFirmwareVersion < arbitraryVersion)
				{
					throw new NotSupportedException("KSS versions below 8.2 are not longer supported!");
				}				

				var deviceDescriptionRepository = this.serviceProvider.GetService(typeof(IDeviceDescriptionRepository)) as IDeviceDescriptionRepository;
				if (deviceDescriptionRepository == null)
				{
					throw new ServiceNotFoundException("IDeviceDescriptionRepository");
				}

				// Unlike the other services this one is fetched without a check, so when it is
				// missing, null reaches UserPdiTarget.
				var busSync = this.serviceProvider.GetService(typeof(IBusSynchronization)) as IBusSynchronization;

				var userPdiTarget = new UserPdiTarget(deviceDescriptionRepository, this.safetyApplicationEnvironment.BusDescriptionDirectory, busSync);
				list.Add(userPdiTarget);
				
				var objectStore = this.serviceProvider.GetService(typeof(IObjectStore)) as IObjectStore;
				if (objectStore == null)
				{
					throw new ServiceNotFoundException("IObjectStore");
				}

				var networkTarget = new SafetyNetworkTarget(objectStore, deviceDescriptionRepository, this.safetyApplicationEnvironment.BusDescriptionDirectory);
				list.Add(networkTarget);

				var resourceService = this.serviceProvider.GetService(typeof(ICommonResourceService2)) as ICommonResourceService2;
				if (resourceService == null)
				{
					throw new ServiceNotFoundException("ICommonResourceService2");
				}

				var taskTarget = new SafetyControlParamTargetWorkVisual(
						resourceService,
						viewModel,
						this.dataModelFactory,
						this.safetyApplicationEnvironment,
						this.commonMessageLogger,
						this.workVisualMessageLogger,
						this.GetFileModelWrapper());

				list.Add(taskTarget);

				list.Add(new SafetyConfigInfoTarget());

				if (CipSafetyHelpers.CheckVersionForCipSafety(deviceFirmwareVersion))
				{
					// fixed device controller cip safety data
					list.Add(new CsTunidTarget());

					// profile specific cip safety data
					list.Add(new CsScidTarget(viewModel));
				}

				// Example: firmware "8.3.5" gets the user PDI, network, parameter, info, CRC file,
				// CRC info and motion driver INI targets. It also gets the two CIP safety targets
				// if CheckVersionForCipSafety accepts the version. Firmware "8.4" drops the motion
				// driver INI target, and "8.2" has no CRC file target.
				if (deviceFirmwareVersion >= version8_3)
				{
					list.Add(new CrcFileTarget());
				}

				var crcTarget = new CrcInfoFileTarget(this.dataModelFactory);
				list.Add(crcTarget);

				if (deviceFirmwareVersion < version8_4)
				{
					var motionDriverIniFileTarget = new MotionDriverIniFileTarget(objectStore, viewModel.CommonData);
					list.Add(motionDriverIniFileTarget);
				}
			}

			return list;
		}

		private static string CreateEmptyCodeGenDirectory(IDeviceController deviceController)
		{
			// The output lives at TempPath/SC-CodeGen/<controller name>. An existing folder for
			// the controller is deleted with all its contents first, so files from an earlier run
			// cannot end up in this build.
			var path = Path.Combine(ApplicationPaths.TempPath, "SC-CodeGen");
			if (!Directory.Exists(path))
			{
				Directory.CreateDirectory(path);
			}

			var targetDir = Path.Combine(path, deviceController.Name);
			if (Directory.Exists(targetDir))
			{
				Directory.Delete(targetDir, true);
			}

			Directory.CreateDirectory(targetDir);
			return targetDir;
		}

		private IFileModelWrapperProvider GetFileModelWrapper()
		{
			// Throws ServiceNotFoundException instead of returning null, so GetSafetyBuildTargets
			// stops before building the parameter target when the provider is missing.
			var collectionWrapper = this.serviceProvider.GetService(typeof(IFileModelWrapperProvider)) as IFileModelWrapperProvider;
			if (collectionWrapper == null)
			{
				throw new ServiceNotFoundException("IFileModelWrapperProvider");
			}

			return collectionWrapper;
		}
	}
}
