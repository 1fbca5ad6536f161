namespace BelneVel.Krl2.DataModel
{
    /// <summary>
    /// Distinct from IPO_M_T: there is no NONE here, so Base is zero.
    /// </summary>
    [KrlTypeName("IPO_MODE", Declaration = "ENUM IPO_MODE BASE,TCP")]
    public enum KrlIpoMode
    {
        /// <summary>The name another version of the model gives #BASE (interpolation with the tool on the flange; declared first, so the value still prints as BASE).</summary>
        Flange = 0,

        Base = 0,
        Tcp = 1
    }
}
