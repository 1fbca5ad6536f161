/*
 * Left or right side of a line; Left is 0 and the default.
 */
namespace BelneVel.Common.OptionPackage.SchemaUpdate
{
    public enum LinePart
    {
        Left,

        Right
    }
}
