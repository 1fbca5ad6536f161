namespace BelneVel.SafetyConfig.ViewModel.PlausibilityCheck
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using BelneVel.SafetyConfig.ViewModel.Interfaces;

    /// <summary>
    /// calculates the message key and the SummaryType for the PlausibilityErrorWindow from a list of IPlausibilityResults.
    /// </summary>
    public class PlausibilityErrorSummary
    {
        /// <summary>
        /// Read by CalculateSummaryType, so it must be assigned before SummaryType is calculated.
        /// </summary>
        private readonly bool expectNoPlausibilityErrorsLeft;

        public PlausibilityErrorSummary(IList<IPlausibilityResult> plausibilityResults, bool expectNoPlausibilityErrorsLeft)
        {
            if (plausibilityResults == null)
            {
                throw new ArgumentNullException(nameof(plausibilityResults));
            }

            // Keep this assignment ahead of the SummaryType calculation, which reads it. Moving it
            // later would always see false.
            this.expectNoPlausibilityErrorsLeft = expectNoPlausibilityErrorsLeft;
            this.MessageKey = CalculateMessageKey(plausibilityResults);
            this.SummaryType = this.CalculateSummaryType(plausibilityResults);
        }

        /// <summary>
        /// Gets the full message key (i.e. PlausibilityErrorFound_ResolveFailedWithCircularDependency)
        /// </summary>
        public string MessageKey { get; }

        /// <summary>
        /// Gets or sets the summary type.
        /// </summary>
        public SummaryType SummaryType { get; set; }

        /// <summary>
        /// Calculates the MessageKey for resources. The order of the checks
        /// ensures the right message is chosen.
        /// </summary>
        private static string CalculateMessageKey(IList<IPlausibilityResult> plausibilityResults)
        {
            const string messageKey = "PlausibilityErrorFound";
            // The checks are ordered by priority. "All resolved" is tested first, so an empty list
            // also yields "_ResolvedCompletely". Circular dependencies win over plain failures
            // when both occur. Plain "_Resolved" is used only when some results are resolved and
            // none failed.
            return plausibilityResults.All(pr => pr.State == PlausibilityState.Resolved) ? messageKey + "_ResolvedCompletely" :
                   plausibilityResults.Any(pr => pr.State == PlausibilityState.ResolveCircular) ? messageKey + "_ResolveFailedWithCircularDependency" :
                   plausibilityResults.Any(pr => pr.State == PlausibilityState.ResolveFailed) ? messageKey + "_ResolveFailed" :
                   plausibilityResults.Any(pr => pr.State == PlausibilityState.Resolved) ? messageKey + "_Resolved" :
                   messageKey;
        }

        /// <summary>
        /// Calculates the <see cref="BelneVel.SafetyConfig.ViewModel.PlausibilityCheck.SummaryType"/> for the whole list of plausibilityResults
        /// </summary>
        /// <param name="plausibilityResults">list of all plausibilityResults.</param>
        /// <returns>the according summary type.</returns>
        private SummaryType CalculateSummaryType(IList<IPlausibilityResult> plausibilityResults)
        {
            // An empty list also lands here and gives Info.
            if (plausibilityResults.All(pr => pr.State == PlausibilityState.Resolved))
            {
                return SummaryType.Info;
            }
            
            // A failed or circular resolve is always an Error, whatever the caller expects.
            if (plausibilityResults.Any(pr => pr.State == PlausibilityState.ResolveFailed || pr.State == PlausibilityState.ResolveCircular))
            {
                return SummaryType.Error;
            }

            // Only New, Acknowledged and Resolved results remain here. These are an Error only if
            // the caller expected every problem to be gone.
            return this.expectNoPlausibilityErrorsLeft ? SummaryType.Error : SummaryType.Warning;
        }
    }
}
