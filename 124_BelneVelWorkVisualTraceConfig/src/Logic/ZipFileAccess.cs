using BelneVel.CoreUtil.IO.Compression.Zip;
using BelneVel.WorkVisual.Trace.Config.Logic.OperationContracts;

namespace BelneVel.WorkVisual.Trace.Config.Logic
{
    /// <summary>
    /// Opens zip archives from the file system.
    /// </summary>
    public class ZipFileAccess : IZipFileAccess
    {
        /// <inheritdoc />
        public ZipFile Read(string path)
        {
            return ZipFile.Read(path);
        }
    }
}
