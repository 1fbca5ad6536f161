/*
 * A file path tied to a package identity, readable through OpenRead.
 */
using System.IO;

namespace BelneVel.Update.Core.Packages
{
    public interface IPackageFile
    {
        IPackageIdentifier Package { get; }

        string FilePath { get; }

        Stream OpenRead();
    }
}
