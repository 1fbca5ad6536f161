// Stand-in for the GoXam diagram library (a commercial WPF control library, not served): only the members this code calls.
namespace Northwoods.GoXam.Layout
{
    /// <summary>Places the nodes of a directed graph in layers.</summary>
    public class LayeredDigraphLayout : DiagramLayout
    {
        /// <summary>The direction the layers flow in, in degrees.</summary>
        public double Direction { get; set; }

        public LayeredDigraphLayering LayeringOption { get; set; }
    }
}
