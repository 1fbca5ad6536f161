/*
 * Draws the link from a shared smart pad to a controller as a light gray dotted line with no
 * underlying object.
 */
using System.Windows.Media;

namespace BelneVel.CellConfiguration.ViewModel
{
    public class SmartPadWireViewModel : WireViewModel
    {
        public SmartPadWireViewModel(SmartPadNodeViewModel fromNode, DeviceControllerNodeViewModel toNode) 
            : base(fromNode, toNode, WireType.SmartPadToController)
        {
        }

        public override Brush Stroke
        {
            get
            {
                return Brushes.LightGray;
            }
        }

        public override DoubleCollection StrokeDashArray
        {
            get
            {
                // Dashes and gaps of equal length, 2 stroke thicknesses each, created anew on
                // every read.
                return new DoubleCollection { 2, 2 };
            }
        }

        public override object Object
        {
            get
            {
                return null;
            }
        }
    }
}
