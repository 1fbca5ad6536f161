// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System.Collections.Generic;

namespace TelveVo.UX.Shared
{
    /// <summary>A tree the host's tree behaviours drive: selection, filter, expand state and clipboard/drop data.</summary>
    public interface ITreeViewModel
    {
        bool IsXamTreeEx { get; }

        bool ShowDropIndicators { get; set; }

        int CollapsedNodesCount { get; set; }

        List<ITreeNode> SelectedTreeNodes { get; }

        void ApplyFilterToTreeNode(string filterText, bool searchProperties);

        void UpdateTree();

        void UpdateSelection();

        void Clear();

        void Collapse();

        void Expand();

        void DeleteData(object data, IEnumerable<ITreeNode> nodes);

        void PasteData(object data, ITreeNode target, int position);

        object CloneData(IEnumerable<ITreeNode> nodes, bool cut);
    }
}
