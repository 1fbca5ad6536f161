/*
 * Compares the option references of a project with the option packages in the profiles returned by
 * the profile manager. A package matches a reference when its name equals the identifier and its
 * normalized version equals the normalized minimum version. GetMatchingProfiles keeps the profiles
 * that contain every reference, and GetExactMatchingProfiles narrows them to profiles with exactly
 * as many options as there are references. The comparison steps are protected virtual, so a
 * subclass can replace them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.DeploymentPackage.OptionPackage;
using BelneVel.DeploymentPackage.OptionPackage.OptionProfile;

namespace BelneVel.BrisaLio.OptionPackages.Logic.BestMatchingProfileInspection
{
    public class MatchingProfileChecker : IMatchingProfileChecker
    {
        private readonly IOptionProfileManager profileManager;

        public MatchingProfileChecker([NotNull] IOptionProfileManager profileManager)
        {
            this.profileManager = profileManager ?? throw new ArgumentNullException(nameof(profileManager));
        }

        public bool AreOptionsInstalled([NotNull] IEnumerable<IOptionDescription> optionsInProject)
        {
            if (optionsInProject == null)
            {
                throw new ArgumentNullException(nameof(optionsInProject));
            }

            // The options of all profiles are flattened, so the check passes when each project
            // option appears in some profile, not necessarily all in the same one.
            var allOptionPackages = profileManager.GetProfiles().AsList().SelectMany(profile => profile.Options);

            return AreOptionsInstalledProtected(optionsInProject, allOptionPackages);
        }

        public IEnumerable<ExtendedOptionProfile> GetMatchingProfiles([NotNull] IEnumerable<IOptionDescription> optionsInProject)
        {
            if (optionsInProject == null)
            {
                throw new ArgumentNullException(nameof(optionsInProject));
            }

            var activatableProfiles = profileManager.GetProfiles();
            var optionsReferencedInProject = optionsInProject.AsList();
            var optionsReferencedInProjectCount = optionsReferencedInProject.Count;

            // The count lets GetMatchingProfilesProtected skip, before the per-package comparison,
            // any profile that has fewer options than the project references.
            return GetMatchingProfilesProtected(activatableProfiles, optionsReferencedInProjectCount, optionsReferencedInProject);
        }

        public IEnumerable<ExtendedOptionProfile> GetExactMatchingProfiles([NotNull] IEnumerable<IOptionDescription> optionsInProject)
        {
            if (optionsInProject == null)
            {
                throw new ArgumentNullException(nameof(optionsInProject));
            }

            // Materialized once, so the same list feeds both the count and the matching call.
            var optionsReferencedInProject = optionsInProject.AsList();
            var optionsReferencedInProjectCount = optionsReferencedInProject.Count;

            // Example: for a project using A and B, profile {A,B} is kept and {A,B,C} is dropped
            // for having 3 options instead of 2. The Where is lazy over the list already built by
            // the matching step.
            return GetMatchingProfiles(optionsReferencedInProject).Where(x => x.Options.Count == optionsReferencedInProjectCount);
        }

        protected virtual bool AreOptionsInstalledProtected(IEnumerable<IOptionDescription> optionsInProject, IEnumerable<LandaliaOptionPackage> allOptionPackages)
        {
            return allOptionPackages.ContainsAllWithDifferentType(optionsInProject, (package, packageDescription) => package.Name == packageDescription.Identifier && package.Version.NormalizeVersion() == packageDescription.MinVersion.NormalizeVersion());
        }

        protected virtual IEnumerable<ExtendedOptionProfile> GetMatchingProfilesProtected(IEnumerable<ExtendedOptionProfile> activatableProfiles, int optionsReferencedInProjectCount, List<IOptionDescription> optionsReferencedInProject)
        {
            // ToList evaluates the match immediately, so later enumeration does not query the
            // profiles again.
            return activatableProfiles.Where(profile => profile.Options.Count >= optionsReferencedInProjectCount && profile.Options.ContainsAllWithDifferentType(optionsReferencedInProject, PackagesAreEqual)).ToList();
        }

        private static bool PackagesAreEqual(LandaliaOptionPackage package, IOptionDescription projectPackage)
        {
            return package.Name == projectPackage.Identifier && package.Version.NormalizeVersion() == projectPackage.MinVersion.NormalizeVersion();
        }
    }
}
