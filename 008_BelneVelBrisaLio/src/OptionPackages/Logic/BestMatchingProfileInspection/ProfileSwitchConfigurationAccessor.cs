using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Syritia.Components;
using JetBrains.Annotations;
using BelneVel.CoreUtil.Validation;
using BelneVel.DeploymentPackage.OptionPackage;
using BelneVel.DeploymentPackage.OptionPackage.RepositoryManagement;
using BelneVel.CoreUtil.ExtensionMethods;

namespace BelneVel.BrisaLio.OptionPackages.Logic.BestMatchingProfileInspection
{
    /// <summary>
    /// Describes the configuration for the profile switch feature.
    /// </summary>
    /// <seealso cref="Syritia.Components.SyritiaComponentConfiguration" />
    public class ProfileSwitchConfiguration : SyritiaComponentConfiguration
    {
        /// <summary>
        /// The name of the section inside the configuration file.
        /// </summary>
        public static readonly string SectionName = "BelneVel.ProfileHandling";

        /// <summary>
        /// Gets or sets a value indicating whether to create dynamic profile automatically.
        /// </summary>
        /// <value>
        ///   <c>true</c> if create dynamic profile automatically; otherwise, <c>false</c>.
        /// </value>
        [XmlAttribute]
        public bool CreateDynamicProfileAutomatically { get; set; }

        /// <summary>
        ///   <const>FinishProfileCreationAfterRestart</const>
        ///   switch to enable or disable if product need finish the profile management after restart
        /// </summary>
        [XmlAttribute]
        public bool FinishProfileCreationAfterRestart { get; set; }

