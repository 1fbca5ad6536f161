/*
 * Checks for and opens files by path inside one underlying store.
 */
using System.IO;

namespace Landalia.ControllerFiles
{
    public interface IControllerFileReader
    {
        bool FileExists(string path);

        Stream GetFile(string path);
    }
}
