/*
 * Categories of block motion used while reversing, IS_UNKNOWN being zero.
 */
namespace BelneVel.Editors.Common.Reversing
{
    internal enum BlockMotionType
    {
        IS_UNKNOWN,
        IS_OLDMOTION,
        IS_NEWMOTION,
        IS_SPLINEBLOCKMOTION,
        IS_NOMOTION,
        IS_OTHERILF
    }
}
