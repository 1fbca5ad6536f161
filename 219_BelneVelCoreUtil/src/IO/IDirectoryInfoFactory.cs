/*
 * Creates an IDirectoryInfo for a given directory path.
 */
namespace BelneVel.CoreUtil.IO
{
    public interface IDirectoryInfoFactory
    {
        IDirectoryInfo Create(string directoryPath);
    }
}
