// Stand-in for the GoXam diagram library (a commercial WPF control library, not served): only the members this code calls.
namespace Northwoods.GoXam
{
    /// <summary>A diagram part shown for a node data item.</summary>
    public class Node : Part
    {
    }
}
