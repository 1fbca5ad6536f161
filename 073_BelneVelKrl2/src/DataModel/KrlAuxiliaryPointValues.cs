namespace BelneVel.Krl2.DataModel
{
    /// <summary>
    /// Invalid is zero, so a default value reads as Invalid.
    /// </summary>
    [KrlTypeName("AUX_PT_VALUES")]
    public enum KrlAuxiliaryPointValues
    {
        Invalid = 0,
        /// <summary>The name another version of the model gives #CONSIDER for the orientation (Consider stays the middle name of the value, so it still prints as CONSIDER).</summary>
        CPTP = 1,

        Consider = 1,

        /// <summary>The name another version of the model gives #CONSIDER for the external axes.</summary>
        S = 1,
        Ignore = 2,
        Interpolate = 3
    }
}
