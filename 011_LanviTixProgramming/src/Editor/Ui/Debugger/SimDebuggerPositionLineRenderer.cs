/*
 * Paints rounded rectangles in the text view's background layer behind the run pointer line, the
 * advance run pointer line and each call stack line, using the state kept in
 * SimDebuggerPositionElement and the visualizer's colours. Depending on FullLineMode, a rectangle
 * covers the whole line, a folded section containing the line's start, or only the text between
 * leading and trailing whitespace. Beside each rectangle it draws a small marker and label for the
 * current interpreter state, taken from a table built at construction, or an interrupt icon for
 * call stack entries that carry one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Rendering;
using BelneVel.Editors.Common.Debugging;
using BelneVel.Editors.Common.Folding;
using BelneVel.Editors.Krl;
using LanviTix.Programming.Properties;

namespace LanviTix.Programming.Editor.Ui.Debugger
{
   internal class SimDebuggerPositionLineRenderer : IBackgroundRenderer, ITextViewConnect
   {
      /// <summary>
      /// Maps interpreter states to their markers. A state missing from the map gets neither a
      /// marker nor an interrupt icon.
      /// </summary>
      private readonly Dictionary<InterpreterState, InterpreterRenderingInfo> interpreterRendering;
      private LandaliaFoldingManager foldingManager;

      public SimDebuggerPositionLineRenderer(SimDebuggerPositionElement debuggerPositionElement, bool fullLineMode)
      {
         PositionElement = debuggerPositionElement ?? throw new ArgumentNullException("debuggerPositionElement");
         FullLineMode = fullLineMode;
         interpreterRendering = InitializeInterpreterRendering();
      }

      /// <summary>
      /// Draws in a fixed order, so later rectangles cover earlier ones: the two pointers first,
      /// then the call stack. When both pointers share a line, a single rectangle with the mixed
      /// pen marks it.
      /// </summary>
      public void Draw(TextView textView, DrawingContext drawingContext)
      {
         if (PositionElement.Line.Equals(PositionElement.AdvanceLine))
         {
            if (PositionElement.Line > 0)
            {
               DrawLine(textView, drawingContext, PositionElement.Line, VisualizeResources.ProgramRunPointerBrush, VisualizeResources.MixedBorderPen);
            }
         }
         else
         {
            if (PositionElement.Line > 0)
            {
               DrawLine(textView, drawingContext, PositionElement.Line, VisualizeResources.ProgramRunPointerBrush, VisualizeResources.BorderPen);
            }

            if (PositionElement.AdvanceLine > 0)
            {
               DrawLine(textView, drawingContext, PositionElement.AdvanceLine, VisualizeResources.AdvanceRunPointerBrush, VisualizeResources.BorderPen);
            }
         }

         foreach (CallStackItem item in PositionElement.Callstack)
         {
            if (item.Line > 0)
            {
               // Call stack lines pass their Interrupt flag, which matters only for states whose
               // entry has Render set to false.
               DrawLine(textView, drawingContext, item.Line, VisualizeResources.InactiveBackgroundBrush, VisualizeResources.BorderPen, item.Interrupt);
            }
         }
      }

      public KnownLayer Layer
      {
         get
         {
            return KnownLayer.Background;
         }
      }

      public void AddToTextView(TextView textView)
      {
         // When the service is missing, the cast gives null, and full-line segments then ignore
         // folds.
         foldingManager = (LandaliaFoldingManager)textView.Services.GetService(typeof(LandaliaFoldingManager));
      }

      public void RemoveFromTextView(TextView textView)
      {
         foldingManager = null;
      }

      public bool FullLineMode { get; }

      public SimDebuggerPositionElement PositionElement { get; }

      public IDebuggerVisualizeResources VisualizeResources
      {
         get
         {
            return PositionElement.DebuggerVisualizer.VisualizeResources;
         }
      }

      private void DrawInterpreterState(DrawingContext drawingContext, bool flash, InterpreterRenderingInfo info, Rect rect)
      {
         // Skips rectangles at or above the top edge, which includes the zero rectangle that
         // DrawLine gets when a segment has no visual rectangle.
         if (rect.Location.Y <= 0)
         {
            return;
         }

         double x = rect.Location.X + rect.Width + 5;
         // Centres the 7-pixel marker 5 pixels to the right of the rectangle. A rectangle at x
         // 100, y 40 with width 50 and height 16 puts the marker at x 155, y 44.5.
         double y = rect.Location.Y + (rect.Height - 7) / 2;

         Rect colorizerRectangle = new Rect(new Point(x, y), new Size(7, 7));

         // A state with its own marker ignores the interrupt flag. Otherwise the interrupt icon
         // and label are drawn only when flash is set.
         if (info.Render)
         {
            drawingContext.DrawRectangle(info.Brush, info.Pen, colorizerRectangle);
            Typeface typeface = new Typeface(new FontFamily("Areal"), FontStyles.Normal, FontWeights.Light, FontStretches.Normal);
            // The label starts 4 pixels after the 7-pixel marker and 1 pixel higher.
            drawingContext.DrawText(TextFormatterFactory.CreateFormattedText(info.Text, typeface, 9, VisualizeResources.DebuggerInfoTextBrush),
               new Point(colorizerRectangle.X + 11, colorizerRectangle.Y - 1));
         }
         else
         {
            if (flash)
            {
               drawingContext.DrawImage(DebuggerIcons.Flash, colorizerRectangle);
               Typeface typeface = new Typeface(new FontFamily("Areal"), FontStyles.Normal, FontWeights.Light, FontStretches.Normal);
               drawingContext.DrawText(TextFormatterFactory.CreateFormattedText("Interrupt", typeface, 9, VisualizeResources.DebuggerInfoTextBrush),
                  new Point(colorizerRectangle.X + 11, colorizerRectangle.Y - 1));
            }
         }
      }

      /// <summary>
      /// Runs from the constructor, so the state brushes are read from the resources only once.
      /// MoveFailed, Reset and Switch get no marker; End, ResetAndStop and Stop get a coloured
      /// square with a label.
      /// </summary>
      private Dictionary<InterpreterState, InterpreterRenderingInfo> InitializeInterpreterRendering()
      {
         return new Dictionary<InterpreterState, InterpreterRenderingInfo>()
         {
            {InterpreterState.MoveFailed, new InterpreterRenderingInfo(false) },
            {
               InterpreterState.End,
               new InterpreterRenderingInfo(true, VisualizeResources.InterpreterStateEndBrush, new Pen(VisualizeResources.InterpreterStateEndBorderBrush, 1))
               {
                  Text = Resources.InterpreterStateEnd
               }
            },
            {InterpreterState.Reset, new InterpreterRenderingInfo(false) },
            {InterpreterState.ResetAndStop, new InterpreterRenderingInfo(true, VisualizeResources.InterpreterStateResetBrush, new Pen(VisualizeResources.InterpreterStateResetBorderBrush, 1)) { Text = Resources.InterpreterStateReset } },
            {InterpreterState.Stop, new InterpreterRenderingInfo(true, VisualizeResources.InterpreterStateStopBrush, new Pen(VisualizeResources.InterpreterStateStopBorderBrush, 1)) { Text = Resources.InterpreterStateStopped } },
            {InterpreterState.Switch, new InterpreterRenderingInfo(false) }
         };
      }

      private void DrawLine(TextView textView, DrawingContext drawingContext, int lineToRender, Brush brush, Pen borderPen, bool flash = false)
      {
         TextSegment segment = GetSegmentToDraw(textView.Document, lineToRender);
         if (segment == null)
         {
            return;
         }

         // Only the first rectangle of the segment is used, widened by 2 pixels, so a segment
         // spanning several visual lines is marked on its first one only.
         Rect firstRect = BackgroundGeometryBuilder.GetRectsForSegment(textView, segment).FirstOrDefault();
         firstRect = new Rect(firstRect.Location, new Size(firstRect.Width + 2, firstRect.Height));

         drawingContext.DrawRoundedRectangle(brush, borderPen, firstRect, 1, 1);
         InterpreterRenderingInfo info;
         // The state marker follows every drawn rectangle, call stack lines included, because all
         // of them share the element's single InterpreterState.
         if (interpreterRendering.TryGetValue(PositionElement.InterpreterState, out info))
         {
            DrawInterpreterState(drawingContext, flash, info, firstRect);
         }
      }

      private TextSegment GetFullLineSegment(TextDocument document, int lineToRender)
      {
         // Line numbers past the end give null. Numbers below 1 make GetLineByNumber throw, and
         // GetSegmentToDraw turns that into null.
         if (document.LineCount < lineToRender)
         {
            return null;
         }

         DocumentLine docLine = document.GetLineByNumber(lineToRender);

         if (foldingManager != null)
         {
            LandaliaFoldingSection fold = null;
            // sections at the offset in reverse order, so we can take the outermost one
            // example: while statment at offset 0 has some sub-folds, e.g. a prompt statement, choosing the innermost one would lead
            // to weird renderings of the current run pointer
            foreach (LandaliaFoldingSection section in foldingManager.GetFoldingsContaining(docLine.Offset).Reverse())
            {
               if (section.IsFolded)
               {
                  fold = section;
               }
            }

            // When a folded section is found, the rectangle surrounds the whole fold instead of
            // the single line.
            if (fold != null)
            {
               var res = new TextSegment();
               res.StartOffset = fold.StartOffset;
               res.EndOffset = fold.EndOffset;

               return res;
            }
         }

         var result = new TextSegment();
         result.StartOffset = docLine.Offset;
         result.EndOffset = docLine.EndOffset;

         return result;
      }

      private TextSegment GetSegmentToDraw(TextDocument document, int lineToRender)
      {
         try
         {
            if (FullLineMode)
            {
               return GetFullLineSegment(document, lineToRender);
            }

            return GetSegmentWithoutWhitespaces(document, lineToRender);
         }
         catch (ArgumentOutOfRangeException)
         {
            return null;
         }
      }

      private TextSegment GetSegmentWithoutWhitespaces(TextDocument document, int lineToRender)
      {
         if (document.LineCount < lineToRender)
         {
            return null;
         }

         DocumentLine docLine = document.GetLineByNumber(lineToRender);

         // Trims whitespace at both ends. A line at offset 100 holding three spaces, PTP P1 and
         // two spaces gives the segment 103 to 109.
         int startOffset = TextUtilities.GetWhitespaceAfter(document, docLine.Offset).EndOffset;
         int endOffset = TextUtilities.GetWhitespaceBefore(document, docLine.EndOffset).Offset;

         // Blank or whitespace-only lines give null and get no rectangle.
         if (startOffset >= endOffset)
         {
            return null;
         }

         TextSegment result = new TextSegment();
         result.StartOffset = startOffset;
         result.EndOffset = endOffset;
         return result;
      }

      /// <summary>
      /// Drawing data for one interpreter state. The constructor without brush and pen is used only
      /// for states with Render set to false, and DrawInterpreterState reads Brush and Pen only
      /// when Render is true.
      /// </summary>
      private class InterpreterRenderingInfo
      {
         private string text;

         public InterpreterRenderingInfo(bool render)
         {
            Render = render;
         }

         public InterpreterRenderingInfo(bool render, Brush brush, Pen pen)
         {
            Brush = brush ?? throw new ArgumentNullException("brush");
            Pen = pen ?? throw new ArgumentNullException("pen");
            Render = render;
         }
         internal Brush Brush { get; }

         internal Pen Pen { get; }

         internal bool Render { get; }

         internal string Text
         {
            get
            {
               // An unset label is drawn as empty text.
               return text ?? string.Empty;
            }
            set
            {
               text = value;
            }
         }
      }
   }
}
