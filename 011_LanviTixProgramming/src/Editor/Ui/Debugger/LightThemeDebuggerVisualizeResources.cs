/*
 * Supplies the light-theme brushes and pens that the debugger overlay uses for the program run
 * pointer, the advance run pointer, call stack lines, interpreter-state markers and highlighted
 * text. Every value is built once in the constructor and frozen, which makes it read-only and
 * usable from any thread.
 */
using System.Windows;
using System.Windows.Media;

namespace LanviTix.Programming.Editor.Ui.Debugger
{
   internal class LightThemeDebuggerVisualizeResources : IDebuggerVisualizeResources
   {
      public LightThemeDebuggerVisualizeResources()
      {
         InterpreterStateResetBrush = new SolidColorBrush(Color.FromRgb(0xff, 0xc5, 0x25));
         InterpreterStateResetBrush.Freeze();

         InterpreterStateResetBorderBrush = new SolidColorBrush(Color.FromRgb(0xe5, 0xcd, 0x8d));
         InterpreterStateResetBorderBrush.Freeze();

         InterpreterStateStopBrush = new SolidColorBrush(Color.FromRgb(0xff, 0x03, 0x00));
         InterpreterStateStopBrush.Freeze();

         InterpreterStateStopBorderBrush = new SolidColorBrush(Color.FromRgb(0xe5, 0x80, 0x7f));
         InterpreterStateStopBorderBrush.Freeze();

         // Clone gives a separate, unfrozen copy of the shared system brush, and that copy is then
         // frozen.
         InterpreterStateEndBrush = Brushes.Black.Clone();
         InterpreterStateEndBrush.Freeze();

         InterpreterStateEndBorderBrush = new SolidColorBrush(Color.FromRgb(0x7f, 0x7f, 0x7f));
         InterpreterStateEndBorderBrush.Freeze();

         ProgramRunPointerBrush = Brushes.Yellow;
         ProgramRunPointerBrush.Freeze();

         AdvanceRunPointerBrush = new SolidColorBrush(Color.FromRgb(0x5d, 0xe6, 0x47));
         AdvanceRunPointerBrush.Freeze();

         // FromArgb takes alpha first, so unlike the other colours this one is drawn partly
         // transparent.
         CallPointerBrush = new SolidColorBrush(Color.FromArgb(0x64, 200, 200, 200));
         CallPointerBrush.Freeze();

         InactiveBackgroundBrush = Brushes.LightGray;
         InactiveBackgroundBrush.Freeze();

         HighlightForegroundBrush = Brushes.Black;
         HighlightForegroundBrush.Freeze();

         DebuggerInfoTextBrush = new SolidColorBrush(Colors.Black);
         // Opacity has to be set before Freeze, because changing a frozen brush throws.
         DebuggerInfoTextBrush.Opacity = 0.7;
         DebuggerInfoTextBrush.Freeze();

         BorderPen = new Pen(Brushes.DarkGray, 0.5);
         BorderPen.Freeze();

         // Reuses AdvanceRunPointerBrush as the stroke, so that brush must already be assigned
         // above. The renderer uses this pen when the run pointer and the advance run pointer sit
         // on the same line.
         MixedBorderPen = new Pen(AdvanceRunPointerBrush, 1.5);
         MixedBorderPen.Freeze();
      }

      public Pen BorderPen { get; }

      public Pen MixedBorderPen { get; }

      public SolidColorBrush DebuggerInfoTextBrush { get; }

      /// <summary>
      /// Unlike the state brushes, the pointer and background brushes have setters, so they can be
      /// replaced after construction.
      /// </summary>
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

      public Brush HighlightForegroundBrush { get; }
   }
}
