/*
 * Index root: the list of versions, named Releases for JSON serialization.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Landalia.ControllerFiles.Index
{
    internal class FilesIndex
    {
        [JsonProperty("Releases")]
        public List<VersionIndex> Versions { get; set; }
    }
}
