// Stand-in for the GoXam diagram library (a commercial WPF control library, not served): only the members this code calls.
namespace Northwoods.GoXam
{
    /// <summary>A point on a node where links connect.</summary>
    public struct Spot
    {
        public static Spot Default { get { return new Spot(); } }
    }
}
