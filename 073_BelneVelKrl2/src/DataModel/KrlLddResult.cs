/*
 * Maps the eight KRL LDD_RESULT_T values to 0 to 7 in the order the declaration text lists them,
 * NONE first.
 */
namespace BelneVel.Krl2.DataModel
{
    [KrlTypeName("LDD_RESULT_T", Declaration = "ENUM LDD_RESULT_T NONE,APP,STATOVL,DYNOVL,CTCHCK,OVL,APPSLOOR,SLOOR")]
    public enum KrlLddResult
    {
        None = 0,
        App = 1,
        Statovl = 2,
        Dynovl = 3,
        Ctchck = 4,
        Ovl = 5,
        Appsloor = 6,
        Sloor = 7
    }
}
