/*
 * Builds the debugger's colours once, in the static constructor, and exposes them as static
 * properties that the position renderer and its state badges read. Each brush is frozen right
 * after creation. In WPF that makes it unmodifiable and lets the same instance be shared by every
 * drawing call and every thread without copies.
 */
namespace BelneVel.Editors.Common.Debugging
{
    using System.Windows.Media;

    /// <summary>
    ///     Contains brushes for debugger rendering.
    /// </summary>
    internal static class DebuggerBrushes
    {
        /// <summary>
        ///     Initializes static members of the <see cref="DebuggerBrushes" /> class.
        /// </summary>
        static DebuggerBrushes() {
            InterpreterStateResetBrush = new SolidColorBrush(Color.FromRgb(255, 197, 37));
            InterpreterStateResetBrush.Freeze();
            InterpreterStateResetBorderBrush = new SolidColorBrush(Color.FromRgb(229, 205, 141));
            InterpreterStateResetBorderBrush.Freeze();

            InterpreterStateStopBrush = new SolidColorBrush(Color.FromRgb(255, 3, 0));
            InterpreterStateStopBrush.Freeze();
            InterpreterStateStopBorderBrush = new SolidColorBrush(Color.FromRgb(229, 128, 127));
            InterpreterStateStopBorderBrush.Freeze();

            // Brushes.Black is already frozen and shared, so a clone gives this class its own
            // instance to freeze.
            InterpreterStateEndBrush = Brushes.Black.Clone();
            InterpreterStateEndBrush.Freeze();
            InterpreterStateEndBorderBrush = new SolidColorBrush(Color.FromRgb(127, 127, 127));
            InterpreterStateEndBorderBrush.Freeze();

            ProgramRunPointerBrush = Brushes.Yellow;
            ProgramRunPointerBrush.Freeze();
            AdvanceRunPointerBrush = new SolidColorBrush(Color.FromRgb(93, 230, 71));
            AdvanceRunPointerBrush.Freeze();

            InactiveBackgroundBrush = Brushes.LightGray;
            InactiveBackgroundBrush.Freeze();

            // Black at 70 percent opacity, used for the small italic state labels drawn beside a
            // highlighted line.
            DebuggerInfoTextBrush = new SolidColorBrush(Colors.Black) { Opacity = 0.7 };
            DebuggerInfoTextBrush.Freeze();
        }

        public static SolidColorBrush DebuggerInfoTextBrush { get; }

        /// <summary>
        /// InactiveBackgroundBrush fills call stack lines. AdvanceRunPointerBrush fills the advance
        /// line and also colours the renderer's mixed border pen.
        /// </summary>
        public static Brush InactiveBackgroundBrush { get; set; }
        public static Brush AdvanceRunPointerBrush { get; set; }

        public static Brush ProgramRunPointerBrush { get; set; }
        
        public static Brush InterpreterStateResetBrush { get; }
        public static Brush InterpreterStateResetBorderBrush { get; }
        public static Brush InterpreterStateStopBrush { get; }
        public static Brush InterpreterStateStopBorderBrush { get; }
        public static Brush InterpreterStateEndBrush { get; }
        public static Brush InterpreterStateEndBorderBrush { get; }
    }
}
