/*
 * Lists two UpdateSourceValueType options; no behaviour is attached here.
 */
namespace BelneVel.Technology.Controls
{
    public enum UpdateSourceValueType
    {
        ValueChanged,
        EndOfUserAction
    }
}
