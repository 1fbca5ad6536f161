/*
 * Flags a controller that supports the additional axes option but lacks sufficient option support,
 * and offers fixes worked out by the injected IAdditionalAxesHandling. Analyze yields at most one
 * error. CreateSolutions asks the handler whether options can be replaced or missing ones added,
 * and builds one solution for each case that applies, so the error carries zero, one or two
 * solutions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.MadaConfiguration.WorkVisual.Properties;
using BelneVel.ProjectAnalysis.Analyzers;
using BelneVel.ProjectAnalysis.Contracts;
using BelneVel.ProjectAnalysis.Ioc;

namespace BelneVel.MadaConfiguration.WorkVisual.Analyzers
{
    /// <summary>
    /// Adds a solution for correcting the additional axes license option.
    /// </summary>
    public class EnableAdditionalAxesAnalyzer : AnalyzerBase<IDeviceController>
    {
        private readonly IAdditionalAxesHandling additionalAxesHandling;

        /// <summary>
        /// Initializes a new instance of the <see cref="EnableAdditionalAxesAnalyzer" /> class.
        /// </summary>
        /// <param name="additionalAxesHandling"><see cref="IAdditionalAxesHandling" /> that is used to check and correct the used version.</param>
        /// <exception cref="ArgumentNullException"><paramref name="additionalAxesHandling"/> is <see langword="null" />.</exception>
        [InjectionConstructor]
        public EnableAdditionalAxesAnalyzer([NotNull] IAdditionalAxesHandling additionalAxesHandling)
        {
            this.additionalAxesHandling = additionalAxesHandling ?? throw new ArgumentNullException(nameof(additionalAxesHandling));
        }

        /// <summary>
        /// Analyzes a solution.
        /// </summary>
        /// <param name="objectToAnalyse">Object to analyze.</param>
        /// <returns>Enumeration of results.</returns>
        public override IEnumerable<AnalyzerResult> Analyze([NotNull] IDeviceController objectToAnalyse)
        {
            var targetController = objectToAnalyse;

            // Controllers without the option are skipped entirely. Because the method is a yield
            // iterator, none of these checks run until the results are enumerated.
            if (!additionalAxesHandling.SupportsAdditionalAxesOption(targetController))
            {
                yield break;
            }

            if (!additionalAxesHandling.HasSufficientOptionSupport(targetController))
            {
                // The identifier is built from DisplayName rather than Name.
                yield return AnalyzerResult.Error(
                        this,
                        targetController.DisplayName + "#UnsupportedExternalAxes",
                        string.Format(Resources.UnsupportedExternalAxes, targetController.DisplayName),
                        CreateSolutions(targetController));
            }
        }

        private Solution[] CreateSolutions(IDeviceController controller)
        {
            var solutions = new List<Solution>();

            // Add solution for replacing the options with the correct ones.
            if (additionalAxesHandling.CanReplaceOptions(controller, out IEnumerable<int> optionsEnumerable))
            {
                // Read into a list once, so the option numbers shown in the text and those passed
                // to ReplaceOptions come from the same list. For example, options 12 and 15 appear
                // in the text as "12, 15".
                var optionsToReplace = optionsEnumerable.ToList();
                var replaceOptionSolution = new Solution(
                        string.Format(Resources.ReplaceOption, string.Join(", ", optionsToReplace)),
                        _ =>
                            {
                                additionalAxesHandling.ReplaceOptions(controller, optionsToReplace);
                                // The callback reports success once ReplaceOptions returns, with
                                // no further check.
                                return true;
                            },
                        controller);

                solutions.Add(replaceOptionSolution);
            }

            // Add solution for adding the missing options.
            if (additionalAxesHandling.CanAggregateOptions(controller, out IEnumerable<int> toAggregateEnumerable))
            {
                // The options to add are read into a list once in the same way, so the text and
                // AggregateOptions get the same numbers.
                var toAggregate = toAggregateEnumerable.ToList();
                var aggregateOptionsSolution = new Solution(
                        string.Format(Resources.AddMissingOption, string.Join(", ", toAggregate)),
                        _ =>
                            {
                                additionalAxesHandling.AggregateOptions(controller, toAggregate);
                                return true;
                            },
                        controller);

                solutions.Add(aggregateOptionsSolution);
            }

            // Empty when neither check applies, and then the error offers no solution.
            return solutions.ToArray();
        }
    }
}
