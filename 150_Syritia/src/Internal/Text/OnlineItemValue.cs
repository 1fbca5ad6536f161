/*
 * Holds what is drawn for one online item: the full converted text, that text cut to the box
 * width, and the tooltip text. It also holds a category, starting as Unknown, that picks the text
 * color, plus the screen rectangles and colors that OnlineView fills in before painting.
 */
using System.Drawing;

namespace Syritia.Internal.Text
{
    internal class OnlineItemValue
    {
        public OnlineItemValue(string realValue, string displayValue)
        {
            this.RealValue = realValue;
            this.DisplayValue = displayValue;
            this.Category = OnlineValueCategory.Unknown;
        }

        public string RealValue { get; set; }

        public string DisplayValue { get; set; }

        public string ToolTipValue { get; set; }

        public OnlineValueCategory Category { get; set; }

        public Rectangle BoundingRectangle { get; set; }

        public Rectangle ClippingRectangle { get; set; }

        public Color TextColor { get; set; }

        public Color BackgroundColor { get; set; }

        public Color FrameColor { get; set; }
    }
}
