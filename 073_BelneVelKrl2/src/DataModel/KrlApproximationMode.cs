namespace BelneVel.Krl2.DataModel
{
    /// <summary>
    /// Member order must match the declaration, CPTP then CDIS.
    /// </summary>
    [KrlTypeName("APO_MODE_T", Declaration = "ENUM APO_MODE_T CPTP, CDIS")]
    public enum KrlApproximationMode
    {
        /// <summary>The name another version of the model gives #CPTP (declared first, so the value still prints as CPTP).</summary>
        Ptp = 0,

        CPtp = 0,
        CDis = 1
    }
}
