/*
 * Recolours the text of every line the debugger marks (the run pointer, the advance run pointer
 * and the call stack lines) with the highlight foreground brush, over the renderer's background
 * rectangles.
 */
using System;
using System.Linq;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Rendering;

namespace LanviTix.Programming.Editor.Ui.Debugger
{
   internal class SimDebuggerPositionLineTransformer : DocumentColorizingTransformer
   {
      public SimDebuggerPositionLineTransformer(SimDebuggerPositionElement debuggerPositionElement)
      {
         PositionElement = debuggerPositionElement ?? throw new ArgumentNullException("debuggerPositionElement");
      }

      protected override void ColorizeLine(DocumentLine line)
      {
         if (IsHighlightedLine(line.LineNumber))
         {
            // Covers the whole line from its start to its end offset, even where the renderer
            // trims whitespace.
            ChangeLinePart(line.Offset, line.EndOffset, (VisualLineElement e) =>
            {
               e.TextRunProperties.SetForegroundBrush(VisualizeResources.HighlightForegroundBrush);
            });
         }
      }

      private bool IsHighlightedLine(int lineNumber)
      {
         // The -1 used for an unset line never matches, because document lines start at 1. The
         // call stack is searched again for each line that is colourised.
         return lineNumber == PositionElement.Line || lineNumber == PositionElement.AdvanceLine || PositionElement.Callstack.Any(c => c.Line == lineNumber);
      }

      public SimDebuggerPositionElement PositionElement { get; }

      public IDebuggerVisualizeResources VisualizeResources
      {
         get
         {
            return PositionElement.DebuggerVisualizer.VisualizeResources;
         }
      }
   }
}