        /// <summary>
        ///   <const>IsAutomaticActivationEnabled</const>
        ///   switch to enable or disable if product switches profiles automatically.
        /// </summary>
        [XmlAttribute]
        public bool IsAutomaticActivationEnabled { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is automatic on demand profile creation enabled.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is automatic on demand profile creation enabled; otherwise, <c>false</c>.
        /// </value>
        [XmlAttribute]
        public bool IsAutomaticOnDemandProfileCreationEnabled { get; set; }

        /// <summary>
        ///   <const>IsBestProfileInspectionDisabled</const>
        ///   First use of the new feature set to false after first run, set to true.
        ///   Settings from the SYRITIA-settings-tool is relevant.
        /// </summary>
        [XmlAttribute]
        public bool IsBestProfileInspectionDisabled { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is dynamic profile creation automatic.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is dynamic profile creation automatic; otherwise, <c>false</c>.
        /// </value>
        [XmlIgnore]
        public bool IsDynamicProfileCreationAutomatic { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether NEW END USER PARAMETER: Surpress Dialog once; only available via SYRITIA-Properties change tool.
        /// </summary>
        /// <value>
        ///   <c>true</c> if not show dialog; otherwise, <c>false</c>.
        /// </value>
        [XmlAttribute]
        public bool NotShowDialogOnce { get; set; }

        /// <summary>
        /// Gets or sets the repositories.
        /// </summary>
        /// <value>
        /// The repositories.
        /// </value>
        public List<OptionPackageRepositoryInfo> Repositories { get; set; }

        /// <summary>
        /// Gets or sets the update strategy.
        /// </summary>
        /// <value>
        /// The update strategy.
        /// </value>
        [XmlAttribute]
        public OnDemandOptionPackageUpdateStrategy UpdateStrategy { get; set; }
    }

    /// <summary>
    /// Implementation of <see cref="IProfileSwitchConfigurationAccessor"/>. Provides all methods to access the <see cref="ProfileSwitchConfiguration"/>.
    /// </summary>
    /// <seealso cref="IProfileSwitchConfigurationAccessor"/>
    public class ProfileSwitchConfigurationAccessor : IProfileSwitchConfigurationAccessor
    {
        /// <summary>
        /// Stores the component configuration service.
        /// </summary>
        [NotNull] private readonly ISyritiaConfigurationService syritiaConfigurationService;

        /// <summary>
        /// Stores the repository location analyzer
        /// </summary>
        [NotNull] private readonly IRepositoryLocationAnalyzer repositoryLocationAnalyzer;

        /// <summary>
        /// Stores the UNC path validator.
        /// </summary>
        [NotNull] private readonly IUncPathValidator uncPathValidator;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProfileSwitchConfigurationAccessor" /> class.
        /// </summary>
        /// <param name="syritiaConfigurationService">The SYRITIA configuration service.</param>
        /// <param name="repositoryLocationAnalyzer">The repository location analyzer.</param>
        /// <param name="uncPathValidator">The unc path validator.</param>
        /// <exception cref="System.ArgumentNullException">
        /// The syritiaConfigurationService of the project is null.
        /// or
        /// The repositoryLocationAnalyzer of the project is null.
        /// or
        /// The uncPathValidator of the project is null.
        /// </exception>
        public ProfileSwitchConfigurationAccessor(
            [NotNull] ISyritiaConfigurationService syritiaConfigurationService,
            [NotNull] IRepositoryLocationAnalyzer repositoryLocationAnalyzer,
            [NotNull] IUncPathValidator uncPathValidator)
        {
            this.syritiaConfigurationService = syritiaConfigurationService ?? throw new ArgumentNullException(nameof(syritiaConfigurationService));
            this.repositoryLocationAnalyzer = repositoryLocationAnalyzer ?? throw new ArgumentNullException(nameof(repositoryLocationAnalyzer));
            this.uncPathValidator = uncPathValidator ?? throw new ArgumentNullException(nameof(uncPathValidator));
        }

        /// <summary>
        /// Gets the profile switch configuration.
        /// </summary>
        /// <returns>An instance of <see cref="ProfileSwitchConfiguration"/> which contains the read configuration data.</returns>
        public ProfileSwitchConfiguration GetConfiguration()
        {
            // Every read is validated, so callers never receive a configuration with a bad
            // strategy, duplicate repositories or bad paths; they get an InvalidOperationException
            // instead.
            var configuration = this.ReadProfileSwitchConfiguration();

            this.ValidateConfiguration(configuration);

            return configuration;
        }

        /// <summary>
        /// Writes the profile switch configuration.
        /// </summary>
        /// <param name="configuration">The configuration which should be written to the SYRITIA-Framework.</param>
        /// <exception cref="System.ArgumentNullException">configuration</exception>
        public void WriteConfiguration([NotNull] ProfileSwitchConfiguration configuration)
        {
            if (configuration == null)
            {
                throw new ArgumentNullException(nameof(configuration));
            }

            // Validated before writing so an invalid configuration is never persisted.
            this.ValidateConfiguration(configuration);

            this.syritiaConfigurationService.WriteConfiguration(ProfileSwitchConfiguration.SectionName, configuration);
        }

        /// <summary>
        /// Determines whether the specified repository information has valid path.
        /// </summary>
        /// <param name="repositoryInfo">The repository information.</param>
        /// <returns>
        ///   <c>true</c> if the information has valid path; otherwise <c>false</c>.
        /// </returns>
        private bool HasValidPath(OptionPackageRepositoryInfo repositoryInfo)
        {
            // An empty path is rejected before the analyzers see it; a null repository entry still
            // throws here.
            if (string.IsNullOrEmpty(repositoryInfo.RepositoryPath))
            {
                return false;
            }

            // A path is accepted if it is either a valid local repository or a valid UNC path.
            return this.repositoryLocationAnalyzer.IsValidLocalRepository(repositoryInfo.RepositoryPath)
                   || this.uncPathValidator.ValidateUncPath(repositoryInfo.RepositoryPath);
        }

        /// <summary>
        /// Reads the profile switch configuration.
        /// </summary>
        /// <returns>The profile switch configuration.</returns>
        private ProfileSwitchConfiguration ReadProfileSwitchConfiguration()
        {
            // If the section is missing or has another type, a default is returned with inspection
            // disabled and an empty repository list, so validation does not hit a null list.
            return this.syritiaConfigurationService.ReadConfiguration(
                       ProfileSwitchConfiguration.SectionName) as ProfileSwitchConfiguration
                   ?? new ProfileSwitchConfiguration
                   {
                       IsBestProfileInspectionDisabled = true,
                       Repositories = new List<OptionPackageRepositoryInfo>(2)
                   };
        }

        /// <summary>
        /// Validates the configuration.
        /// </summary>
        /// <param name="configuration">The configuration.</param>
        /// <exception cref="System.InvalidOperationException">
        /// Invalid update strategy in configuration.
        /// or
        /// The 'ProfileSwitchConfiguration' contains duplicated information about repositories.
        /// or
        /// The 'ProfileSwitchConfiguration' contains invalid path information.
        /// </exception>
        private void ValidateConfiguration(ProfileSwitchConfiguration configuration)
        {
            // Only these two strategies are accepted; any other value, including an undefined enum
            // value read from the file, is rejected.
            if (configuration.UpdateStrategy != OnDemandOptionPackageUpdateStrategy.OnlyInform
                && configuration.UpdateStrategy != OnDemandOptionPackageUpdateStrategy.CreateRepositoryInProfilesAfterRestart)
            {
                throw new InvalidOperationException("Invalid update strategy in configuration.");
            }

            // Repository names must be unique ignoring case; for example "Main" and "MAIN" count
            // as duplicates. A null Repositories list or a null name will throw here.
            var hasUniqueNames =
                configuration.Repositories.IsUniqueCollection(
                    (repositoryInfo1, repositoryInfo2) => repositoryInfo1.RepositoryName.Equals(
                        repositoryInfo2.RepositoryName,
                        StringComparison.InvariantCultureIgnoreCase));

            // Paths are compared the same way, so two entries differing only in case count as one
            // location.
            var hasUniquePaths =
                configuration.Repositories.IsUniqueCollection(
                    (repositoryInfo1, repositoryInfo2) => repositoryInfo1.RepositoryPath.Equals(
                        repositoryInfo2.RepositoryPath,
                        StringComparison.InvariantCultureIgnoreCase));

            if (!hasUniqueNames || !hasUniquePaths)
            {
                throw new InvalidOperationException(
                    "The 'ProfileSwitchConfiguration' contains duplicated information about repositories.");
            }

            // This runs after the duplicate checks, so a list with duplicates reports the
            // duplicate error even when its paths are also invalid.
            if (!configuration.Repositories.All(this.HasValidPath))
            {
                throw new InvalidOperationException(
                    "The 'ProfileSwitchConfiguration' contains invalid path information. Each path must be local or UNC path.");
            }
        }
    }
}
