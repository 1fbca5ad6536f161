/*
 * Abstract base that groups file header lines under FilePart without adding members.
 */
namespace BelneVel.Krl
{
    public abstract class FileHeaderStatement : FilePart
    {

    }
}
