/*
 * Immutable triple of name, version and package type that identifies a package; the version is
 * kept as plain text.
 */
namespace BelneVel.Update.Core.Packages
{
    public class PackageIdentifier : IPackageIdentifier
    {
        public PackageIdentifier(string name, string version, string packageType)
        {
            Name = name;
            Version = version;
            PackageType = packageType;
        }

        public string Name { get; }

        public string Version { get; }

        public string PackageType { get; }

        public override string ToString()
        {
            // Null parts appear as empty text.
            return $"Name: {Name}, Version: {Version}, PackageType: {PackageType}";
        }
    }
}
