// Stand-in for the GoXam diagram library (a commercial WPF control library, not served): only the members this code calls.
namespace Northwoods.GoXam
{
    /// <summary>What the first layout of a diagram invalidates.</summary>
    public enum LayoutInitial
    {
        InvalidateAll
    }
}
