namespace BelneVel.Krl2.DataModel
{
    /// <summary>
    /// Base is zero and Path is one, following the declaration order.
    /// </summary>
    [KrlTypeName("CIRC_TYPE", Declaration = "ENUM CIRC_TYPE BASE,PATH")]
    public enum KrlCircularType
    {
        /// <summary>The name another version of the model gives the default #BASE (declared first, so the value still prints as BASE).</summary>
        CP = 0,

        Base = 0,
        Path = 1
    }
}
