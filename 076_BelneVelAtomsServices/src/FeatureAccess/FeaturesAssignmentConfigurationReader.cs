/*
 * Reads two configuration sections through the configuration service taken from the service
 * provider and links them. ReadConfiguration first loads the limited access features and resolves
 * each one's dependencies. It then loads the option package assignments and attaches to each one
 * the features named in its comma-separated AssignedFeatureNames. A missing or wrongly typed
 * section gives an empty collection instead of null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syritia.Components;

namespace BelneVel.AtomsServices.FeatureAccess
{
	public class FeaturesAssignmentConfigurationReader
	{
		private readonly ISyritiaConfigurationService configurationService;
		private readonly IServiceProvider serviceProvider;

		public FeaturesAssignmentConfigurationReader(IServiceProvider serviceProvider)
		{
			this.serviceProvider = serviceProvider;
			// Resolved once here. If the provider does not supply the service, the field stays
			// null and both reads fail.
			configurationService = (ISyritiaConfigurationService)serviceProvider.GetService(typeof(ISyritiaConfigurationService));
		}

		public IEnumerable<OptionPackageFeaturesAssignment> ReadConfiguration()
		{
			ICollection<LimitedAccessFeature> limitedAccessFeatures = GetLimitedAccessFeatures();
			return GetOptionPackageFeaturesAssignments(limitedAccessFeatures);
		}

		private ICollection<LimitedAccessFeature> GetLimitedAccessFeatures()
		{
			var limitedAccessFeatures = ReadLimitedAccessFeaturesConfiguration();
			foreach (var limitedAccessFeature in limitedAccessFeatures)
			{
				limitedAccessFeature.ResolveDependencies(serviceProvider);
			}
			return limitedAccessFeatures;
		}

		private IEnumerable<OptionPackageFeaturesAssignment> GetOptionPackageFeaturesAssignments(ICollection<LimitedAccessFeature> limitedAccessFeatures)
		{
			var optionPackageFeaturesAssignments = ReadFeaturesAssignmentConfigurations();
			// Fills in the assignment objects inside the returned collection rather than building
			// new ones.
			foreach (var optionPackageFeaturesAssignment in optionPackageFeaturesAssignments)
			{
				// Trimmed, so "A, B" yields "A" and "B". The match is exact and case-sensitive.
				var assignedFeatureNames = from n in optionPackageFeaturesAssignment.AssignedFeatureNames.Split(',') select n.Trim();
				// Lazy query, run each time AssignedFeatures is enumerated. Names with no matching
				// feature are skipped, and a repeated name does not repeat a feature.
				optionPackageFeaturesAssignment.AssignedFeatures = from f in limitedAccessFeatures where assignedFeatureNames.Contains(f.Name) select f;
			}
			return optionPackageFeaturesAssignments;
		}

		private ICollection<OptionPackageFeaturesAssignment> ReadFeaturesAssignmentConfigurations()
		{
			var result = configurationService.ReadConfiguration("BelneVel.OptionPackageFeaturesAssignment") as OptionPackageFeaturesAssignment[];
			return result ?? new OptionPackageFeaturesAssignment[0];
		}

		private ICollection<LimitedAccessFeature> ReadLimitedAccessFeaturesConfiguration()
		{
			var configuration = configurationService.ReadConfiguration("BelneVel.LimitedAccessFeaturesConfiguration") as LimitedAccessFeaturesConfiguration;
			// ToList fixes the instances, so the features whose dependencies are resolved are the
			// same ones later linked to assignments.
			return configuration?.LimitedAccessFeatures.ToList() ?? new List<LimitedAccessFeature>();
		}
	}
}
