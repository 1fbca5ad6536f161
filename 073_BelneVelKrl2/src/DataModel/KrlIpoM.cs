/*
 * Maps the KRL IPO_M_T values NONE, BASE and TCP to 0 to 2.
 */
namespace BelneVel.Krl2.DataModel
{
    [KrlTypeName("IPO_M_T", Declaration = "ENUM IPO_M_T NONE,BASE,TCP")]
    public enum KrlIpoM
    {
        None = 0,
        Base = 1,
        Tcp = 2
    }
}
