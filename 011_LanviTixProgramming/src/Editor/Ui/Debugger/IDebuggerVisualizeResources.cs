/*
 * Supplies the brushes and pens used to draw debugger state. These cover info text, run pointers,
 * call pointers, the reset, stop and end interpreter states with their border brushes, plain and
 * mixed borders, and highlight foreground.
 */
using System.Windows.Media;

namespace LanviTix.Programming.Editor.Ui.Debugger
{
   internal interface IDebuggerVisualizeResources
   {
      SolidColorBrush DebuggerInfoTextBrush { get; }

      /// <summary>
      /// Only this brush and the three pointer brushes below have setters. Every other member is
      /// read-only.
      /// </summary>
      Brush InactiveBackgroundBrush { get; set; }

      Brush AdvanceRunPointerBrush { get; set; }

      Brush ProgramRunPointerBrush { get; set; }

      Brush CallPointerBrush { get; set; }

      Brush InterpreterStateResetBrush { get; }

      Brush InterpreterStateResetBorderBrush { get; }

      Brush InterpreterStateStopBrush { get; }

      Brush InterpreterStateStopBorderBrush { get; }

      Brush InterpreterStateEndBrush { get; }

      Brush InterpreterStateEndBorderBrush { get; }

      Pen MixedBorderPen { get; }

      Pen BorderPen { get; }

      Brush HighlightForegroundBrush { get; }
   }
}
