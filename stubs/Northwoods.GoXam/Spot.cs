// Stand-in for the GoXam diagram library (a commercial WPF control library, not served): only the members this code calls.
namespace Northwoods.GoXam
{
    /// <summary>A point on a node where links connect.</summary>
    public struct Spot
    {
        public Spot(double x, double y)
        {
            this.X = x;
            this.Y = y;
        }

        public static Spot Default { get { return new Spot(); } }

        /// <summary>The fraction of the width from the left.</summary>
        public double X { get; }

        /// <summary>The fraction of the height from the top.</summary>
        public double Y { get; }
    }
}
