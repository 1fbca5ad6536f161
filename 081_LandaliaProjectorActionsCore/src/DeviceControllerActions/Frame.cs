/*
 * Holds six values, X, Y, Z and A, B, C, and formats them as one line of text.
 */
using System.Globalization;

namespace Landalia.Projector.ActionsCore.DeviceControllerActions
{
    public class Frame
    {
        public double A { get; set; }

        public double B { get; set; }

        public double C { get; set; }

        public double X { get; set; }

        public double Y { get; set; }

        public double Z { get; set; }

        public override string ToString()
        {
            // Uses the current culture, so 1.5 may print as 1,5 on some machines; the doubled
            // braces print literal braces.
            return string.Format(CultureInfo.CurrentCulture, "{{ X {0}, Y {1}, Z {2}, A {3}, B {4}, C {5} }}", X, Y, Z, A, B, C);
        }
    }
}
