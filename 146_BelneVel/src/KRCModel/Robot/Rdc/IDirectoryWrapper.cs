/*
 * Declares directory creation, existence checks and file listing, with the same parameter shapes
 * as System.IO.Directory.
 */
using System.IO;


namespace BelneVel.KRCModel.Robot.Rdc
{
    public interface IDirectoryWrapper
    {
        DirectoryInfo CreateDirectory(string path);
        bool Exists(string path);
        string[] GetFiles(string path, string searchPattern, SearchOption searchOption);
        string[] GetFiles(string path);
        string[] GetFiles(string path, string searchPattern);
    }
}
