using BelneVel.Common.Technology.EasyTeachStatusKeyBar.Contracts.Attributes;

namespace BelneVel.Common.Technology.EasyTeachStatusKeyBar.Contracts
{
    /// <summary>
    /// Represents a Provider object
    /// </summary>
    public class Provider
    {
        /// <summary>
        /// InlineformProvider name
        /// InlineformProvider is provided by the method GetInlineformProviderName via EasyTeachInjectionMethods.GetValueProvider.
        /// </summary>
        public string InlineFormProviderName { get; set; }

        /// <summary>
        /// Technology name
        /// Technology is provided by the method GetTechnologyName via EasyTeachInjectionMethods.GetValueProvider.
        /// </summary>
        public string TechnologyName { get; set; }
    }
}
