namespace LanviTix.SafetyConfiguration.Contracts.Enums
{
    /// <summary>
    /// Deactivated is 0, so an unset value means no velocity monitoring; 3 and 6 are the only
    /// active values.
    /// </summary>
    public enum SpaceVMaxValidIf
    {
        /// <summary>
        /// no velocity monitored, value unrelevant -> 0000 0000
        /// </summary>
        Deactivated = 0,

        /// <summary>
        /// Velocity monitoring valid if space not violated -> 0000 0011
        /// </summary>
        NotViolated = 3,

        /// <summary>
        /// Velocity monitoring valid if space violated -> 0000 0110 
        /// </summary>
        Violated = 6,

        // The names the safety configuration UI (049) reads for the same values; NoCondition is the
        // lowest value, every value above it names a monitoring condition.
        NoCondition = Deactivated,
        DeactivateVMaxValid = Deactivated,
        SpaceNotViolated = NotViolated,
        SpaceViolated = Violated,
    }
}
