/*
 * One release's file list; Version is parsed from VersionString on each access, so a malformed
 * string throws there rather than at load.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Newtonsoft.Json;

namespace Landalia.ControllerFiles.Index
{
    [DebuggerDisplay("{Version}, {Files.Count} file(s)")]
    internal class VersionIndex
    {
        public List<FileIndex> Files { get; set; }

        [JsonIgnore]
        public Version Version => Version.Parse(VersionString);

        [JsonProperty("Version")]
        public string VersionString { get; set; }
    }
}
