/*
 * Opens the zip archive at the given path as a ZipFile.
 */
using BelneVel.CoreUtil.IO.Compression.Zip;

namespace BelneVel.WorkVisual.Trace.Config.Logic.OperationContracts
{
    public interface IZipFileAccess
    {
        ZipFile Read(string path);
    }
}
