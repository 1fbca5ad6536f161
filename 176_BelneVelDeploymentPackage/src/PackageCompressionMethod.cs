/*
 * Backed by a byte, so each compression method fits in one byte.
 */
namespace BelneVel.DeploymentPackage
{

    public enum PackageCompressionMethod : byte
    {

        None = 0x00,

        Deflate = 0x04,

        Gzip = 0x06

    }

}
