/*
 * Validates an option profile by running several independent checks over the same option sequence
 * and joining their findings into one error sequence. Consistency is checked per option through
 * the consistency checker, and duplicate names are found locally. The four dependency checks are
 * handed to the dependency validator, and its results are wrapped in the matching error
 * subclasses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.DeploymentPackage.OptionPackage.Dependencies;
using BelneVel.Contracts.DeviceInfo;
using BelneVel.AtomsServices.Interfaces.EitherOptionDependency;

namespace BelneVel.DeploymentPackage.OptionPackage.OptionProfile.Validation
{
  

    internal class OptionProfileValidator : IOptionProfileValidator
    {
        private readonly IConsistencyChecker consistencyChecker;
        private readonly IDependencyValidator dependencyValidator;

        public OptionProfileValidator([NotNull] IConsistencyChecker consistencyChecker, [NotNull] IDependencyValidator dependencyValidator)
        {
            this.consistencyChecker = consistencyChecker ?? throw new ArgumentNullException(nameof(consistencyChecker));
            this.dependencyValidator = dependencyValidator ?? throw new ArgumentNullException(nameof(dependencyValidator));
        }

        public IEnumerable<OptionProfileValidationError> Validate(IEnumerable<LandaliaOptionPackage> options)
        {
           
            // CheckConsistency returns null for a consistent option and OfType drops those nulls,
            // so only real consistency errors remain. Because Select is deferred, the checker runs
            // only when the result is enumerated, and again on every enumeration.
            IEnumerable<OptionProfileValidationError> consistencyErrors = options.Select(CheckConsistency).OfType<OptionProfileValidationError>();
            // Unlike the deferred Select pieces, this check runs at once, because Aggregate is
            // evaluated eagerly.
            IEnumerable<OptionProfileValidationError> multipleInstanceErrors = CheckMultipleInstances(options);

            IEnumerable<OptionProfileValidationError.MissingDependencies> missingDependencyErrors = dependencyValidator
                .CollectMissingDependencies(options)
                .Select(tuple => new OptionProfileValidationError.MissingDependencies(tuple.Item1, tuple.Item2));

            IEnumerable<OptionProfileValidationError.MissingEitherOptionDependencies> missingEitherOptionDependencyErrors = dependencyValidator
                .CollectMissingEitherOptionDependencies(options)
                .Select(tuple => new OptionProfileValidationError.MissingEitherOptionDependencies(tuple.Item1, tuple.Item2));

            IEnumerable<OptionProfileValidationError.NotSupportedDependencies> notSupportedDependencyErrors = dependencyValidator
                .CollectNotSupportedDependencies(options)
                .Select(tuple => new OptionProfileValidationError.NotSupportedDependencies(tuple.Item1, tuple.Item2));

            IEnumerable<OptionProfileValidationError> circularDependencyErrors = dependencyValidator
                .CollectCircularDependencies(options)
                .Select(os => new OptionProfileValidationError.CircularDependencies(os));

            // The concatenation order sets the order of the reported errors: consistency first,
            // then duplicates, then the dependency groups, with circular dependencies last.
            return consistencyErrors
                .Concat(multipleInstanceErrors)
                .Concat(missingDependencyErrors)
                .Concat(missingEitherOptionDependencyErrors)
                .Concat(notSupportedDependencyErrors)
                .Concat(circularDependencyErrors);
        }

        private OptionProfileValidationError CheckConsistency(LandaliaOptionPackage option)
        {
            OptionPackageConsistencyErrors consistencyError = this.consistencyChecker.GetPackageConsistency(option.Path);
            if (consistencyError != OptionPackageConsistencyErrors.None)
            {
                return new OptionProfileValidationError.Consistency(option, consistencyError);
            }

            return null;
        }

        /// <summary>
        /// Reports a MultipleInstances error for each option that is contained multiple times in the option profile,
        /// reporting the options in the same order as inside the option profile
        /// </summary>
        private static IEnumerable<OptionProfileValidationError> CheckMultipleInstances(IEnumerable<LandaliaOptionPackage> options)
        {
            // Processes the options one at a time while carrying a shrinking list of options not
            // yet grouped. Each step removes every entry sharing the current option's name from
            // that list, so a name is grouped only the first time it is met, and later duplicates
            // find nothing. Example: for [A1, B, A2], where A1 and A2 share a name, the step for
            // A1 reports [A1, A2] and leaves [B]; the steps for B and A2 add nothing.
            return options.Aggregate(
                // First element of the tuple is the input to the aggregate function
                // Second element of the tuple is the collected error messages
                seed: Tuple.Create(options, Enumerable.Empty<OptionProfileValidationError>()),
                func: (accumulator, option) =>
                {
                    List<LandaliaOptionPackage> optionsForError = new List<LandaliaOptionPackage>();
                    List<LandaliaOptionPackage> optionsForNextRun = new List<LandaliaOptionPackage>();

                    bool containsLastInstance = false;
                    foreach (LandaliaOptionPackage current in accumulator.Item1)
                    {
                        if (current.Name == option.Name)
                        {
                            // The first entry that is == to the option is the option itself, so it
                            // is only flagged here and not added, since the option is inserted
                            // separately when the error is built. A second == entry is a repeated
                            // instance and is reported.
                            if (current == option && containsLastInstance)
                            {
                                optionsForError.Add(current);
                            }
                            else if (current == option)
                            {
                                containsLastInstance = true;
                            }
                            else
                            {
                                optionsForError.Add(current);
                            }
                        }
                        else
                        {
                            // Entries with other names are kept for the following steps.
                            optionsForNextRun.Add(current);
                        }
                    }

                    // An error is added only when at least one other entry with the same name was
                    // found, so an option that appears once produces nothing.
                    return Tuple.Create(
                        (IEnumerable<LandaliaOptionPackage>)optionsForNextRun,
                        optionsForError.Any() ? accumulator.Item2.InsertLast(new OptionProfileValidationError.MultipleInstances(optionsForError.InsertFirst(option))) : accumulator.Item2);
                },
                resultSelector: accumulator => accumulator.Item2);
        }
    }
}
