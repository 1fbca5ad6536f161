namespace BelneVel.Dtms.Common.Interfaces.EtherCat.GeneralSettings
{
    /// <summary>
    /// How a slave's revision number is checked against the configured one at start-up.
    /// </summary>
    public enum ECheckType
    {
        /// <summary>Not checked.</summary>
        NONE,

        /// <summary>Must be equal.</summary>
        EQ,

        /// <summary>Must be greater than or equal.</summary>
        GEQ,

        /// <summary>Must be less than or equal.</summary>
        LW_EQ,
    }
}
