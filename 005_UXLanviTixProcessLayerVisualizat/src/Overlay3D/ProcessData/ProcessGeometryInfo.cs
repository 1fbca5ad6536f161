/*
 * Holds what one process marker shows: either a text label drawn in Arial with a foreground and a
 * background brush, or an image with no font and no brushes. Each marker also carries a process
 * name and an optional click action. Item returns whichever content was passed in, so a consumer
 * can tell text from image by its runtime type. Every value is set once in a constructor and only
 * read afterwards.
 */
using System;
using System.Windows.Media;

namespace UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.ProcessData
{
    public class ProcessGeometryInfo : IProcessGeometryInfo
    {
        private readonly Brush _background;

        private readonly FontFamily _fontFamily;

        private readonly Brush _foreground;

        private readonly object _item;

        private readonly string _processName;

        public ProcessGeometryInfo(Action action, string processName, string text, SolidColorBrush foreground, SolidColorBrush background)
        {
            _processName = processName;
            _item = text;
            _fontFamily = new FontFamily("Arial");
            _foreground = foreground;
            _background = background;
            MouseAction = action;
        }

        public ProcessGeometryInfo(Action action, string processName, ImageSource image)
        {
            _processName = processName;
            _item = image;
            // Image markers leave font and both brushes null, so callers must check for null
            // before using them.
            _fontFamily = null;
            _foreground = null;
            _background = null;
            MouseAction = action;
        }

        public object Item => _item;

        public Brush Foreground => _foreground;

        public Brush Background => _background;

        public FontFamily FontFamily => _fontFamily;

        public string ProcessName => _processName;

        public Action MouseAction { get; }
    }
}
