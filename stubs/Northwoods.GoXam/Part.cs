// Stand-in for the GoXam diagram library (a commercial WPF control library, not served): only the members this code calls.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Northwoods.GoXam.Model;

namespace Northwoods.GoXam
{
    /// <summary>A diagram element shown for one data item.</summary>
    public partial class Part : ContentPresenter
    {
        /// <summary>The model data this part shows.</summary>
        public object Data { get; set; }

        public Diagram Diagram { get; set; }

        public IDiagramModel Model { get { return this.Diagram?.Model; } }

        /// <summary>The element that draws the part: the part itself here.</summary>
        public FrameworkElement VisualElement { get { return this; } }

        public Rect Bounds { get; set; }

        /// <summary>The bounds of one element of the part in model coordinates: the part's bounds here.</summary>
        public Rect GetElementBounds(FrameworkElement elt)
        {
            return this.Bounds;
        }

        /// <summary>The nearest visual ancestor (or the element itself) of type T.</summary>
        public static T FindAncestor<T>(DependencyObject v) where T : class
        {
            while (v != null && !(v is T))
                v = VisualTreeHelper.GetParent(v);
            return v as T;
        }
    }
}
