/*
 * Brings the dependency list of the open option package up to date as one step of the package
 * update. ShouldUpdate asks the package's open behaviour whether the step is enabled and needed.
 * Update then gathers dependencies from four sources in turn and adds them through commands taken
 * from the command provider. An entry whose identifier is already present receives only the
 * versions it lacks, and a wholly new entry is created with all its versions. Version changes
 * reported for dependent options are logged one by one, and any failure is logged rather than
 * thrown to the caller.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Syritia.Components;
using BelneVel.Atoms.Device;
using BelneVel.Common.OptionPackage.Commands.Contracts;
using BelneVel.Common.OptionPackage.Contracts;
using BelneVel.Common.OptionPackage.OptionPackageBehavior;
using BelneVel.Common.OptionPackage.Properties;
using BelneVel.Contracts.DeviceInfo;
using BelneVel.CoreUtil.Logging;
using BelneVel.DeploymentPackage.OptionPackage.Dependencies;

namespace BelneVel.Common.OptionPackage.SchemaUpdate
{
    internal class DependenciesUpdater : IOptionPackageStoreUpdater
    {
        /// <summary>
        /// This is the store whose Current package is read and changed, and it is passed on to
        /// every command.
        /// </summary>
        private readonly IOptionPackageStore optionPackageStore;
        private readonly IOptionPackageCommandProvider optionPackageCommandProvider;

        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "BelneVel.CoreUtil.Logging.MessageLogger.WriteWarning(System.String,System.String,System.Linq.Expressions.Expression`1<System.Func`1<System.String>>,System.Object[])", Justification = "Debug and test informations")]
        public DependenciesUpdater(IOptionPackageStore optionPackageStore, IOptionPackageCommandProvider optionPackageCommandProvider)
        {
            this.optionPackageStore = optionPackageStore;
            this.optionPackageCommandProvider = optionPackageCommandProvider;
        }

        public string Message
        {
            get
            {
                return Resources.UpdateOptionPackageDialogUpdatingDependenciesExists;
            }
        }

        public string IconResourceName
        {
            get
            {
                return "UpdaterDependency.png";
            }
        }

        /// <summary>
        /// Reports a single progress step, matching GetProgressSteps. If any step throws, the
        /// exception is logged with the dependencies label and progress is not advanced.
        /// </summary>
        public void Update(IProgress progress)
        {
            try
            {
                var result = UpdateDependencies(optionPackageStore, optionPackageCommandProvider);
                // Only changes found while resolving dependent options appear in this list; the
                // other sources add entries without reporting them.
                foreach (var changedVersion in result.ChangedVersions)
                {
                    MessageLogger.WriteInfo("General", "MessageOutput.OptionDependencyVersionChanged", null, changedVersion.SourceVersion, changedVersion.DependencyIdentifier, changedVersion.TargetVersion);
                }

                progress.Progress(1);
            }
            catch (Exception ex)
            {
                MessageLogger.WriteError("General", "ErrorUpdaterException", "BelneVel.Common.OptionPackage.Properties.Resources", string.Format(Resources.ExecuteMessage, Resources.Dependencies), ex.Message);
            }
        }

        /// <summary>
        /// Returns false when the behaviour turns this step off, when no update is required, or
        /// when either check throws; only the last case is logged.
        /// </summary>
        public bool ShouldUpdate()
        {
            try
            {
                if (!optionPackageStore.OpenOptionPackageBehavior.ShouldUpdateDependenciesIfRequired)
                {
                    return false;
                }

                return IsUpdateDependenciesRequired(optionPackageStore.OpenOptionPackageBehavior, optionPackageStore.Current);
            }
            catch (Exception ex)
            {
                MessageLogger.WriteError("General", "ErrorUpdaterException", "BelneVel.Common.OptionPackage.Properties.Resources", string.Format(Resources.UpdateMessage, Resources.Dependencies), ex.Message);
            }

            return false;
        }

        public int GetProgressSteps()
        {
            return 1;
        }

        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "BelneVel.CoreUtil.Logging.MessageLogger.WriteWarning(System.String,System.String,System.Linq.Expressions.Expression`1<System.Func`1<System.String>>,System.Object[])", Justification = "Debug and test informations")]
        internal static bool IsUpdateDependenciesRequired(IOpenOptionPackageBehavior openOptionPackageBehavior, IOptionPackage optionPackage)
        {
            // The behaviour makes the decision, judging from the package metadata.
            return openOptionPackageBehavior.IsUpdateDependenciesRequired(optionPackage.MetaData);
        }

        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "BelneVel.CoreUtil.Logging.MessageLogger.WriteWarning(System.String,System.String,System.Linq.Expressions.Expression`1<System.Func`1<System.String>>,System.Object[])", Justification = "Debug and test informations")]
        internal static UpdateDependencyResult UpdateDependencies(IOptionPackageStore optionPackageStore, IOptionPackageCommandProvider optionPackageCommandProvider)
        {
            var optionPackage = optionPackageStore.Current;

            var result = new UpdateDependencyResult();
            if (DependencyManager.IsUpdateFromDependentOptionsRequired(optionPackage.MetaData))
            {
                result.ChangedVersions.AddRange(UpdateDependenciesFromDependendOptions(optionPackageStore, optionPackageCommandProvider));
            }

            if (DependencyManager.IsUpdateFromSupportedKrcVersionRequired(optionPackage.MetaData))
            {
                UpdateDependencyFromSupportedKrcVersion(optionPackageStore, optionPackageCommandProvider);
            }

            UpdateDependenciesFromVersionIni(optionPackageStore, optionPackageCommandProvider);
            UpdateDependenciesFromSetupIni(optionPackageStore, optionPackageCommandProvider);

            return result;
        }

        internal static void UpdateDependenciesFromVersionIni(IOptionPackageStore optionPackageStore, IOptionPackageCommandProvider optionPackageCommandProvider)
        {
            var optionPackage = optionPackageStore.Current;
            // The file name is compared after lowering both sides, so any casing of VERSION.INI
            // matches. SingleOrDefault throws if more than one file in the setup directory has
            // that name.
            var dependencies = DependencyManager.GetDependenciesFromVersionIni(optionPackage.KrcSetupDirectory.Files.SingleOrDefault(f => f.Name.ToLowerInvariant() == "VERSION.INI".ToLowerInvariant()).PathOnDisk);
            AddNotExistingDependencies(optionPackage, optionPackageStore, optionPackageCommandProvider, dependencies.ToList());
        }

        internal static void UpdateDependenciesFromSetupIni(IOptionPackageStore optionPackageStore, IOptionPackageCommandProvider optionPackageCommandProvider)
        {
            var optionPackage = optionPackageStore.Current;
            // Same merge as for VERSION.INI, but the path comes from the package's
            // GetSetupIniPath.
            var dependencies = DependencyManager.GetDependenciesFromSetupIni(optionPackage.GetSetupIniPath());
            AddNotExistingDependencies(optionPackage, optionPackageStore, optionPackageCommandProvider, dependencies.ToList());
        }

        internal static void UpdateDependencyFromSupportedKrcVersion(IOptionPackageStore optionPackageStore, IOptionPackageCommandProvider optionPackageCommandProvider)
        {
            var optionPackage = optionPackageStore.Current;

            try
            {
                var dependency = DependencyManager.GetDependencyFromSupportedKrcVersion(optionPackage.SupportedKrcVersion);
                // A null result means the supported KRC version yields no dependency, so nothing
                // is added.
                if (dependency == null)
                {
                    return;
                }

                AddNotExistingDependencies(optionPackage, optionPackageStore, optionPackageCommandProvider, new List<Dependency> { dependency });
            }
            catch (FormatException ex)
            {
                // Only a FormatException from the try block becomes a warning that carries the
                // version text; any other exception reaches the caller, where Update logs it as an
                // error.
                MessageLogger.WriteWarning("General", "BelneVel.Common.OptionPackage.Properties.Resources", () => Resources.ConvertKrcVersionToVersionRangeError, optionPackage.SupportedKrcVersion, ex.Message);
            }
        }

        internal static IEnumerable<ChangedVersion> UpdateDependenciesFromDependendOptions(IOptionPackageStore optionPackageStore, IOptionPackageCommandProvider optionPackageCommandProvider)
        {
            IEnumerable<Dependency> newDependencies;
            // The names of the dependent options are copied into a new list. The call fills
            // newDependencies through the out parameter and returns the version changes it
            // detected.
            var changedVersions = DependencyManager.TryGetDependenciesFromDependentOptions(new List<string>(optionPackageStore.Current.DependentOptions.Select(x => x.Name)), out newDependencies);

            // Each new dependency is created with all its versions, without the
            // existing-identifier check that AddNotExistingDependencies performs.
            foreach (var dependency in newDependencies)
            {
                AddDependency(optionPackageStore, optionPackageCommandProvider, dependency);
            }

            return changedVersions;
        }

        private static void AddNotExistingDependencies(IOptionPackage optionPackage, IOptionPackageStore optionPackageStore, IOptionPackageCommandProvider optionPackageCommandProvider, IList<Dependency> dependencies)
        {
            // Null or empty input does nothing.
            if (dependencies == null || !dependencies.Any())
            {
                return;
            }

            foreach (var dependency in dependencies)
            {
                // SingleOrDefault throws if the package already lists more than one dependency
                // with this identifier.
                var existingDependency = optionPackage.OptionDescription.AllDependencies.SingleOrDefault(d => d.Identifier == dependency.Identifier);
                if (existingDependency != null)
                {
                    // A version counts as present only when both IsSupported and Version equal
                    // those of an existing entry. Example: if the existing entry holds (supported,
                    // 8.3) and the incoming one has (supported, 8.3) and (not supported, 8.3),
                    // only the second is added.
                    var notExistingVersions = dependency.Versions.Where(v => !existingDependency.Versions.Any(s => s.IsSupported == v.IsSupported && s.Version == v.Version));
                    // One command instance is fetched for each existing dependency and reused for
                    // every missing version.
                    var command = optionPackageCommandProvider.GetCommand<IAddDependencyVersionCommand>(null);
                    foreach (var notExistingVersion in notExistingVersions)
                    {
                        command.Execute(optionPackageStore, existingDependency, notExistingVersion.IsSupported, notExistingVersion.Version);
                    }

                    // This skips AddDependency, which would create a second entry with the same
                    // identifier.
                    continue;
                }

                AddDependency(optionPackageStore, optionPackageCommandProvider, dependency);
            }
        }

        private static void AddDependency(IOptionPackageStore optionPackageStore, IOptionPackageCommandProvider optionPackageCommandProvider, Dependency dependency)
        {
            // Both commands are fetched once. The dependency is created first because each version
            // command needs the returned description to attach the version to.
            var addDependencyCommand = optionPackageCommandProvider.GetCommand<IAddDependencyCommand>(null);
            var addVersionCommand = optionPackageCommandProvider.GetCommand<IAddDependencyVersionCommand>(null);

            IDependencyDescription newDependency = addDependencyCommand.Execute(optionPackageStore, dependency.Identifier, dependency.DependencyType, dependency.IgnoreDependencyInWoVOptionManagement);
            foreach (DependencyVersion dependencyVersion in dependency.Versions)
            {
                addVersionCommand.Execute(optionPackageStore, newDependency, dependencyVersion.IsSupported, dependencyVersion.Version);
            }
        }
    }
}
