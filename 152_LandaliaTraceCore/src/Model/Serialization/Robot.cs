/*
 * Settable robot entry with its channel groups, channels, 3D trace options and primary and
 * secondary group names; the collections start as empty sequences rather than null, and the 3D
 * options start off.
 */
using System.Collections.Generic;
using System.Linq;

namespace Landalia.Trace.Core.Model.Serialization
{
    public class Robot
    {
        public IEnumerable<ChannelGroup> ChannelGroups { get; set; } = Enumerable.Empty<ChannelGroup>();
        public IEnumerable<Channel> Channels { get; set; } = Enumerable.Empty<Channel>();

        public bool IsTrace3DEnabled { get; set; } = false;
        public int Trace3DColorIndex { get; set; }
        public bool Is3DSyncEnabled { get; set; } = false;

        public string? PrimaryGroupName { get; set; }
        public string? SecondaryGroupName { get; set; }
    }
}
