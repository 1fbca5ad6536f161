// Stand-in for the GoXam diagram library (a commercial WPF control library, not served): only the members this code calls.
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Northwoods.GoXam.Tool
{
    /// <summary>The tool that moves the selected parts or drops dragged data onto the diagram.</summary>
    public class DraggingTool
    {
        public Diagram Diagram { get; set; }

        /// <summary>Whether a drop onto another part is allowed.</summary>
        public bool DropOntoEnabled { get; set; } = true;

        /// <summary>The part under the pointer when dragging started.</summary>
        public Part CurrentPart { get; set; }

        /// <summary>The parts being dragged, with their positions when dragging started.</summary>
        public Dictionary<Part, Point> DraggedParts { get; set; }

        public virtual void DoDragEnter(DragEventArgs e)
        {
        }

        public virtual void DoDragOver(DragEventArgs e)
        {
        }

        public virtual void DoDrop(DragEventArgs e)
        {
        }

        /// <summary>Whether the node may be added to the group; a group cannot contain itself.</summary>
        public virtual bool IsValidMember(Group group, Node node)
        {
            return group != null && node != null && group != node;
        }

        /// <summary>Drops the dragged parts at the point; nothing more to do here.</summary>
        protected virtual void DropOnto(Point pt)
        {
        }

        /// <summary>The topmost node or link at the point; the selected parts are skipped when asked.</summary>
        public Part FindPartAt(Point pt, bool selectable)
        {
            return this.Diagram?.Panel.FindElementsAt<Part>(pt, null, p => !selectable || !this.Diagram.SelectedParts.Contains(p), SearchLayers.Nodes | SearchLayers.Links).FirstOrDefault();
        }
    }
}
