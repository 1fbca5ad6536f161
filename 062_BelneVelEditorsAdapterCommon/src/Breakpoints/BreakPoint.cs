/*
 * A draggable sidebar breakpoint marker that shows a fixed image and, once attached to an editor,
 * highlights its line in the text view. AttachEditor registers a background renderer and a line
 * colorizer that both read this breakpoint's line. Drop hands the new line to the base class and
 * then forces a repaint. DisposeOverride unregisters both helpers. AttachEditor must run before
 * Drop or disposal, since both use the editor it stores.
 */
using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using ICSharpCode.AvalonEdit.Rendering;

using BelneVel.Editors.Common;
using BelneVel.Editors.Common.Sidebars.IconBar;

namespace BelneVel.EditorsAdapter.Common.Breakpoints
{
  public class BreakPoint : SidebarElement
  {
    /// <summary>
    /// Shared by every instance and loaded from a pack URI into the adapter assembly's resources.
    /// </summary>
    private static readonly BitmapImage BreakpointImage = new BitmapImage(new Uri("pack://application:,,,/BelneVel.EditorsAdapter;component/Resources/BreakpointEnabled.png"));

    private BreakPointColorizer breakPointColorizer;
    private BreakpointRenderer breakpointRenderer;
    private LandaliaTextEditor textEditor;

    public BreakPoint(Location location)
    {
      Location = location;
    }

    public override bool AllowDrag
    {
      get { return true; }
    }

    public override ImageSource Image
    {
      get { return BreakpointImage; }
    }

    public override void AttachEditor(LandaliaTextEditor editor)
    {
      base.AttachEditor(editor);
      this.textEditor = editor;

      this.breakpointRenderer = new BreakpointRenderer(this);
      // Inserted at index 0 so the highlight is drawn first, beneath any background renderers
      // already registered.
      this.textEditor.TextArea.TextView.BackgroundRenderers.Insert(0, this.breakpointRenderer);

      this.breakPointColorizer = new BreakPointColorizer(this.textEditor.TextArea, this);
      this.textEditor.TextArea.TextView.LineTransformers.Add(this.breakPointColorizer);
    }

    public override void Drop(int lineNumber)
    {
      base.Drop(lineNumber);
      // The renderer reads the line only at draw time, so the background layer must be invalidated
      // for the box to follow the new line. Redraw also reruns the line transformers, so the
      // colorizer updates too.
      this.textEditor.TextArea.TextView.InvalidateLayer(KnownLayer.Background);
      this.textEditor.TextArea.TextView.Redraw();
    }

    protected override void DisposeOverride()
    {
      // Removes the same instances that AttachEditor added. Without this, the editor would keep
      // drawing this breakpoint after disposal.
      this.textEditor.TextArea.TextView.BackgroundRenderers.Remove(this.breakpointRenderer);
      this.textEditor.TextArea.TextView.LineTransformers.Remove(this.breakPointColorizer);
    }
  }
}
