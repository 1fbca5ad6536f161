/*
 * A text segment that also carries display settings: a full-line flag, nested inner segments, a
 * change string, and a background brush and pen that default to orange, with the background at 0.2
 * opacity.
 */
using ICSharpCode.AvalonEdit.Document;
using System.Collections.Generic;
using System.Windows.Media;

namespace BelneVel.Editors.Controls
{
    public class ColoredSegment : TextSegment
    {
        static readonly Color DefaultColor = Colors.Orange;

        public bool FullLine { get; set; } = false;

        public IList<ColoredSegment> InnerSegments { get; set; }

        public string Change { get; set; }

        public Brush SegmentBackground { get; set; } = new SolidColorBrush(DefaultColor) { Opacity = 0.2 };

        public Pen SegmentPen { get; set; } = new Pen(new SolidColorBrush(DefaultColor), 2);
    }
}
