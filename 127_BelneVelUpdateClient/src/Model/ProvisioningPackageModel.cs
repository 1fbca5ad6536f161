using System;
using System.Collections.Generic;

namespace BelneVel.Update.Client.Model
{
    /// <summary>
    /// JSON body of the update service REST interface (v1).
    /// </summary>
    internal class ProvisioningPackageModel
    {
        public string PackageName { get; set; }

        public string PackageType { get; set; }

        public string Version { get; set; }

        public string DownloadUrl { get; set; }

        public string ChecksumType { get; set; }

        public string Checksum { get; set; }
    }
}
