/*
 * One call takes a built ISafetyPlausibilityEngine and returns the plausibility results as a list.
 */
using System.Collections.Generic;
using BelneVel.SafetyConfig.ViewModel.PlausibilityCheck;

namespace BelneVel.SafetyConfig.ViewModel.Interfaces
{
    public interface IPlausibilityErrorService
    {
        IList<IPlausibilityResult> CheckAndTryResolve(ISafetyPlausibilityEngine plausibilityEngine);
    }
}
