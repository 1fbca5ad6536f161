/*
 * Decides whether an option package may be deployed, checking it against the running WorkVisual
 * version and against the controllers of an opened project, and builds a readable reason when it
 * may not. Both public checks read the package's dependency list and split the listed version
 * ranges into supported and not-supported sets. They ask the injected validators whether a version
 * falls inside a range. A check passes when the relevant versions match the supported ranges and
 * none match a not-supported range. The message builders then list the failing controllers and the
 * sorted ranges through resource strings.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using JetBrains.Annotations;
using BelneVel.AFApplicationCore.Contracts;
using BelneVel.Contracts.DeviceInfo;
using BelneVel.Contracts.OptionPackage;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.DeploymentPackage;
using BelneVel.DeploymentPackage.OptionPackage;
using BelneVel.BrisaLio.Properties;

namespace BelneVel.BrisaLio.OptionPackages.Logic
{
    using Resources = BelneVel.BrisaLio.Properties.Resources;
    /// <summary>
    /// Holds no per-call state; every check reads only its arguments and the four services passed
    /// to the constructor.
    /// </summary>
    public class OptionCompatibilityChecker : IOptionCompatibilityChecker
    {
        #region Fields 
        /// <summary>
        /// Controller dependency identifiers. KRC stands for both the KSS and VSS controller types
        /// in CheckControllerCompatibility and in IsCompatibleWithKrc.
        /// </summary>
        private const string KrcControllerType = "KRC";
        private const string KssControllerType = "KSS";
        private const string VssControllerType = "VSS";
        /// <summary>
        /// Built from the enum member name and always compared ignoring case, so a dependency
        /// spelled "workvisual" in a package still matches.
        /// </summary>
        private static readonly string WorkVisualDependencyIdentifier = DependencyApplication.WorkVisual.ToString();
        
        private readonly IWorkVisualDependencyVersionValidator workVisualDependencyVersionValidator;
        private readonly IControllerDependencyVersionValidator controllerDependencyVersionValidator;
        private readonly IControllerVersionInfoProvider controllerVersionInfoProvider;
        private readonly IProductInfoProvider productInfoProvider;
        #endregion

        #region Constructor
        /// <summary>
        /// All four services are required; a null argument throws ArgumentNullException at
        /// construction rather than failing later inside a check.
        /// </summary>
        public OptionCompatibilityChecker(
            [NotNull] IControllerVersionInfoProvider controllerVersionInfoProvider,
            [NotNull] IProductInfoProvider productInfoProvider,
            [NotNull] IWorkVisualDependencyVersionValidator workVisualDependencyVersionValidator,
            [NotNull] IControllerDependencyVersionValidator controllerDependencyVersionValidator)
        {
            this.controllerVersionInfoProvider = controllerVersionInfoProvider ?? throw new ArgumentNullException(nameof(controllerVersionInfoProvider));
            this.productInfoProvider = productInfoProvider ?? throw new ArgumentNullException(nameof(productInfoProvider));
            this.workVisualDependencyVersionValidator = workVisualDependencyVersionValidator ?? throw new ArgumentNullException(nameof(workVisualDependencyVersionValidator));
            this.controllerDependencyVersionValidator = controllerDependencyVersionValidator ?? throw new ArgumentNullException(nameof(controllerDependencyVersionValidator));
        }
        #endregion
        #region Methods

        /// <summary>
        /// Determines if the given option package is compatible with the currently open work visual.
        /// </summary>
        /// <param name="optionPackage">Option package to verify for project compatibilities.</param>
        /// <param name="compatibilityMessage">If determined that option could not be deployed to current project, then holds information of why this is not possible.</param>
        /// <returns>True if this option can be deployed to the currently open work visual, otherwise false.</returns>
        public bool IsCompatibleWithCurrentWorkVisual([NotNull] LandaliaOptionPackage optionPackage,
            out string compatibilityMessage)
        {
            if (optionPackage == null)
            {
                throw new ArgumentNullException(nameof(optionPackage));
            }

            // The out parameter must be set before any return; null means no message because the
            // package is compatible.
            compatibilityMessage = null;

            // Only an application dependency named WorkVisual counts; if several exist, the first
            // in list order is used.
            Dependency workVisualDependency = optionPackage.OptionData.Dependencies.FirstOrDefault(
                x =>
                    x.DependencyType == DependencyType.Application &&
                    x.Identifier.Equals(WorkVisualDependencyIdentifier, StringComparison.InvariantCultureIgnoreCase));

            Version currentWorkVisualVersion = productInfoProvider.FullVersion;

            // A package that declares no WorkVisual dependency places no restriction on the
            // WorkVisual version.
            if (workVisualDependency == null)
            {
                return true;
            }

            // A WorkVisual dependency with an empty version list is also treated as unrestricted.
            if (!workVisualDependency.Versions.Any())
            {
                return true;
            }

            var versions = workVisualDependency.Versions;
            var workVisualSupportedVersions =
                versions.Where(x => x.IsSupported).ToArray();
            var workVisualNotSupportedVersions =
                versions.Where(x => !x.IsSupported).ToArray();

            bool isCompatible = false;
            // With no supported ranges listed, any version is accepted unless a not-supported
            // range below excludes it.
            if (!workVisualSupportedVersions.Any())
            {
                isCompatible = true;
            }
            else if (workVisualSupportedVersions.Any(x => CheckVersionForWorkVisual(currentWorkVisualVersion, x)))
            {
                isCompatible = true;
            }

            // A match in a not-supported range overrides a supported match. For example, if the
            // current version lies in both a supported range and a not-supported range,
            // isCompatible is true, isNotCompatible is true, and the method returns false.
            bool isNotCompatible = workVisualNotSupportedVersions.Any(x => CheckVersionForWorkVisual(currentWorkVisualVersion, x));

            if (isCompatible && !isNotCompatible)
            {
                return true;
            }

            // The message lists the current version together with the supported ranges, the
            // not-supported ranges, or both.
            compatibilityMessage = GetWorkVisualCompatibilityErrorMessage(workVisualSupportedVersions, workVisualNotSupportedVersions, currentWorkVisualVersion);

            return false;
        }

        /// <summary>
        /// Determines whether option is compatible with openeded project, meaning that option can be reinstalled to the project or it is already installed for the opened project.
        /// </summary>
        /// <param name="optionPackage">Option definition.</param>
        /// <param name="optionInProject">Option definition as it is installed in the project.</param>
        /// <param name="compatibilityMessage">If project is not compatible, contains reason.</param>
        /// <returns>true if project is compatible with open project, otherwise false.</returns>
        public bool IsCompatibleWithOpenedProject([NotNull] LandaliaOptionPackage optionPackage,
            [NotNull] OptionPackageInfo optionInProject, out string compatibilityMessage)
        {
            if (optionPackage == null)
            {
                throw new ArgumentNullException(nameof(optionPackage));
            }

            if (optionInProject == null)
            {
                throw new ArgumentNullException(nameof(optionInProject));
            }

            compatibilityMessage = null;

            // If no controller dependency is found, the package is accepted for the project
            // without looking at its controllers.
            Dependency controllerDependency = GetControllerDependency(optionPackage);

            if (controllerDependency == null)
            {
                return true;
            }

            // Materialised once, because it is enumerated several times by the type and range
            // checks.
            var krcVersionsInProjects = controllerVersionInfoProvider.GetControllersWithPackage(optionInProject).ToArray();

            // With no version ranges, only the controller type is compared, and
            // compatibilityMessage stays null even when this returns false.
            if (!controllerDependency.Versions.Any())
            {
                return IsCompatibleWithKrc(controllerDependency, krcVersionsInProjects);
            }

            var supportedControllerVersions = controllerDependency.Versions.Where(x => x.IsSupported).ToArray();
            var notSupportedControllerVersions =
                controllerDependency.Versions.Where(x => !x.IsSupported).ToArray();

            return CheckControllerCompatibility(out compatibilityMessage, controllerDependency,
                krcVersionsInProjects, supportedControllerVersions, notSupportedControllerVersions);
        }

        /// <summary>
        /// Computes two flags: every relevant project controller matches some supported range, and
        /// no relevant controller matches a not-supported range. The package is compatible only
        /// when the first is true and the second is false.
        /// </summary>
        private bool CheckControllerCompatibility(out string compatibilityMessage,
            Dependency controllerDependency, KrcVersionInfo[] krcVersionsInProjects,
            DependencyVersion[] supportedControllerVersions, DependencyVersion[] notSupportedControllerVersions)
        {
            // These defaults hold when the identifier equals none of the case labels exactly. The
            // switch compares case-sensitively, so such an identifier returns false with a message
            // built from empty data.
            bool krcMatchesSupported = false;
            bool controllerMatchesNotSupported = true;
            string productName = string.Empty;
            KrcVersionInfo[] notCompatibleVersions = Array.Empty<KrcVersionInfo>();

            switch (controllerDependency.Identifier)
            {
                case KssControllerType:
                    productName = KssControllerType;
                    // Collects KSS controllers that fall in no supported range. When
                    // supportedControllerVersions is empty, every KSS controller lands here, so
                    // any KSS controller in the project makes the package incompatible.
                    notCompatibleVersions = krcVersionsInProjects
                        .Where(x =>
                            !supportedControllerVersions.Any(dv => IsValidControllerVersion(x.Version, dv)) &&
                            x.KrcType == KrcType.KSS)
                        .ToArray();
                    krcMatchesSupported = !notCompatibleVersions.Any();
                    // Only KSS controllers are tested against the exclusions; VSS controllers in
                    // the same project are ignored in this branch.
                    controllerMatchesNotSupported = krcVersionsInProjects.Any(
                        x => notSupportedControllerVersions.Any(dv => IsValidControllerVersion(x.Version, dv))
                             && (x.KrcType == KrcType.KSS)
                    );
                    break;
                case VssControllerType:
                    productName = VssControllerType;
                    notCompatibleVersions = krcVersionsInProjects
                        .Where(x => !supportedControllerVersions.Any(dv => IsValidControllerVersion(x.Version, dv)) &&
                                    x.KrcType == KrcType.VSS)
                        .ToArray();
                    krcMatchesSupported = !notCompatibleVersions.Any();
                    controllerMatchesNotSupported = krcVersionsInProjects.Any(
                        x => notSupportedControllerVersions.Any(dv => IsValidControllerVersion(x.Version, dv))
                             && (x.KrcType == KrcType.VSS)
                    );
                    break;
                case KrcControllerType:
                    // KRC covers both controller types, so no type filter is applied below and the
                    // product label reads "KSS/VSS".
                    productName = KssControllerType + "/" + VssControllerType;
                    notCompatibleVersions = krcVersionsInProjects
                        .Where(x => !supportedControllerVersions.Any(dv => IsValidControllerVersion(x.Version, dv)))
                        .ToArray();
                    krcMatchesSupported = !notCompatibleVersions.Any();
                    controllerMatchesNotSupported = krcVersionsInProjects.Any(
                        x => notSupportedControllerVersions.Any(dv => IsValidControllerVersion(x.Version, dv))
                    );
                    break;
            }

            // Example: the project has KSS 8.6 and the package supports only KSS ranges above 8.7.
            // Then 8.6 is in notCompatibleVersions, krcMatchesSupported is false, and the result
            // is false even though no exclusion matched.
            bool isCompatibleWithOpenedProject = krcMatchesSupported && !controllerMatchesNotSupported;

            // Returns null when compatible, so callers see a message only on failure.
            compatibilityMessage = GetKrcCompatibilityMessage(isCompatibleWithOpenedProject, notCompatibleVersions,
                supportedControllerVersions, productName, notSupportedControllerVersions);

            return isCompatibleWithOpenedProject;
        }

        /// <summary>
        /// Gets controller dependency attribute from option package.
        /// </summary>
        /// <param name="optionPackage">Option for which dependency will be obtained.</param>
        /// <returns>Controller dependency if exists, otherwise null.</returns>
        [CanBeNull]
        private static Dependency GetControllerDependency(LandaliaOptionPackage optionPackage)
        {
            // Takes the first dependency that is either an application dependency other than
            // WorkVisual or one named KSS, VSS or KRC in any letter case. The order of the
            // dependency list decides which one is used.
            return optionPackage.OptionData.Dependencies.FirstOrDefault(x =>
                (x.DependencyType == DependencyType.Application && !x.Identifier.Equals(WorkVisualDependencyIdentifier, StringComparison.InvariantCultureIgnoreCase)) || x.Identifier.Equals(KssControllerType, StringComparison.InvariantCultureIgnoreCase) || x.Identifier.Equals(VssControllerType, StringComparison.InvariantCultureIgnoreCase) || x.Identifier.Equals(KrcControllerType, StringComparison.InvariantCultureIgnoreCase));
        }

        /// <summary>
        /// Creates human readable version range from versions list.
        /// </summary>
        /// <param name="versions">Versions on which human readable format will be calculated.</param>
        /// <param name="dependencyName">Name of the dependency.</param>
        /// <returns>Human readable name for the supplied versions.</returns>
        private static string GetHumanReadableVersionsList([NotNull] DependencyVersion[] versions, string dependencyName)
        {
            // An empty string here is what GetWorkVisualCompatibilityErrorMessage tests to choose
            // its message template.
            if (!versions.Any())
            {
                return string.Empty;
            }

            List<string> versionRangesForCompatibleProducts = new List<string>();
            // Ranges are sorted by their minimum version compared as Version values, so they print
            // in ascending order whatever their order in the package. Each range string is parsed
            // once for the sort key and again for formatting.
            foreach (DependencyVersion dependencyVersion in versions
                                                            .OrderBy(v => new Version(NuGetVersionParser.Parse(v.Version)
                                                                .MinimumVersion)))
            {
                var parsedDependencyVersion = NuGetVersionParser.Parse(dependencyVersion.Version);
                versionRangesForCompatibleProducts.Add(
                    parsedDependencyVersion.ToHumanReadableString(dependencyName));
            }

            // Each range becomes one human-readable phrase naming the dependency, and the phrases
            // are joined with ", ".
            return string.Join(", ", versionRangesForCompatibleProducts);
        }

        [CanBeNull]
        private static string GetKrcCompatibilityMessage(bool isCompatibleWithOpenedProject,
            IEnumerable<KrcVersionInfo> notCompatibleVersions, DependencyVersion[] supportedControllerVersions,
            string productName, DependencyVersion[] notSupportedControllerVersions)
        {
            if (isCompatibleWithOpenedProject)
            {
                return null;
            }

            // Each section that has data gets its own line, so the result ends with a line break.
            StringBuilder builder = new StringBuilder();
            if (notCompatibleVersions.Any())
            {
                // Only reached when at least one controller failed, which
                // GetNotCompatibleKrcVersionString requires before it trims its trailing
                // separator.
                string notCompatibleData = GetNotCompatibleKrcVersionString(notCompatibleVersions);
                builder.AppendLine(Resources.NotCompatibleWithController + " " + notCompatibleData);
            }

            if (supportedControllerVersions.Any())
            {
                builder.AppendLine(Resources.SupportedControllerVersions + " " +
                                   GetHumanReadableVersionsList(supportedControllerVersions, productName));
            }

            if (notSupportedControllerVersions.Any())
            {
                builder.AppendLine(Resources.NotSupportedControllerVersions + " " +
                                   GetHumanReadableVersionsList(notSupportedControllerVersions, productName));
            }

            return builder.ToString();
        }

        /// <summary>
        /// Maps the KSS or VSS identifier to the controller type, ignoring case; any other
        /// identifier, including KRC, throws InvalidOperationException.
        /// </summary>
        private static KrcType GetKrcType(string controllerTypeString)
        {
            if (controllerTypeString.Equals(KssControllerType, StringComparison.InvariantCultureIgnoreCase))
            {
                return KrcType.KSS;
            }

            if (controllerTypeString.Equals(VssControllerType, StringComparison.InvariantCultureIgnoreCase))
            {
                return KrcType.VSS;
            }

            throw new InvalidOperationException("Unknown controller type.");
        }

        private static string GetNotCompatibleKrcVersionString(IEnumerable<KrcVersionInfo> notCompatibleVersions)
        {
            StringBuilder sb = new StringBuilder();
            foreach (KrcVersionInfo krcVersionInfo in notCompatibleVersions)
            {
                // Each controller adds its upper-cased type and version, for example two
                // controllers give "KSS (8.6.1), VSS (8.5.0), " before trimming.
                sb.Append(string.Format("{0} ({1}), ", krcVersionInfo.KrcType.ToString().ToUpper(CultureInfo.CurrentCulture), krcVersionInfo.Version));
            }

            string result = sb.ToString();
            // Drops the final ", ". This relies on at least one controller being present, since
            // with none the string is empty and Remove gets a negative index.
            return result.Remove(result.Length - 2);
        }

        private static string GetWorkVisualCompatibilityErrorMessage([NotNull] DependencyVersion[] supportedVersions,
            [NotNull] DependencyVersion[] notSupportedVersions,
            [NotNull] Version currentWorkVisualVersion)
        {
            string supportedVersionsString = GetHumanReadableVersionsList(supportedVersions, WorkVisualDependencyIdentifier);
            string notSupportedVersionsString = GetHumanReadableVersionsList(notSupportedVersions, WorkVisualDependencyIdentifier);

            string message;
            // The current version is normalised and printed with three fields, for example 6.0.0.
            string workVisualVersion =
                currentWorkVisualVersion.NormalizeVersion().ToString(3);
            // An empty supported list selects the message that names only excluded ranges. An
            // empty not-supported list selects the one naming only supported ranges. Otherwise
            // both are shown.
            if (string.IsNullOrEmpty(supportedVersionsString))
            {
                message = string.Format(
                    Resources.WorkVisualOnlyNotCompatibleMessage,
                    workVisualVersion,
                    notSupportedVersionsString);
            }
            else if (string.IsNullOrEmpty(notSupportedVersionsString))
            {
                message = string.Format(
                    Resources.WorkVisualOnlyCompatibleMessage,
                    workVisualVersion,
                    supportedVersionsString);
            }
            else
            {
                message = string.Format(
                    Resources.WorkVisualBothCompatiblesMessage,
                    workVisualVersion,
                    supportedVersionsString,
                    notSupportedVersionsString);
            }

            return message;
        }

        private static bool IsCompatibleWithKrc(Dependency controllerDependency,
            KrcVersionInfo[] krcVersionsInProjects)
        {
            // A KRC identifier accepts every controller type. Otherwise every project controller
            // must have the identifier's type. With no controllers All returns true without
            // calling GetKrcType, so an unknown identifier throws only when controllers exist.
            return controllerDependency.Identifier.Equals(KrcControllerType, StringComparison.InvariantCultureIgnoreCase) ||
                   krcVersionsInProjects.All(x => x.KrcType == GetKrcType(controllerDependency.Identifier));
        }

        /// <summary>
        /// Passes the range first and the version second, matching the validator's parameter order.
        /// </summary>
        private bool CheckVersionForWorkVisual(Version currentWorkVisualVersion, DependencyVersion dependencyVersion)
        {
            return workVisualDependencyVersionValidator.IsValidVersion(dependencyVersion, currentWorkVisualVersion);
        }

        /// <summary>
        /// Same order as CheckVersionForWorkVisual; all controller range checks in
        /// CheckControllerCompatibility go through here.
        /// </summary>
        private bool IsValidControllerVersion(Version currentControllerVersion,
            DependencyVersion dependencyVersion)
        {
            return controllerDependencyVersionValidator.IsValidVersion(dependencyVersion, currentControllerVersion);
        }
        #endregion
    }
}
