using System;
using System.Collections.Generic;

namespace BelneVel.Update.Client.Model
{
    /// <summary>
    /// JSON body of the update service REST interface (v1).
    /// </summary>
    internal class PatchUpdateJobModel
    {
        public PatchUpdateJobModel(string id)
        {
            Id = id;
        }

        public string Id { get; set; }

        public bool? Execute { get; set; }

        public bool? Cancel { get; set; }

        public bool? ForceStart { get; set; }
    }
}
