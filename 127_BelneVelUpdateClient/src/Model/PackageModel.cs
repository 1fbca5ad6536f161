using System;
using System.Collections.Generic;

namespace BelneVel.Update.Client.Model
{
    /// <summary>
    /// JSON body of the update service REST interface (v1).
    /// </summary>
    internal class PackageModel
    {
        public string Id { get; set; }

        public string Version { get; set; }

        public string PackageType { get; set; }
    }
}
