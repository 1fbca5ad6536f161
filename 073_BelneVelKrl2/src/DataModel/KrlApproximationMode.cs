namespace BelneVel.Krl2.DataModel
{
    /// <summary>
    /// Member order must match the declaration, CPTP then CDIS.
    /// </summary>
    [KrlTypeName("APO_MODE_T", Declaration = "ENUM APO_MODE_T CPTP, CDIS")]
    public enum KrlApproximationMode
    {
        CPtp = 0,
        CDis = 1
    }
}
