/*
 * Builds the user PDI safety file for the target controller. It checks the primary controller
 * configuration against the device and synchronizes the bus when a synchronizer is given. It then
 * loads the user bus configuration through a BusDescriptionMediator and writes it with
 * BusPdiGenerator to a uniquely named file. The result carries a manifest that installs the file
 * as USERPDI.SAF in the default safety path.
 */
using System;
using System.IO;
using BelneVel.Atoms;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.Atoms.Device;
using BelneVel.CodeGeneration;
using BelneVel.CoreUtil.Attributes;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.Common.Descriptions;
using BelneVel.SafetyConfig.Common.UserPdiSaf;
using Action = BelneVel.DeploymentPackage.Action;

namespace BelneVel.SafetyConfig.CodeGeneration
{
	/// <summary>
	/// Builds the "user pdi" (pdi for user ) part of safety relevant i/o data
	/// </summary>
	internal class UserPdiTarget : SafetyBusMediatorTarget
	{
		/// <summary>
		/// busSynchronization may be null; the description directory must be non-empty.
		/// </summary>
		public UserPdiTarget(IDeviceDescriptionRepository deviceDescriptionRepository, string busDescriptionFileDirectory,
			[CanBeNull]IBusSynchronization busSynchronization)
		{
			if (deviceDescriptionRepository == null)
				throw new ArgumentNullException("deviceDescriptionRepository");
			if (busDescriptionFileDirectory == null)
				throw new ArgumentNullException("busDescriptionFileDirectory");
			if (busDescriptionFileDirectory.Length == 0)
				throw new ArgumentException("The string for 'busDescriptionFileDirectory' is empty.");

			this.deviceDescriptionRepository = deviceDescriptionRepository;
			this.busDescriptionFileDirectory = busDescriptionFileDirectory;
			this.busSynchronization = busSynchronization;
		}

		[ExcludeFromAutomaticTest]//controller dependent test
		public override IBuildResult Build(object item, IPlatformModel model, string outputDirectory)
		{
			using (SCHelpers.CreateBracket("Build USERPDI.SAF (UserPdiTarget)"))
			{
				IFieldBusNode primaryNode;
				// The firmware string must parse as a Version, so it needs at least major and
				// minor parts.
				var version = new Version(model.Profile.TargetDevice.FirmwareVersion);
				if (!Krc4PrimaryControllerMatch.Krc4PrimaryMatchesController(model.Profile.TargetDevice, out primaryNode))
				{
					// Example: a mismatch on firmware 8.4 or 8.1 reports an invalid primary
					// configuration, while 8.2 or 8.3 reports an invalid safety interface; both
					// cancel the build.
					if (version.Minor == 4 || version.Minor < 2)
					{
						throw new CancelException(new SafetyConfigException(SafetyConfigExceptionType.InvalidKRC4PrimaryConfiguration));
					}

					throw new CancelException(new SafetyConfigException(SafetyConfigExceptionType.InvalidKRC4PrimarySafetyInterface));
				}

				string destFileName = CreateUniqueFilePath(outputDirectory, "USERPDI.SAF");
				ExternalFileManifest manifest = CreateSafetyPackageElementManifest(Path.Combine(SafetyTarget.DefaultSafetyPath, "USERPDI.SAF"));
				// Below firmware 8.3 the manifest asks the controller to create the file instead
				// of copying it.
				if (!SCHelpers.MatchesMinimumVersion(model.Profile.TargetDevice.FirmwareVersion, new Version(8, 3)))
					manifest.Action = Action.create.ToString();
				if (this.busSynchronization != null)
					this.busSynchronization.Synchronize();
				var provider =
					new BelneVel.SafetyBusconfigService.Infrastructure.SafetyBusDescription.SafetyBusDescriptionProvider(busDescriptionFileDirectory, version);
				var mediator = new BusDescriptionMediator(provider, deviceDescriptionRepository, model.Profile.TargetDevice);
				try
				{
					// Model is set before the load that calls back into GetBusConfig.
					Model = model;
					var data = mediator.LoadUserBusConfiguration(GetBusConfig);
					using (FileStream fs = new FileStream(destFileName, FileMode.Create, FileAccess.Write))
					{
						BusPdiGenerator.Write(fs, data, version);
					}
				}
				catch(Exception ex)
				{
					SCHelpers.Trace.WriteException(ex, true);
					throw new SafetyConfigException(SafetyConfigExceptionType.BusConfigGenerationFailed, ex,
						model.Profile.TargetDevice.DisplayName);
				}
				return new BuildResult(true, destFileName, manifest);
			}
		}

	    private readonly string busDescriptionFileDirectory;
		private readonly IBusSynchronization busSynchronization;
	    private readonly IDeviceDescriptionRepository deviceDescriptionRepository;
	}


}
