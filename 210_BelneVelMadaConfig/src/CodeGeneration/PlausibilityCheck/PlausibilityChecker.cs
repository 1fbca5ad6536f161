namespace BelneVel.MadaConfig.CodeGeneration.PlausibilityCheck
{
    using System;
    using System.Collections.Generic;

    using BelneVel.MadaConfig.CodeGeneration.Interfaces;

    /// <summary>
    ///     Collects the plausibility check results of a list of checkables.
    /// </summary>
    public static class PlausibilityChecker
    {
        #region Public Methods

        /// <summary>
        ///     Checks the plausibility.
        /// </summary>
        /// <typeparam name="T">
        ///     type of result
        /// </typeparam>
        /// <param name="plausibilityCheckables">list of checkables</param>
        /// <returns>
        ///     the plausibility check result
        /// </returns>
        public static IPlausibilityCheckResult CheckPlausibility<T>(
            IEnumerable<IPlausibilityCheckable> plausibilityCheckables) where T : class, IPlausibilityCheckResult
        {
            // Activator requires T to have a public parameterless constructor; a type without one
            // throws at run time.
            T result = Activator.CreateInstance<T>();

            foreach (IPlausibilityCheckable checkable in plausibilityCheckables)
            {
                // Each checkable adds one sub-result, so the result's error flags become the OR of
                // all of them. An empty list gives a result with no sub-results and no errors.
                result.Add(checkable.CheckPlausibility());
            }

            return result;
        }
        #endregion
    }
}
