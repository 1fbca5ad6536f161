// Stand-in for the GoXam diagram library (a commercial WPF control library, not served): only the members this code calls.
namespace Northwoods.GoXam
{
    /// <summary>A diagram from which the user drags nodes into another diagram.</summary>
    public class Palette : Diagram
    {
    }
}
