// Stand-in for the GoXam diagram library (a commercial WPF control library, not served): only the members this code calls.
namespace Northwoods.GoXam.Layout
{
    /// <summary>Places nodes on a circle or an arc of it.</summary>
    public class CircularLayout : DiagramLayout
    {
        public double Spacing { get; set; }

        public double StartAngle { get; set; }

        public double SweepAngle { get; set; }

        public double AspectRatio { get; set; }
    }
}
