/*
 * Adds a new dependency to the current option description of an option package store, choosing a
 * name automatically when none is given. The Execute overloads copy their arguments into the
 * public properties, run the inherited command and return the dependency that DoExecute stored.
 * DoExecute first resolves the name from the existing dependencies. The injected create-dependency
 * command then builds the object, which is rejected when its identifier already exists. Otherwise
 * it is appended to AllDependencies, StoreChanged is raised if enabled, and the object is kept for
 * the caller. Application dependencies are limited by the names of the DependencyApplication enum
 * and by a controller-type rule.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Syritia.ObjectStore;

using BelneVel.Atoms.Device;
using BelneVel.Common.OptionPackage.Commands.Contracts;
using BelneVel.Common.OptionPackage.Contracts;
using BelneVel.Common.OptionPackage.Properties;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.ExtensionMethods.DotNet;
using BelneVel.Contracts.DeviceInfo;
using BelneVel.CoreUtil.ExtensionMethods;

namespace BelneVel.Common.OptionPackage.Commands
{
    public class AddDependencyCommand : CommandBase, IAddDependencyCommand
    {
        private readonly ICreateDependencyCommand createDependencyCommand;
        /// <summary>
        /// Set at the end of DoExecute and returned by both Execute overloads.
        /// </summary>
        private IDependencyDescription addedDependency;

        // Important - component parameters type must be IObjectStore
        public AddDependencyCommand(IObjectStore objectStore, ICreateDependencyCommand createDependencyCommand)
            : base(objectStore)
        {
            this.createDependencyCommand = createDependencyCommand;
            // Notifying the store after each add is the default; callers can clear this before
            // Execute to suppress StoreChanged.
            this.FireStoreChangedEvent = true;
        }

        #region IAddDependencyCommand Members

        public string DependencyName { get; set; }

        public DependencyType DependencyType { get; set; }

        public bool IgnoreDependencyInWoVOptionManagement { get; set; }

        public IOptionPackageStore OptionPackageStore { get; set; }

        public bool FireStoreChangedEvent { get; set; }

        public IDependencyDescription Execute(IOptionPackageStore optionPackageStore, string dependencyName, DependencyType dependencyType, bool ignoreDependencyInWoVOptionManagement)
        {
            this.OptionPackageStore = optionPackageStore;
            this.DependencyName = dependencyName;
            this.DependencyType = dependencyType;
            this.IgnoreDependencyInWoVOptionManagement = ignoreDependencyInWoVOptionManagement;
            Execute();
            return this.addedDependency;
        }

        /// <summary>
        /// Only the store and the type are assigned here; DependencyName and
        /// IgnoreDependencyInWoVOptionManagement keep their current property values, and an empty
        /// DependencyName makes GetDependencyName generate one.
        /// </summary>
        public IDependencyDescription Execute(IOptionPackageStore optionPackageStore, DependencyType dependencyType, bool ignoreDependencyInWoVOptionManagement)
        {
            this.OptionPackageStore = optionPackageStore;
            this.DependencyType = dependencyType;
            Execute();
            return this.addedDependency;
        }

        #endregion

        public override string CommandName
        {
            get
            {
                return "AddDependencyCommand";
            }
        }

        protected override void DoExecute()
        {
            // The name is computed before the new dependency is added, so a generated name is
            // checked only against the dependencies already present.
            IDependencyDescription dependency = CreateDependency(
                this.GetDependencyName(OptionPackageStore.Current.OptionDescription.AllDependencies),
                this.DependencyType,
                this.IgnoreDependencyInWoVOptionManagement,
                this.createDependencyCommand,
                this.OptionPackageStore);
            // Reached only when CreateDependency did not throw, so this method appends nothing
            // when creation or the identifier check fails.
            this.OptionPackageStore.Current.OptionDescription.AllDependencies.Add(dependency);
            if (this.FireStoreChangedEvent)
            {
                this.OptionPackageStore.StoreChanged();
            }
            this.addedDependency = dependency;
        }

        #region private
        private static IDependencyDescription CreateDependency(string dependencyName, DependencyType dependencyType, bool ignoreDependencyInWoVOptionManagement, ICreateDependencyCommand createDependencyCommand, IOptionPackageStore optionPackageStore)
        {
            IDependencyDescription dependency;
            // Every type other than LandaliaOption takes the application path and is created as
            // DependencyType.Application, but only after CanAddApplicationDependency allows it.
            if (dependencyType == DependencyType.LandaliaOption)
            {
                // Create option dependency 
                dependency = CreateDependencyDomainObject(dependencyName, DependencyType.LandaliaOption, ignoreDependencyInWoVOptionManagement, createDependencyCommand, optionPackageStore);
            }
            else if (CanAddApplicationDependency(optionPackageStore.Current.OptionDescription.AllDependencies))
            {
                // Try to create application dependency
                try
                {
                    dependency = CreateDependencyDomainObject(dependencyName, DependencyType.Application, ignoreDependencyInWoVOptionManagement, createDependencyCommand, optionPackageStore);
                }
                catch (InvalidOperationException e)
                {
                    // Any InvalidOperationException from creation is reported as the
                    // all-application-dependencies-set error, with the original kept as inner
                    // exception.
                    throw new InvalidOperationException(Resources.ApplicationDependenciesAllSetErrorMessage, e);
                }
            }
            else
            {
                throw new InvalidOperationException(Resources.ApplicationDependenciesAllSetErrorMessage);
            }
            // Check if one unique dependency exists
            if (optionPackageStore.Current.OptionDescription.AllDependencies.Any(dp => dp.Identifier == dependency.Identifier))
            {
                // The check runs before DoExecute appends the new object, so a match means an
                // existing dependency already uses that identifier.
                throw new InvalidOperationException(Resources.ErrorOptionDependencyAlreadyExists.FormatInvariant(dependency.Identifier));
            }
            return dependency;
        }

        /// <summary>
        /// Returns true if there is still an unused application dependency.
        /// </summary>
        /// <param name="dependencies">The list of dependencies.</param>
        /// <returns>Returns true if application dependency can be added, otherwise false.</returns>
        private static bool CanAddApplicationDependency(IEnumerable<IDependencyDescription> dependencies)
        {
            // DependencyType is compared as text with the enum member name, so only entries whose
            // type string equals "Application" count here.
            List<IDependencyDescription> applicationDependencies = dependencies.Where(d => d.DependencyType == DependencyType.Application.ToString()).ToList();

            var applications = Enum.GetNames(typeof(DependencyApplication));

            // True when at least one application dependency identifier passes IsControllerType.
            var isRc = applicationDependencies.Any(d => d.Identifier.IsControllerType());

            // Robot & robot add-ons only => special RDC/RSI controller handling due to compatibility issues
            // Allow RC6-{App} and {App} at the same time
            var isSameApplicationDependency = applications.Any(app => applicationDependencies.All(dp => dp.Identifier != app));

            // Adding is allowed when no controller-type identifier exists, or when some
            // DependencyApplication name is still unused by the application dependencies. Example:
            // with no application dependencies, isRc is false and the method returns true.
            return !isRc || isSameApplicationDependency;
        }

        private static string GetFreeApplicationName(IEnumerable<IDependencyDescription> dependencies)
        {
            // Returns the first DependencyApplication name, in enum order, that no application
            // dependency uses as identifier, or null when all are taken.
            return Enum.GetNames(typeof(DependencyApplication)).FirstOrDefault(app => dependencies.Where(dp => dp.DependencyType == DependencyType.Application.ToString()).All(dp => dp.Identifier != app));
        }

        private static string GetOptionDependencyName(IEnumerable<IDependencyDescription> dependencies)
        {
            // Hands all current identifiers and the NewDependencyName resource to GetUniqueName to
            // derive the name for a new option dependency.
            return dependencies.Select(dependency => dependency.Identifier).GetUniqueName(Resources.NewDependencyName);
        }

        private static IDependencyDescription CreateDependencyDomainObject(string dependencyName, DependencyType dependencyType, bool ignoreDependencyInWoVOptionManagement, ICreateDependencyCommand createDependencyCommand, IOptionPackageStore optionPackageStore)
        {
            return createDependencyCommand.Execute(optionPackageStore, dependencyName, dependencyType, ignoreDependencyInWoVOptionManagement);
        }

        private string GetDependencyName(IEnumerable<IDependencyDescription> dependencies)
        {
            // An explicit name always wins and is not checked here; a duplicate is caught later by
            // the identifier check in CreateDependency.
            if (!string.IsNullOrEmpty(this.DependencyName))
            {
                return this.DependencyName;
            }
            switch (this.DependencyType)
            {
                case DependencyType.Application:
                    var name = GetFreeApplicationName(dependencies);
                    // A null or empty result means every DependencyApplication name is already in
                    // use.
                    if (string.IsNullOrEmpty(name))
                    {
                        throw new InvalidOperationException(Resources.ApplicationDependenciesAllSetErrorMessage);
                    }
                    return name;
                case DependencyType.LandaliaOption:
                    return GetOptionDependencyName(dependencies);
                default:
                    // Only Application and LandaliaOption can be named automatically.
                    throw new ArgumentOutOfRangeException(this.DependencyType.ToString());
            }
        }
        #endregion
    }
}
