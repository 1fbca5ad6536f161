// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System.Collections.Generic;

namespace TelveVo.Create3D
{
    /// <summary>The host's swept volume layout item: samples the geometry of nodes while they move.</summary>
    public interface ISweptVolume : ILayoutItem
    {
        SweptVolumeMethod Method { get; set; }

        int DecompositionQuality { get; set; }

        IMaterial Material { get; set; }

        ISimNode TargetNode { get; set; }

        void SetNodeList(IList<NodeListEntry> nodes);

        void Begin();

        void Next();

        void End();

        void Store();

        void Clear();
    }
}
