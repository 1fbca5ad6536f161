// Stand-in for the DynamicDataDisplay (D3) WPF chart library (not served): only the members this code calls.
namespace Microsoft.Research.DynamicDataDisplay
{
    /// <summary>The visible area of a plotter in data coordinates.</summary>
    public class Viewport2D
    {
        /// <summary>Whether the visible area follows the data when graphs change.</summary>
        public bool AutoFitToView { get; set; } = true;
    }
}
