// Stand-in for the AvalonEdit text editor library (not served as a package): only the members this code calls.
using System.Windows;

namespace ICSharpCode.AvalonEdit.Rendering
{
    public partial class TextView
    {
        /// <summary>
        /// The position of the text position in the document's coordinates: lines are
        /// <see cref="DefaultLineHeight"/> high, columns <see cref="WideSpaceWidth"/> wide.
        /// </summary>
        public Point GetVisualPosition(TextViewPosition position, VisualYPosition yPositionMode)
        {
            double lineTop = (position.Line - 1) * this.DefaultLineHeight;
            double y;
            switch (yPositionMode)
            {
                case VisualYPosition.LineBottom:
                case VisualYPosition.TextBottom:
                    y = lineTop + this.DefaultLineHeight;
                    break;
                case VisualYPosition.LineMiddle:
                case VisualYPosition.TextMiddle:
                    y = lineTop + (this.DefaultLineHeight / 2);
                    break;
                case VisualYPosition.Baseline:
                    y = lineTop + (this.DefaultLineHeight * 0.8);
                    break;
                default:
                    y = lineTop;
                    break;
            }

            int column = position.VisualColumn > 0 ? position.VisualColumn : position.Column - 1;
            return new Point(System.Math.Max(0, column) * this.WideSpaceWidth, y);
        }
    }
}
