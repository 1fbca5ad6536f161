namespace BelneVel.SafetyConfig.ViewModel
{
    using System;
    using PlausibilityCheck;
    using Interfaces;
    using System.Collections.Generic;
    using System.Linq;

    public class PlausibilityErrorService : IPlausibilityErrorService
    {
        /// <summary>
        ///     Checks repeatedly the plausibility and tries to resolve all solvable plausibility errors.
        /// </summary>
        /// <param name="plausibilityEngine">
        ///     The plausibility engine.
        /// </param>
        /// <returns>
        ///     <c>List&lt;IPlausibilityResult&gt;</c>.
        /// </returns>
        public IList<IPlausibilityResult> CheckAndTryResolve(ISafetyPlausibilityEngine plausibilityEngine)
        {
            // find all cyclic resolves
            var allResolvedPlausibilityResults = new Dictionary<string, IPlausibilityResult>();
            // The dictionary is keyed by result Id across all passes. A second Resolved result
            // with a known Id means a fix was undone by a later one.
            bool currentIterationResolved;
            bool cycleDetected = false;
            IList<IPlausibilityResult> checkResult;

            // Repeats while a pass resolves at least one Id not seen before and no cycle was
            // found.
            do
            {
                currentIterationResolved = false;
                checkResult = RepeatCheckAndTryResolve(plausibilityEngine);
                // Returns at once without the results resolved in earlier passes, because no
                // solution was attempted in this pass.
                if (checkResult.Any(
                    pr => pr.Type == PlausibilityType.SingleParameterInvalid))
                {
                    // block further resolving with invalid single parameters
                    return checkResult;
                }

                var resolved = checkResult.Where(pr => pr.State == PlausibilityState.Resolved);
                foreach (var resolvedPr in resolved)
                {
                    var id = resolvedPr.Id;
                    if (allResolvedPlausibilityResults.ContainsKey(id))
                    {
                        // error shall be resolved twice/cyclic, because two contradictory fixes have to be done simultaneously
                        // ignore cyclic change and go on with resolving
                        resolvedPr.State = PlausibilityState.ResolveCircular;
                        // The loop still finishes this pass, so other new Ids resolved in it are
                        // recorded, but no further pass runs.
                        cycleDetected = true;
                    }
                    else
                    {
                        allResolvedPlausibilityResults[id] = resolvedPr;
                        currentIterationResolved = true;
                    }
                }
            }
            while (currentIterationResolved && !cycleDetected);

            // append all resolved results to the last check result
            foreach (var plausibilityResult in allResolvedPlausibilityResults)
            {
                // Earlier resolutions are reported alongside the last pass, since the engine
                // reports only errors that still exist.
                checkResult.Add(plausibilityResult.Value);
            }

            return checkResult;
        }

        /// <summary>
        /// A single pass of the check method
        /// </summary>
        /// <param name="plausibilityEngine">The plausibility engine.</param>
        /// <returns>List of plausibility errors.</returns>
        private static IList<IPlausibilityResult> CheckPlausibility(ISafetyPlausibilityEngine plausibilityEngine)
        {
            // Check must run before Errors is read, or results from the previous check would be
            // returned.
            plausibilityEngine.Check();
            var result = plausibilityEngine.Errors;
            return result;
        }

        /// <summary>
        ///     Checks the plausibility once and tries to resolve all solvable plausibility errors.
        /// </summary>
        /// <param name="plausibilityEngine">
        ///     The plausibility engine.
        /// </param>
        /// <returns>
        ///     <c>List&lt;IPlausibilityResult&gt;</c>.
        /// </returns>
        private static IList<IPlausibilityResult> RepeatCheckAndTryResolve(ISafetyPlausibilityEngine plausibilityEngine)
        {
            var checkResult = CheckPlausibility(plausibilityEngine);
            if (checkResult.Any(pr => pr.Type == PlausibilityType.SingleParameterInvalid))
            {
                // block further resolving with invalid single parameters
                return checkResult;
            }

            // Only results carrying a Solution are attempted. Each Solve receives its own Tag.
            var plausibilityResults = checkResult.Where(acl => acl.Solution != null);

            // try to resolve all errors
            foreach (var noSafetyPresence in plausibilityResults)
            {
                PlausibilitySolution solution = noSafetyPresence.Solution;
                var result = solution.Solve(solution.Tag);
                // The state is written onto the result objects themselves, which
                // CheckAndTryResolve then reads by Id.
                if (result)
                {
                    noSafetyPresence.State = PlausibilityState.Resolved;
                }
                else
                {
                    noSafetyPresence.State = PlausibilityState.ResolveFailed;
                }
            }

            return checkResult;
        }
    }
}
