using JetBrains.Annotations;
using Syritia.Components;

namespace BelneVel.CodeGeneration.CodeGeneration.Rules
{
    [UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    public class RulesConfiguration : SyritiaComponentConfiguration
    {
        /// <summary>
        /// Key under which this configuration is read and written through the configuration
        /// service.
        /// </summary>
        public const string SectionName = "BelneVel.Rules";

    /// <summary>
    /// Gets or sets a value indicating whether rule source is active
    /// </summary>
    public bool IsRuleSourceActive { get; set; }
	}
}
