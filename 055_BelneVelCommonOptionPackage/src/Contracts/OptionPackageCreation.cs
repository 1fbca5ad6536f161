/*
 * Creation outcomes; the four abort values come first, so the default 0 is AbortReadOnly, not
 * Successful.
 */
namespace BelneVel.Common.OptionPackage.Contracts
{
    public enum OptionPackageCreation
    {
        AbortReadOnly,
        AbortPackagePathTooLong,
        AbortTempPathTooLong,
        AbortOptionPackageCouldNotBePrepared,
        Successful,
    }
}
