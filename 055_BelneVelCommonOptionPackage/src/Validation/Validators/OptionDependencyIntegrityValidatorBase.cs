/*
 * Base for validators that compare option dependencies found on package contents with the
 * dependencies the package declares. Validate collects the declared option identifiers, and each
 * subclass supplies the dependent modifications through GetModifications. Every modification whose
 * option is not among the declared identifiers becomes an error.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.OptionHandling.DependencyNode.Data;
using BelneVel.Common.OptionPackage.Contracts;
using BelneVel.Contracts.DeviceInfo;

namespace BelneVel.Common.OptionPackage.Validation.Validators
{
    public abstract class OptionDependencyIntegrityValidatorBase : IOptionPackageValidator
    {
        [NotNull]
        protected static string GetCauserType<T>(DependencyFileInfoContainer<T> container)
        {
            return container.ReferenceClass.GetType().Name;
        }

        /// <summary>
        /// Declared identifiers come from three places. All entries of the platform dependencies
        /// and either-option dependencies are included, and from the option description's
        /// dependencies only those of type Option. The method is a lazy iterator.
        /// </summary>
        [NotNull]
        private static IEnumerable<string> GetAllOptionDependencies([NotNull] IOptionPackage optionPackage)
        {
            foreach (var platformDependency in optionPackage.PlatformDependencies)
            {
                foreach (var dependency in platformDependency.Dependencies)
                {
                    yield return dependency.Identifier;
                }
            }

            foreach (var eitherOptionDependency in optionPackage.EitherOptionDependencies)
            {
                foreach (var dependency in eitherOptionDependency.Dependencies)
                {
                    yield return dependency.Identifier;
                }
            }

            // Also add all generic option dependencies from the option description
            foreach (var dependency in optionPackage.OptionDescription.AllDependencies)
            {
                // The type is stored as text and compared with the enum member name, with case and
                // spelling both counting.
                if (dependency.DependencyType != DependencyType.Option.ToString())
                {
                    continue;
                }

                yield return dependency.Identifier;
            }
        }

        [NotNull]
        protected abstract IEnumerable<DependentModification> GetModifications(IOptionPackage optionPackage);

        /// <summary>
        /// Each modification passes if any declared identifier equals its Dependency, ignoring
        /// case. For example, "OptA" passes when "opta" is declared. Each unmatched modification
        /// gives its own error, so duplicate modifications repeat the error.
        /// </summary>
        private static OptionPackageValidationResult ValidateDependencies(
            [NotNull] ICollection<string> optionDependencies,
            [NotNull] IEnumerable<DependentModification> dependentModifications)
        {
            var optionPackageValidationResult = new OptionPackageValidationResult();
            foreach (var modification in dependentModifications)
            {
                if (
                    optionDependencies.Any(
                        dep => string.Equals(modification.Dependency, dep, System.StringComparison.InvariantCultureIgnoreCase)))
                {
                    continue;
                }

                optionPackageValidationResult.AddErrorMessage(
                    "The {0} '{1}' depends on option '{2}' but there is no fitting option dependency.",
                    modification.CauserType,
                    modification.CauserIdentifier,
                    modification.Dependency);
            }

            return optionPackageValidationResult;
        }

        /// <inheritdoc />
        public OptionPackageValidationResult Validate(IOptionPackage optionPackage)
        {
            var optionPackageValidationResult = new OptionPackageValidationResult();

            // The dependencies are materialised with ToList inside the lambda, so the lazy
            // sequence is enumerated once and not again for each modification.
            var dependencies = GetAllOptionDependencies(optionPackage);
            optionPackageValidationResult.AddValidationMessages(
                () => ValidateDependencies(
                    dependencies.ToList(),
                    GetModifications(optionPackage)));

            return optionPackageValidationResult;
        }
    }
}
