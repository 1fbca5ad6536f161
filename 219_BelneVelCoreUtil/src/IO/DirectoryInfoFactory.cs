namespace BelneVel.CoreUtil.IO
{
    /// <summary>
    /// <see cref="IDirectoryInfoFactory"/> on the real file system.
    /// </summary>
    public class DirectoryInfoFactory : IDirectoryInfoFactory
    {
        public IDirectoryInfo Create(string directoryPath)
        {
            return new DirectoryInfoProxy(directoryPath);
        }
    }
}
