/*
 * LINQ helpers over option package feature assignments that filter them by controller firmware
 * version, by contained feature and by feature subset, and sort them by priority. Each result is a
 * deferred query, so it is evaluated again with current feature states whenever it is enumerated.
 */
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.FeatureAccess;
using BelneVel.Atoms.Device;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.CoreUtil.Misc;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.BrisaLio.OptionPackages.FeaturesAccess.Extensions
{
    public static class FeaturesAssignmentCollectionExtensions
    {
        public static IEnumerable<OptionPackageFeaturesAssignment> FilterByControllerVersion(this IEnumerable<OptionPackageFeaturesAssignment> featuresAssignments, Version controllerVersion)
        {
            var rangeParser = new VersionRangeParser();
            // An assignment with no ControllerVersions text applies to every firmware version;
            // otherwise the parser decides whether the version falls inside the range text.
            return featuresAssignments.Where(ar => string.IsNullOrEmpty(ar.ControllerVersions) || rangeParser.IsInRange(controllerVersion, ar.ControllerVersions));
        }

        public static IEnumerable<OptionPackageFeaturesAssignment> GetContainingItems(this IEnumerable<OptionPackageFeaturesAssignment> featuresAssignments, LimitedAccessFeature limitedAccessFeature)
        {
            // Features are matched by Name only, so any feature object with an equal name counts.
            return featuresAssignments.Where(ar => ar.AssignedFeatures.Any(pf => pf.Name == limitedAccessFeature.Name));
        }

        public static IEnumerable<OptionPackageFeaturesAssignment> GetOverlaidItems(this IEnumerable<OptionPackageFeaturesAssignment> featuresAssignments, OptionPackageFeaturesAssignment featuresAssignment)
        {
            // Keeps the other assignments whose features are all contained in the given one's, so
            // an assignment with no features is always included.
            return featuresAssignments.Where(fa => fa != featuresAssignment && !fa.AssignedFeatures.Except(featuresAssignment.AssignedFeatures).Any());
        }

        /// <summary>
        /// Sorts first by the number of features in use (most first), then puts assignments whose
        /// option is installed ahead of the rest, then prefers fewer assigned features. For
        /// example, two assignments each with one feature in use rank the installed one first, and
        /// if both are installed the one with two features comes before the one with five.
        /// </summary>
        public static IEnumerable<OptionPackageFeaturesAssignment> Prioritize(this IEnumerable<OptionPackageFeaturesAssignment> featuresAssignments, IEnumerable<IOptionDescription> installedOptionDescriptions)
        {
            // The query is deferred, so the installed descriptions are converted again for each
            // assignment the sort compares.
            var installedOptionsData = installedOptionDescriptions.Select(od => od.ToOptionData());
            return featuresAssignments
                .OrderByDescending(ar => ar.AssignedFeatures.Count(f => f.IsInUse == true))
                .ThenByDescending(ar => installedOptionsData.ContainsOptionData(ar.OptionData.Name, ar.OptionData.Version.ToSystemVersion()))
                .ThenBy(ar => ar.AssignedFeatures.Count());
        }

        
        /// <summary>
        /// Uses the option's identifier as the name and its MinVersion, as text, as the version.
        /// </summary>
        private static OptionData ToOptionData(this IOptionDescription optionDescription)
        {
            return new OptionData(optionDescription.Identifier, optionDescription.MinVersion.ToString());
        }
    }
}
