/*
 * Tells which algorithm, Sha1 or Md5, produced a package's Checksum, or None.
 */
namespace BelneVel.Update.Core
{
    public enum ChecksumType
    {
        None,
        Sha1,
        Md5
    }
}
