namespace BelneVel.Update.Core
{
    /// <summary>
    /// Changeable copy of a package, used when a session rewrites download URLs.
    /// </summary>
    public class EditableUpdatePackage : IUpdatePackage
    {
        public EditableUpdatePackage(IUpdatePackage package)
        {
            Version = package.Version;
            DownloadUrl = package.DownloadUrl;
            PackageFormat = package.PackageFormat;
            ChecksumType = package.ChecksumType;
            Checksum = package.Checksum;
        }

        public string Version { get; set; }

        public string DownloadUrl { get; set; }

        public string PackageFormat { get; set; }

        public ChecksumType ChecksumType { get; set; }

        public string Checksum { get; set; }
    }
}
