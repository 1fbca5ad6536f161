/*
 * Exposes a package icon's content as a readable stream through OpenRead.
 */
using System.IO;

namespace BelneVel.Update.PackageUtils
{
    public interface IPackageIcon
    {
        Stream OpenRead();
    }
}
