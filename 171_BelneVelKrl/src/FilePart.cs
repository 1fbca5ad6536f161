/*
 * Abstract KrlElement base shared by file parts; it adds no members.
 */
namespace BelneVel.Krl
{
    public abstract class FilePart : KrlElement
    {

    }
}
