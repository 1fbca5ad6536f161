/*
 * Maps the KRL CIRC_TYPE values BASE and PATH to 0 and 1.
 */
namespace BelneVel.Krl2.DataModel
{
    [KrlTypeName("CIRC_TYPE", Declaration = "ENUM CIRC_TYPE BASE,PATH")]
    public enum KrlCircularType
    {
        Base = 0,
        Path = 1
    }
}
