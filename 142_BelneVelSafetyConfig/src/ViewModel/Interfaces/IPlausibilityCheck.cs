using System.Collections.Generic;
using BelneVel.Interfaces.Safety;


namespace BelneVel.SafetyConfig.ViewModel.Interfaces
{
    /// <summary>
    /// Defines the interface of a plausibility check.
    /// </summary>
    public interface IPlausibilityCheck
    {
        /// <summary>
        /// Performs the plausibility check.
        /// </summary>
        /// <returns>
        /// <para>List of <see cref="IPlausibilityResult"/> objects.</para>
        /// <para>If no plausibility check has been performed in classes implementing this interface like all in directory "PlausibilityCheck",
        /// the list will contain one success <see cref="IPlausibilityResult"/> object.</para>
        /// <para>In this list of results there could be the success entry with the 
        /// <see cref="IPlausibilityResult.PlausibilityType"/> and <see cref="IPlausibilityResult.IsValid"/> values in case of success.
        /// </para>
        /// </returns>
        IList<IPlausibilityResult> IsValid();
    }
}
