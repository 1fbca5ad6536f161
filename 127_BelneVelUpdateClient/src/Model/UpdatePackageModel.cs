using System;
using System.Collections.Generic;

namespace BelneVel.Update.Client.Model
{
    /// <summary>
    /// JSON body of the update service REST interface (v1).
    /// </summary>
    internal class UpdatePackageModel
    {
        public string Version { get; set; }

        public string DownloadUrl { get; set; }

        public string PackageFormat { get; set; }

        public ChecksumTypeEnum? ChecksumType { get; set; }

        public string Checksum { get; set; }
    }
}
