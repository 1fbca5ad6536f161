// Stand-in for the GoXam diagram library (a commercial WPF control library, not served): only the members this code calls.
namespace Northwoods.GoXam.Layout
{
    /// <summary>Where a tree layout puts a parent relative to its children.</summary>
    public enum TreeAlignment
    {
        CenterChildren,
        CenterSubtrees,
        Start,
        End
    }
}
