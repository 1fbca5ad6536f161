// Stand-in for the GoXam diagram library (a commercial WPF control library, not served): only the members this code calls.
using System.Windows.Media;
using System.Windows.Shapes;

namespace Northwoods.GoXam
{
    /// <summary>The shape that draws a link's path.</summary>
    public class LinkShape : Shape
    {
        protected override Geometry DefiningGeometry
        {
            get { return Geometry.Empty; }
        }
    }
}
