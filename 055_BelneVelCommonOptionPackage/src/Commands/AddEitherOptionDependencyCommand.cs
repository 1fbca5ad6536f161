using BelneVel.AtomsServices.Interfaces.EitherOptionDependency;
using BelneVel.Common.OptionPackage.Commands.Contracts;
using BelneVel.Common.OptionPackage.Contracts;


namespace BelneVel.Common.OptionPackage.Commands
{
    /// <summary>
    /// Represents the operation which adds a new 'EitherOption' dependency to a package.
    /// </summary>
    public class AddEitherOptionDependencyCommand : IAddEitherOptionDependencyCommand
    {
        /// <summary>
        /// Executes the command with the given arguments.
        /// </summary>
        /// <param name="optionPackageStore">The option package store.</param>
        /// <returns>The created 'EitherOption' dependency.</returns>
        public EitherOptionDependency Execute(IOptionPackageStore optionPackageStore)
        {
            // Each call appends a fresh, empty dependency; nothing stops several identical entries
            // from being added.
            EitherOptionDependency eitherOptionDependency = new EitherOptionDependency();


            optionPackageStore.Current.EitherOptionDependencies.Add(eitherOptionDependency);
            // Listeners are told of the change only after the dependency is in the list, so they
            // see the new entry.
            optionPackageStore.StoreChanged();

            return eitherOptionDependency;
        }
    }
}
