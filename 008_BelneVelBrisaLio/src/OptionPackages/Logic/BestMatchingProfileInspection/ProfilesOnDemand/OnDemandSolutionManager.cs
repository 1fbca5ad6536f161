/*
 * Opens a solution after first updating the profile-switch configuration. When the update strategy
 * is UseLatestVersion, NotShowDialogOnce is set and written back, and then the base class opens
 * the solution. Under any other strategy, the configuration is neither changed nor written.
 */
using Syritia.ObjectStore;
using JetBrains.Annotations;
using BelneVel.CoreUtil.Windows;
using BelneVel.DeploymentPackage.OptionPackage.OptionProfile;
using BelneVel.DeploymentPackage.OptionPackage.RepositoryManagement;
using System;

namespace BelneVel.BrisaLio.OptionPackages.Logic.BestMatchingProfileInspection.ProfilesOnDemand
{
    public sealed class OnDemandSolutionManager : DeploymentPackage.SolutionManager //Because of namespace conflict with Common.Controls
    {
        private readonly IProfileSwitchConfigurationAccessor profileSwitchConfigurationAccessor;

        public OnDemandSolutionManager([NotNull] IUiDispatcher uiDispatcher,
            [NotNull] IObjectStore objectStore,
            [NotNull] IProfileSwitchConfigurationAccessor profileSwitchConfigurationAccessor) : base(uiDispatcher,
            objectStore)
        {
            this.profileSwitchConfigurationAccessor = profileSwitchConfigurationAccessor ??
                                                      throw new ArgumentNullException(nameof(profileSwitchConfigurationAccessor));
        }

        /// <inheritdoc />
        public override void OpenSolution(string connectionString)
        {
            // Invalid input is rejected before the configuration is read or written, so a bad call
            // leaves the stored configuration unchanged.
            if (string.IsNullOrWhiteSpace(connectionString))
            {
                throw new ArgumentException(@"Value cannot be null or whitespace.", nameof(connectionString));
            }

            //If the solution was opened, do not show the dialog any more; 
            var config = profileSwitchConfigurationAccessor.GetConfiguration();
            // The flag is written before base.OpenSolution runs, so it stays stored even if
            // opening the solution then throws.
            if (config.UpdateStrategy == OnDemandOptionPackageUpdateStrategy.UseLatestVersion)
            {
                config.NotShowDialogOnce = true;
                profileSwitchConfigurationAccessor.WriteConfiguration(config);
            }
            
            base.OpenSolution(connectionString);
        }
    }
}
