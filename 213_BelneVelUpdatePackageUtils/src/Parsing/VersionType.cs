/*
 * Classifies parsed version information as system software, option or unknown.
 */
namespace BelneVel.Update.PackageUtils.Parsing
{
    public enum VersionType
    {
        SystemSoftware,
        Option,
        Unknown
    }
}
