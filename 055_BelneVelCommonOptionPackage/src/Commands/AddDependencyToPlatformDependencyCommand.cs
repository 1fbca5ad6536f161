/*
 * Appends a new dependency of type AutomaticOption to a platform dependency's list and then calls
 * StoreChanged on the option package store. Each Execute overload first copies its arguments into
 * the public properties, because AddDependency reads them from there. AddDependency names the
 * entry with DependencyName when that is non-empty. Otherwise it derives a name from
 * Resources.NewDependencyName and the identifiers already in the list. The created Dependency is
 * kept in a field so that Execute can return it once the store has been notified.
 */
namespace BelneVel.Common.OptionPackage.Commands
{
    using BelneVel.AtomsServices.ExtensionMethods.DotNet;
    using BelneVel.AtomsServices.Interfaces.PlatformDependency;
    using BelneVel.Common.OptionPackage.Commands.Contracts;
    using BelneVel.Common.OptionPackage.Contracts;
    using BelneVel.Common.OptionPackage.Properties;
    using BelneVel.Contracts.DeviceInfo;
    using System.Collections.Generic;
    using System.Linq;

    public class AddDependencyToPlatformDependencyCommand : IAddDependencyToPlatformDependencyCommand
    {
        /// <summary>
        /// Holds the Dependency built by the latest AddDependency call, which is the value both
        /// Execute overloads return.
        /// </summary>
        private Dependency addedDependencyDescription;

        public string DependencyName { get; set; }

        public PlatformDependency PlatformDependency { get; set; }

        public IOptionPackageStore OptionPackageStore { get; set; }

        /// <summary>
        /// This overload leaves DependencyName as it is. The name therefore comes from whatever
        /// that property already holds, and is generated only when it is null or empty.
        /// </summary>
        public Dependency Execute(IOptionPackageStore optionPackageStore, PlatformDependency platformDependency)
        {
            this.PlatformDependency = platformDependency;
            this.OptionPackageStore = optionPackageStore;
            this.AddDependency();
            return this.addedDependencyDescription;
        }

        public Dependency Execute(IOptionPackageStore optionPackageStore, PlatformDependency platformDependency, string dependencyName)
        {
            this.PlatformDependency = platformDependency;
            this.OptionPackageStore = optionPackageStore;
            this.DependencyName = dependencyName;
            this.AddDependency();
            return this.addedDependencyDescription;
        }

        private static string GetOptionDependencyName(IEnumerable<Dependency> dependencies)
        {
            var existingDependencyNames = dependencies.Select(dependency => dependency.Identifier);
            // Projects the existing identifiers and passes them to GetUniqueName together with the
            // resource base name. The three boolean flags are interpreted by that extension.
            return existingDependencyNames.GetUniqueName(Resources.NewDependencyName, true, false, false);
        }

        private void AddDependency()
        {
            var nameOfNewDependency = this.DependencyName;

            if (string.IsNullOrEmpty(nameOfNewDependency))
            {
                // DependencyName is empty on this path, so GetDependencyName's own check falls
                // through to the generated name.
                nameOfNewDependency = this.GetDependencyName(this.PlatformDependency.Dependencies);
            }

            this.addedDependencyDescription = new Dependency
            {
                DependencyType = DependencyType.AutomaticOption,
                Identifier = nameOfNewDependency
            };

            // The entry is added to the list before StoreChanged runs, so anything reacting to the
            // change already sees it.
            this.PlatformDependency.Dependencies.Add(this.addedDependencyDescription);
            this.OptionPackageStore.StoreChanged();
        }

        private string GetDependencyName(IEnumerable<Dependency> dependencies)
        {
            if (!string.IsNullOrEmpty(this.DependencyName))
            {
                return this.DependencyName;
            }

            return GetOptionDependencyName(dependencies);
        }
    }
}
