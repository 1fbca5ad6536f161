using System;
using System.Collections.Generic;

namespace BelneVel.Update.Client.Model
{
    /// <summary>
    /// JSON body of the update service REST interface (v1).
    /// </summary>
    internal class UpdateJobActionDownloadProgressModel
    {
        public long? DownloadedBytes { get; set; }

        public long? TotalBytes { get; set; }
    }
}
