namespace BelneVel.CoreUtil.IO
{
    /// <summary>
    /// <see cref="IFileInfoFactory"/> on the real file system.
    /// </summary>
    public class FileInfoFactory : IFileInfoFactory
    {
        public IFileInfo Create(string filePath)
        {
            return new FileInfoProxy(filePath);
        }
    }
}
