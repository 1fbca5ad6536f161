namespace BelneVel.CoreUtil.FeatureFlags
{
    using System;

    /// <summary>
    /// Marks an enum whose members are feature flags of the named group.
    /// </summary>
    [AttributeUsage(AttributeTargets.Enum)]
    public sealed class FeatureFlagsAttribute : Attribute
    {
        public FeatureFlagsAttribute(string group)
        {
            this.Group = group;
        }

        public string Group { get; }
    }
}
