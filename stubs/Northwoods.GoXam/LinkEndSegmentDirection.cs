// Stand-in for the GoXam diagram library (a commercial WPF control library, not served): only the members this code calls.
namespace Northwoods.GoXam
{
    public enum LinkEndSegmentDirection
    {
        None,
        Forward,
        Backward
    }
}
