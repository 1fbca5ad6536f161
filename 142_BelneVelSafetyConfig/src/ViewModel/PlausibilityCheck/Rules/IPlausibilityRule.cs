namespace BelneVel.SafetyConfig.ViewModel.PlausibilityCheck.Rules
{
    /// <summary>
    ///     Defines a generic plausibility rule - used in ToolsPlasi etc to check the values of tools passed on required
    ///     constraints
    /// </summary>
    public interface IPlausibilityRule
    {
        /// <summary>
        ///     Validates the tool based on the required rule implementations in a plausibility check
        /// </summary>
        /// <returns>
        ///     Boolean based on Validation performed
        /// </returns>
        bool Fulfilled();
    }
}
