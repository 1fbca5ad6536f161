namespace BelneVel.CoreUtil.FeatureFlags
{
    /// <summary>
    /// One member of an enum marked with <see cref="FeatureFlagsAttribute"/>: its category is the
    /// attribute's group.
    /// </summary>
    public class FeatureFlag
    {
        public string Name { get; set; }

        public string Category { get; set; }

        public bool IsActive { get; set; }
    }
}
