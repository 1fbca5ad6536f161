// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace TelveVo.UX.Shared
{
    /// <summary>Children of a tree node; a node added here gets the owner as its parent.</summary>
    public class TreeNodeCollectionEx : ObservableCollection<TreeNodeEx>
    {
        private readonly TreeNodeEx owner;

        public TreeNodeCollectionEx(TreeNodeEx owner)
        {
            this.owner = owner;
        }

        public void AddRange(IEnumerable<TreeNodeEx> nodes)
        {
            foreach (var node in nodes)
            {
                Add(node);
            }
        }

        protected override void InsertItem(int index, TreeNodeEx item)
        {
            base.InsertItem(index, item);
            if (item != null)
            {
                item.Parent = owner;
            }
        }

        protected override void SetItem(int index, TreeNodeEx item)
        {
            base.SetItem(index, item);
            if (item != null)
            {
                item.Parent = owner;
            }
        }
    }
}
