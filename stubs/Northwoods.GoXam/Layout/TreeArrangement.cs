// Stand-in for the GoXam diagram library (a commercial WPF control library, not served): only the members this code calls.
namespace Northwoods.GoXam.Layout
{
    /// <summary>How the trees of a tree layout are arranged.</summary>
    public enum TreeArrangement
    {
        FixedRoots
    }
}
