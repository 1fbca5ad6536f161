namespace Landalia.TechnologyCore
{
    /// <summary>
    /// The HOP motion the controller version offers.
    /// </summary>
    public enum HopVersion
    {
        /// <summary>No HOP motion.</summary>
        None,

        /// <summary>HOP motion.</summary>
        Hop,

        /// <summary>HOP motion with triggers.</summary>
        HopWithTriggers
    }
}
