/*
 * Builds the standard set of option-package validators and runs a given set against one package,
 * merging all their warnings and errors into one result. The two injected dependency services are
 * handed to the validators that need them. CreateValidators returns a new list on each call:
 * fourteen built-in validators followed by any extra ones. Validate does not call CreateValidators
 * itself, so callers pass its output, or any other sequence, to Validate.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using JetBrains.Annotations;
using BelneVel.AtomsServices.OptionHandling.DependencyNode.Interfaces;
using BelneVel.Common.OptionPackage.Contracts;
using BelneVel.Common.OptionPackage.Validation;
using BelneVel.Common.OptionPackage.Validation.Validators;

namespace BelneVel.Common.OptionPackage
{
    [PublicAPI, SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
    public class OptionPackageValidation : IOptionPackageValidation
    {
        private readonly IDependencyFileInfoBuilder dependencyFileInfoBuilder;
        private readonly IDependencyFileInformationMatcher dependencyFileInformationMatcher;

        /// <summary>
        /// Rejects null services here, so the problem shows at construction and not later inside a
        /// validator that received null.
        /// </summary>
        public OptionPackageValidation([NotNull] IDependencyFileInfoBuilder dependencyFileInfoBuilder, [NotNull] IDependencyFileInformationMatcher dependencyFileInformationMatcher)
        {
            if (dependencyFileInfoBuilder == null)
            {
                throw new ArgumentNullException(nameof(dependencyFileInfoBuilder));
            }

            if (dependencyFileInformationMatcher == null)
            {
                throw new ArgumentNullException(nameof(dependencyFileInformationMatcher));
            }

            this.dependencyFileInfoBuilder = dependencyFileInfoBuilder;
            this.dependencyFileInformationMatcher = dependencyFileInformationMatcher;
        }

        public IEnumerable<IOptionPackageValidator> CreateValidators(IEnumerable<IOptionPackageValidator> additionalValidators)
        {
            // Built-ins come first and in this order, which sets the order of the messages in the
            // merged result, since Validate appends them in enumeration order. Each call creates
            // fresh validator instances, including a new ExternalToolValidationHelper.
            var validators = new List<IOptionPackageValidator>
            {
                new DisplayNameValidator(),
                new OptionDependencyExternalFileIntegrityValidator(this.dependencyFileInfoBuilder),
                new OptionDependencyFileManipulationIntegrityValidator(),
                new OptionDependencyUserFilesIntegrityValidator(this.dependencyFileInfoBuilder),
                new DependencyValidator(),
                new EitherOptionDependencyValidator(),
                new ExternalToolValidator(new ExternalToolValidationHelper()),
                new FileDeleteValidator(this.dependencyFileInfoBuilder, this.dependencyFileInformationMatcher),
                new FileManipulationValidator(),
                new FileUpdateActionValidator(),
                new PlatformDependencyValidator(),
                new TemplateValidator(),
                new UserTechValidator(),
                new VersionValidator()
            };

            // A null list means only the built-in validators are returned.
            if (additionalValidators != null)
            {
                validators.AddRange(additionalValidators);
            }

            return validators;
        }

        public OptionPackageValidationResult Validate([NotNull] IOptionPackage optionPackage, [CanBeNull] IEnumerable<IOptionPackageValidator> optionpackageValidators)
        {
            if (optionPackage == null)
            {
                throw new ArgumentNullException(nameof(optionPackage));
            }

            var optionPackageValidationResult = new OptionPackageValidationResult();

            // A null sequence runs nothing and yields a valid, empty result. Each validator runs
            // at once, and an exception from one propagates out of Validate, dropping messages
            // already collected.
            foreach (var validator in optionpackageValidators ?? new IOptionPackageValidator[0])
            {
                // ReSharper disable once AccessToForEachVariableInClosure
                optionPackageValidationResult.AddValidationMessages(() => validator.Validate(optionPackage));
            }

            return optionPackageValidationResult;
        }
    }
}
