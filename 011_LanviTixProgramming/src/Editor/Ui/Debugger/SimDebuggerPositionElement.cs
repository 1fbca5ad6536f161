/*
 * Marks the debugger's program run pointer in a KrlEditor and holds the state that the matching
 * background renderer and line transformer read: the run pointer line, the advance run pointer
 * line, the call stack and the interpreter state. The constructor hooks the renderer, the
 * transformer and this element into the editor, and Dispose unhooks them. Move stores the line and
 * works out whether it lies above or below the visible lines; in that case an arrow is placed at
 * the sidebar's top or bottom edge. GetChildren adds elements for the advance run pointer and the
 * call stack.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using ICSharpCode.AvalonEdit.Rendering;
using BelneVel.Editors;
using BelneVel.Editors.Common;
using BelneVel.Editors.Common.Debugging;
using BelneVel.Editors.Common.Sidebars;
using BelneVel.Editors.Common.Sidebars.IconBar;
using BelneVel.Editors.Krl;
using LanviTix.Programming.Properties;

namespace LanviTix.Programming.Editor.Ui.Debugger
{
   internal class SimDebuggerPositionElement : IPositionBasedSidebarElement, ISidebarElement, ISidebarElementSource, ISidebarElementToolTip, IDisposable
   {
      private bool disposed;
      private bool isAboveVisibleLines;
      private bool isBelowVisibleLines;
      private SimDebuggerPositionLineRenderer lineRenderer;
      private SimDebuggerPositionLineTransformer lineTransformer;

      /// <summary>
      /// DebuggerVisualizer must be assigned first. Editor reads through it, and the renderer's
      /// constructor already reads VisualizeResources through this half-built element.
      /// </summary>
      public SimDebuggerPositionElement(SimDebuggerVisualizer debuggerVisualizer, bool fullLineMode)
      {
         DebuggerVisualizer = debuggerVisualizer;
         Callstack = new List<CallStackItem>();
         // -1 means no line; Move, the renderer and GetChildren act only on values above zero.
         Line = -1;
         AdvanceLine = -1;

         lineRenderer = new SimDebuggerPositionLineRenderer(this, fullLineMode);
         lineTransformer = new SimDebuggerPositionLineTransformer(this);
         // Inserting at index 0 makes the rectangles draw before, and so beneath, the background
         // renderers already in the list.
         Editor.TextArea.TextView.BackgroundRenderers.Insert(0, lineRenderer);
         Editor.TextArea.TextView.LineTransformers.Add(lineTransformer);
         Editor.Sidebar.Add(this);

         // Scrolling changes which lines are visible, so the off-screen flags are recomputed on
         // every scroll.
         Editor.TextArea.TextView.ScrollOffsetChanged += OnTextViewScrollOffsetChanged;
         TextView = Editor.TextArea.TextView;
      }

      public event EventHandler Changed;

      public void Dispose()
      {
         Dispose(true);
         GC.SuppressFinalize(this);
      }

      public bool RenderAtPosition
      {
         get
         {
            // True only while the run pointer line is out of view, which is the only case
            // ProvidePosition can answer.
            return (isAboveVisibleLines || isBelowVisibleLines);
         }
      }

      /// <summary>
      /// Returns an imageSize square at the top edge or at the bottom edge; for example, height 400
      /// and size 16 give y 384. It throws when the line is in view, so call it only while
      /// RenderAtPosition is true.
      /// </summary>
      public Rect ProvidePosition(Size renderSize, int imageSize)
      {
         if (isAboveVisibleLines)
         {
            return new Rect(0, 0, imageSize, imageSize);
         }
         else
         {
            if (isBelowVisibleLines)
            {
               return new Rect(0, renderSize.Height - imageSize, imageSize, imageSize);
            }
            else
            {
               throw new InvalidOperationException("This must not happen ! ! !");
            }
         }
      }

      public Int32 Column
      {
         get
         {
            return 1;
         }
      }

      public ImageSource Image
      {
         get
         {
            // Off-screen arrows take priority. On screen, a run pointer shared with the advance
            // run pointer gets the mixed icon, and PointArrived picks between the two forms of
            // each icon.
            if (isAboveVisibleLines)
            {
               return DebuggerIcons.ArrowUpYellow;
            }

            if (isBelowVisibleLines)
            {
               return DebuggerIcons.ArrowDownYellow;
            }

            if (Line.Equals(AdvanceLine))
            {
               if (!PointArrived)
               {
                  return DebuggerIcons.ArrowRightMixedBuckled;
               }

               return DebuggerIcons.ArrowRightMixed;
            }
            if (!PointArrived)
            {
               return DebuggerIcons.ArrowRightBuckled;
            }
            return DebuggerIcons.ArrowRightYellow;
         }
      }

      public int Line { get; private set; }

      public Boolean RenderWhenHiddenByFold
      {
         get
         {
            return true;
         }
      }

      public ISidebar Sidebar { get; set; }

      public int ZOrder
      {
         get
         {
            return Int32.MaxValue;
         }
      }

      public void Remove()
      {
         Sidebar?.Remove(this);
      }

      /// <summary>
      /// Yields new elements on every enumeration: the advance run pointer only when it is set,
      /// then one element per call stack entry in list order, without checking the entry's line.
      /// </summary>
      public IEnumerable<ISidebarElement> GetChildren()
      {
         if (AdvanceLine > 0)
         {
            yield return new AdvanceRunPointerElement(AdvanceLine);
         }

         foreach (CallStackItem item in Callstack)
         {
            yield return new CallStackElement(item.Line);
         }
      }

      public Boolean IsRendered
      {
         get
         {
            return true;
         }
      }

      public object GetToolTip()
      {
         // The combined tooltip needs a real line that is shared with the advance run pointer.
         // Otherwise the plain run pointer text is returned, even when no line is set.
         if (Line > 0)
         {
            if (Line.Equals(AdvanceLine))
            {
               return LanviTix.Programming.Properties.Resources.ProgramAndAdvanceRunPointer;
            }
         }

         return LanviTix.Programming.Properties.Resources.ProgramPointer;
      }

      public SimDebuggerVisualizer DebuggerVisualizer { get; }

      public KrlEditor Editor
      {
         get
         {
            return DebuggerVisualizer.Editor;
         }
      }

      public TextView TextView { get; }

      public int AdvanceLine { get; set; }

      public IList<CallStackItem> Callstack { get; }

      public InterpreterState InterpreterState { get; set; }

      public bool PointArrived { get; set; }

      /// <summary>
      /// Move tells only the sidebar, through Changed; the text view repaints the rectangles only
      /// after Update or another redraw.
      /// </summary>
      public void Move(int line)
      {
         if (Editor == null)
         {
            throw new InvalidOperationException("No attached editor available ! Use the Attach(LandaliaTextEditor editor) method to attach the CurrentLineElement to an editor");
         }

         Line = line;
         // A cleared line hides both arrows and returns before Changed is raised.
         if (Line < 1)
         {
            isAboveVisibleLines = false;
            isBelowVisibleLines = false;
            return;
         }

         if (TextView.VisualLinesValid && TextView.VisualLines.Count > 0)
         {
            if (TextView.VisualLines[0].LastDocumentLine.LineNumber > line)
            {
               isAboveVisibleLines = true;
               isBelowVisibleLines = false;
            }
            else
            {
               if (TextView.VisualLines[TextView.VisualLines.Count - 1].FirstDocumentLine.LineNumber < line)
               {
                  isBelowVisibleLines = true;
                  isAboveVisibleLines = false;
               }
               else
               {
                  isBelowVisibleLines = false;
                  isAboveVisibleLines = false;
               }
            }
         }

         RaiseChanged();
      }

      public void Update()
      {
         TextView.Redraw();
      }

      protected virtual void Dispose(bool disposing)
      {
         // Unhooks everything the constructor hooked in, only once. Removing the scroll handler
         // stops Move from running after disposal.
         if (!disposed & disposing)
         {
            disposed = true;
            Editor.Sidebar?.Remove(this);
            Editor.TextArea.TextView.BackgroundRenderers.Remove(lineRenderer);
            Editor.TextArea.TextView.LineTransformers.Remove(lineTransformer);
            Editor.TextArea.TextView.ScrollOffsetChanged -= OnTextViewScrollOffsetChanged;
            lineRenderer = null;
            lineTransformer = null;
         }

         disposed = true;
      }

      protected virtual void RaiseChanged()
      {
         Changed?.Invoke(this, EventArgs.Empty);
      }

      private void OnTextViewScrollOffsetChanged(object sender, EventArgs e)
      {
         // Re-runs the visibility check for the unchanged line after the view scrolls.
         Move(Line);
      }
   }
}
