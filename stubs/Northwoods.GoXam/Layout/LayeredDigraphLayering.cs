// Stand-in for the GoXam diagram library (a commercial WPF control library, not served): only the members this code calls.
namespace Northwoods.GoXam.Layout
{
    /// <summary>How the nodes of a layered layout are put into layers.</summary>
    public enum LayeredDigraphLayering
    {
        LongestPathSource
    }
}
