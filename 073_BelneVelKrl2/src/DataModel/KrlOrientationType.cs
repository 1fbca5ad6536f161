/*
 * Maps the KRL ORI_TYPE values VAR, CONSTANT, JOINT and IGNORE to 0 to 3.
 */
namespace BelneVel.Krl2.DataModel
{
    [KrlTypeName("ORI_TYPE", Declaration = "ENUM ORI_TYPE VAR, CONSTANT, JOINT, IGNORE")]
    public enum KrlOrientationType
    {
        Var = 0,
        Constant = 1,
        Joint = 2,
        Ignore = 3
    }
}
