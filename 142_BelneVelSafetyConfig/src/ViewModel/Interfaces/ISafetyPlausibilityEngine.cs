/*
 * Check runs the checks and returns a bool, and Errors collects the findings.
 */
using System.Collections.Generic;

namespace BelneVel.SafetyConfig.ViewModel.Interfaces
{
    public interface ISafetyPlausibilityEngine
    {
        List<IPlausibilityResult> Errors { get; }
        bool Check();
    }
}
