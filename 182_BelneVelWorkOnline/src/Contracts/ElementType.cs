/*
 * Distinguishes files from directories, with None as the zero default.
 */
namespace BelneVel.WorkOnline.Contracts
{
    public enum ElementType
    {
        None = 0,
        File = 1,
        Directory = 2
    }
}
