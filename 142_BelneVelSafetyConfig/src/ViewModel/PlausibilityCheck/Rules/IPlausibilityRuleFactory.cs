namespace BelneVel.SafetyConfig.ViewModel.PlausibilityCheck.Rules
{
    /// <summary>
    ///     Defines the contract for a rule factory
    /// </summary>
    public interface IPlausibilityRuleFactory
    {
        // ReSharper disable once UnusedTypeParameter
        /// <summary>
        ///     Creates a generic rule
        /// </summary>
        /// <typeparam name="T">Type of rule to be created</typeparam>
        /// <returns>
        ///     A plausibility rule
        /// </returns>
        IPlausibilityRule CreateRule<T> () where T : IPlausibilityRule;
    }
}
