using BelneVel.AtomsServices.Interfaces.PlatformDependency;
using BelneVel.Common.OptionPackage.Commands.Contracts;
using BelneVel.Common.OptionPackage.Contracts;
using BelneVel.Contracts.DeviceInfo;


namespace BelneVel.Common.OptionPackage.Commands
{
    /// <summary>
    /// Represents the operation which adds a new platform dependency to a package.
    /// </summary>
    public class AddPlatformDependencyCommand : IAddPlatformDependencyCommand
    {
        /// <summary>
        /// These properties are never read by Execute, which uses only its arguments.
        /// </summary>
        public IOptionPackageStore OptionPackageStore { get; set; }

        public ControllerType ControllerType { get; set; }

        public string TargetVersion { get; set; }

        /// <summary>
        /// Executes the specified option package store.
        /// </summary>
        /// <param name="optionPackageStore">The option package store.</param>
        /// <param name="targetPlatform">The target platform.</param>
        /// <param name="targetVersion">The target platform version.</param>
        /// <returns>The platform dependency.</returns>
        public PlatformDependency Execute(IOptionPackageStore optionPackageStore, ControllerType targetPlatform, string targetVersion)
        {
            // The platform is kept as the enum's name string, so renaming an enum member changes
            // what gets written.
            var platformDependency = new PlatformDependency()
            {
                TargetPlatform = targetPlatform.ToString(),
                TargetVersion = targetVersion
            };

            optionPackageStore.Current.PlatformDependencies.Add(platformDependency);
            // No duplicate check: adding the same platform and version twice gives two entries.
            optionPackageStore.StoreChanged();

            return platformDependency;
        }
    }
}
