/*
 * Maps the seven KRL LDD_MODE_T values, NONE to MANUAL, to 0 to 6 in declaration order.
 */
namespace BelneVel.Krl2.DataModel
{
    [KrlTypeName("LDD_MODE_T", Declaration = "ENUM LDD_MODE_T NONE,CAD,T1,T2,AUT,EX,MANUAL")]
    public enum KrlLddMode
    {
        None = 0,
        Cad = 1,
        T1 = 2,
        T2 = 3,
        Aut = 4,
        Ex = 5,
        Manual = 6
    }
}
