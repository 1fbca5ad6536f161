/*
 * Produces the user PDI file for Sunrise controllers. The constructor stores the application
 * environment and the bus synchronization. CreateUserPdiFile combines them with a
 * device-description repository into a UserPdiForSunrise and hands the actual generation to that
 * object.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.SafetyConfig.CodeGeneration;
using BelneVel.SafetyConfig.Common.Descriptions;
using BelneVel.SafetyConfig.Interfaces;

namespace BelneVel.SafetyConfig.WorkVisualImpl
{
	public class SafetyBusconfigGenerationServiceForSunrise : ISafetyBusconfigGenerationService
	{
		private readonly IBusSynchronization busSynchronization;
		private readonly ISafetyApplicationEnvironment safetyApplicationEnvironment;

		public SafetyBusconfigGenerationServiceForSunrise(
			ISafetyApplicationEnvironment safetyApplicationEnvironment,
			IBusSynchronization busSynchronization)
		{
			// Both dependencies are checked once here, so CreateUserPdiFile uses them without
			// further null checks.
			if (safetyApplicationEnvironment == null)
			{
				throw new ArgumentNullException("safetyApplicationEnvironment");
			}

			if (busSynchronization == null)
			{
				throw new ArgumentNullException("busSynchronization");
			}

			this.safetyApplicationEnvironment = safetyApplicationEnvironment;
			this.busSynchronization = busSynchronization;
		}

		/// <summary>
		/// Performs the code generation for the user pdi.
		/// </summary>
		/// <param name="controller">The controller.</param>
		/// <param name="previousBuildResults">The previous build results.</param>
		/// <param name="targetDirectory">The target directory.</param>
		public void CreateUserPdiFile(IDeviceController controller,
			IList<BelneVel.CodeGeneration.IBuildResult> previousBuildResults,
			string targetDirectory)
		{
			// The repository comes from a cache for the environment's device-description directory
			// and the current UI culture rather than being built anew on every call.
			IDeviceDescriptionRepository repository = DeviceDescriptionRepositoryCache.GetCachedRepository(
				safetyApplicationEnvironment.DeviceDescriptionBaseDirectory, CultureInfo.CurrentUICulture);

			string busDescriptionDirectory = safetyApplicationEnvironment.BusDescriptionDirectory;

			// A fresh generator is created for each call, so no generation state carries over
			// between controllers or builds.
			var userPdi = new UserPdiForSunrise(repository, busDescriptionDirectory, busSynchronization);

			userPdi.CreateUserPdi(controller, previousBuildResults, targetDirectory);
		}
	}
}
