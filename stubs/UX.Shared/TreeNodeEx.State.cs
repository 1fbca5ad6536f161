// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System.Collections.Generic;

namespace TelveVo.UX.Shared
{
    public partial class TreeNodeEx
    {
        private bool isSelected;
        private bool wasCut;

        /// <summary>The object the node shows.</summary>
        public virtual object Source { get; set; }

        public bool IsSelected
        {
            get => isSelected;
            set
            {
                if (isSelected != value)
                {
                    isSelected = value;
                    RaisePropertyChanged(nameof(IsSelected));
                }
            }
        }

        /// <summary>Whether the node's object is on the clipboard from a cut (shown dimmed).</summary>
        public bool WasCut
        {
            get => wasCut;
            set
            {
                if (wasCut != value)
                {
                    wasCut = value;
                    RaisePropertyChanged(nameof(WasCut));
                }
            }
        }

        /// <summary>Whether the node is being dragged.</summary>
        public bool IsBeingDragged { get; set; }

        /// <summary>This node and all nodes below it, depth first.</summary>
        public IEnumerable<TreeNodeEx> DescendantsAndSelf()
        {
            yield return this;
            foreach (TreeNodeEx child in Children)
            {
                foreach (TreeNodeEx node in child.DescendantsAndSelf())
                {
                    yield return node;
                }
            }
        }
    }
}
