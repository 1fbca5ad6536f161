/*
 * Supplies a fixed set of WPF brushes and pens that debugger visualization code reads through
 * IDebuggerVisualizeResources. They cover fill and border colors for the interpreter reset, stop
 * and end states, the pointer highlights, an inactive background, highlight and info text colors,
 * and two pens. Every object is created and frozen once in the constructor, so it is immutable
 * afterwards and can be shared across threads and repeated renderings.
 */
using System.Windows.Media;

namespace LanviTix.Programming.Editor.Ui.Debugger
{
    internal class DarkThemeDebuggerVisualizeResources : IDebuggerVisualizeResources
    {
        public DarkThemeDebuggerVisualizeResources()
        {
            // Each state brush and its border brush get the same color, so a state marker's fill
            // and outline match.
            this.InterpreterStateResetBrush = new SolidColorBrush(Color.FromRgb(255, 197, 37));
            this.InterpreterStateResetBrush.Freeze();

            this.InterpreterStateResetBorderBrush = new SolidColorBrush(Color.FromRgb(255, 197, 37));
            this.InterpreterStateResetBorderBrush.Freeze();

            this.InterpreterStateStopBrush = new SolidColorBrush(Color.FromRgb(255, 3, 0));
            this.InterpreterStateStopBrush.Freeze();

            this.InterpreterStateStopBorderBrush = new SolidColorBrush(Color.FromRgb(255, 3, 0));
            this.InterpreterStateStopBorderBrush.Freeze();

            this.InterpreterStateEndBrush = new SolidColorBrush(Color.FromRgb(189, 189, 189));
            this.InterpreterStateEndBrush.Freeze();

            this.InterpreterStateEndBorderBrush = new SolidColorBrush(Color.FromRgb(189, 189, 189));
            this.InterpreterStateEndBorderBrush.Freeze();

            this.ProgramRunPointerBrush = new SolidColorBrush(Color.FromRgb(255, 255, 0));
            this.ProgramRunPointerBrush.Freeze();

            this.AdvanceRunPointerBrush = new SolidColorBrush(Color.FromRgb(93, 230, 71));
            this.AdvanceRunPointerBrush.Freeze();

            // An alpha of 50 out of 255 makes the call pointer about 20 % opaque, so it tints what
            // lies beneath rather than hiding it.
            this.CallPointerBrush = new SolidColorBrush(Color.FromArgb(50, 142, 142, 142));
            this.CallPointerBrush.Freeze();

            this.InactiveBackgroundBrush = Brushes.LightGray;
            this.InactiveBackgroundBrush.Freeze();

            this.HighlightForegroundBrush = new SolidColorBrush(Color.FromRgb(57, 57, 57));
            this.HighlightForegroundBrush.Freeze();

            // An alpha of 160 out of 255 gives the info text about 63 % opacity.
            this.DebuggerInfoTextBrush = new SolidColorBrush(Color.FromArgb(160, 191, 191, 191));
            this.DebuggerInfoTextBrush.Freeze();

            // A zero-width transparent pen, so borders drawn with it leave no visible outline.
            this.BorderPen = new Pen(Brushes.Transparent, 0);
            this.BorderPen.Freeze();

            // Built from the advance pointer brush, which must already be assigned above; the
            // outline is drawn 1 unit wide in that same green.
            this.MixedBorderPen = new Pen(this.AdvanceRunPointerBrush, 1);
            this.MixedBorderPen.Freeze();
        }

        public SolidColorBrush DebuggerInfoTextBrush { get; }

        public Brush InactiveBackgroundBrush { get; set; }

        public Brush AdvanceRunPointerBrush { get; set; }

        public Brush ProgramRunPointerBrush { get; set; }

        public Brush CallPointerBrush { get; set; }

        public Brush InterpreterStateResetBrush { get; }

        public Brush InterpreterStateResetBorderBrush { get; }

        public Brush InterpreterStateStopBrush { get; }

        public Brush InterpreterStateStopBorderBrush { get; }

        public Brush InterpreterStateEndBrush { get; }

        public Brush InterpreterStateEndBorderBrush { get; }

        public Pen MixedBorderPen { get; }

        public Pen BorderPen { get; }

        public Brush HighlightForegroundBrush { get; }
    }
}
