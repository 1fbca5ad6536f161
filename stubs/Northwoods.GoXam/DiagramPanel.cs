// Stand-in for the GoXam diagram library (a commercial WPF control library, not served): only the members this code calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Northwoods.GoXam
{
    /// <summary>The panel of a diagram that holds its parts.</summary>
    public class DiagramPanel : Panel
    {
        public Diagram Diagram { get; set; }

        public int ZoomTime { get; set; }

        /// <summary>Scrolls to the vertical position (the stand-in shows nothing, so there is nothing to scroll).</summary>
        public void SetVerticalOffset(double offset)
        {
        }

        /// <summary>Scrolls to the horizontal position (the stand-in shows nothing, so there is nothing to scroll).</summary>
        public void SetHorizontalOffset(double offset)
        {
        }

        /// <summary>Takes the bounds of the diagram's parts again (the stand-in lays out nothing and keeps no bounds).</summary>
        public void UpdateDiagramBounds()
        {
        }

        /// <summary>The union of the parts' bounds; empty for no parts.</summary>
        public Rect ComputeBounds(IEnumerable<Part> parts)
        {
            var result = Rect.Empty;
            foreach (var part in parts)
                result.Union(part.Bounds);
            return result;
        }

        /// <summary>The parts of the searched layers whose bounds hold the point, the top one first.</summary>
        public IEnumerable<T> FindElementsAt<T>(Point p, Func<DependencyObject, T> navig, Predicate<T> pred, SearchLayers layers) where T : class
        {
            if (this.Diagram == null)
                return Enumerable.Empty<T>();
            var parts = new List<Part>();
            if ((layers & SearchLayers.Links) != 0)
                parts.AddRange(this.Diagram.Links);
            if ((layers & SearchLayers.Nodes) != 0)
                parts.AddRange(this.Diagram.Nodes);
            return parts.AsEnumerable().Reverse().Where(part => part.Bounds.Contains(p)).Select(part => navig != null ? navig(part) : part as T)
                .Where(t => t != null && (pred == null || pred(t))).ToList();
        }

        public T FindPartAt<T>(Point p, Predicate<T> pred, SearchLayers layers) where T : Part
        {
            return this.FindElementsAt<T>(p, null, pred, layers).FirstOrDefault();
        }
    }
}
