namespace BelneVel.KrlController.Core.IO
{
    /// <summary>
    /// A controller file system, seen through its root directory.
    /// </summary>
    public interface IKrlFileSystem : IKrlDirectoryInfo
    {
    }
}
