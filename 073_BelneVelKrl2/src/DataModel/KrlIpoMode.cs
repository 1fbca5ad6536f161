namespace BelneVel.Krl2.DataModel
{
    /// <summary>
    /// Distinct from IPO_M_T: there is no NONE here, so Base is zero.
    /// </summary>
    [KrlTypeName("IPO_MODE", Declaration = "ENUM IPO_MODE BASE,TCP")]
    public enum KrlIpoMode
    {
        Base = 0,
        Tcp = 1
    }
}
