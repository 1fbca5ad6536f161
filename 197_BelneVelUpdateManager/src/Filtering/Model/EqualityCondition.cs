/*
 * Filters targets and rollout jobs by comparing text values with the user's input, ignoring case.
 * Apply keeps the targets whose filterer values match. Evaluate picks values from a job according
 * to the filterer's criteria and tests them the same way. Both paths go through Matches. Matches
 * treats NotEquals as "no value is equal" over the whole set and hands every other operator to
 * Compare, one value at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.UpdateManager.Filtering.Model.Filterers;
using BelneVel.UpdateManager.MainWindow.ViewModel;
using BelneVel.UpdateManager.RolloutManagement.ViewModels;

namespace BelneVel.UpdateManager.Filtering.Model
{
    /// <summary>
    /// Compares the values a filterer reads from a controller with the user's input (case is
    /// ignored). A controller passes when one of its values matches; for NotEquals, when none equals.
    /// </summary>
    public class EqualityCondition : ICondition
    {
        public EqualityCondition(EqualityOperators equality, [NotNull] IFilterer filterer, [NotNull] string userInput)
        {
            Equality = equality;
            Filterer = filterer ?? throw new ArgumentNullException(nameof(filterer));
            UserInput = userInput ?? throw new ArgumentNullException(nameof(userInput));
        }

        public EqualityOperators Equality { get; }

        [NotNull]
        public IFilterer Filterer { get; }

        [NotNull]
        public string UserInput { get; }

        public IEnumerable<TargetViewModel> Apply(IEnumerable<TargetViewModel> list)
        {
            // Where is lazy, so the filterer runs for each target only when the result is
            // enumerated.
            return list.Where(x => Matches(Filterer.ApplyFilter(x)));
        }

        public bool Evaluate(RolloutJobViewModel rolloutJob)
        {
            return Matches(GetJobValues(rolloutJob));
        }

        private IEnumerable<string> GetJobValues(RolloutJobViewModel rolloutJob)
        {
            switch (Filterer.Criteria)
            {
                // Server name and address both map to the job's controller identifier. A null
                // identifier or name becomes an empty string, so it can still be compared.
                case FilteringCriteria.ServerName:
                case FilteringCriteria.Address:
                    return new[] { rolloutJob.ControllerIdentifier ?? string.Empty };
                case FilteringCriteria.RolloutName:
                    return new[] { rolloutJob.RolloutName ?? string.Empty };
                case FilteringCriteria.JobState:
                    return new[] { rolloutJob.State.ToString() };
                default:
                    // Other criteria give no values. Equals, Contains and StartsWith then fail,
                    // and NotEquals passes, because an empty set holds no equal value.
                    return Enumerable.Empty<string>();
            }
        }

        private bool Matches(IEnumerable<string> values)
        {
            // Example: values "Ctrl1" and "ctrl2" with input "CTRL1" give false for NotEquals,
            // because one value equals the input; with Equals they give true.
            if (Equality == EqualityOperators.NotEquals)
            {
                return !values.Any(x => string.Equals(x, UserInput, StringComparison.OrdinalIgnoreCase));
            }

            return values.Any(Compare);
        }

        private bool Compare(string value)
        {
            // A null value counts as empty. With an empty input, Contains and StartsWith match
            // every value, while Equals matches only empty values.
            value = value ?? string.Empty;
            switch (Equality)
            {
                case EqualityOperators.Equals:
                    return string.Equals(value, UserInput, StringComparison.OrdinalIgnoreCase);
                case EqualityOperators.Contains:
                    return value.IndexOf(UserInput, StringComparison.OrdinalIgnoreCase) >= 0;
                case EqualityOperators.StartsWith:
                    return value.StartsWith(UserInput, StringComparison.OrdinalIgnoreCase);
                default:
                    // NotEquals never arrives here, because Matches handles it first; any operator
                    // not listed throws.
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
