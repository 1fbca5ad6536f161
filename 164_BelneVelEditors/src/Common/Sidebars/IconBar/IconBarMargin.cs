using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using ICSharpCode.AvalonEdit.Editing;
using ICSharpCode.AvalonEdit.Rendering;

namespace BelneVel.Editors.Common.Sidebars.IconBar
{
    /// <summary>
    /// The margin left of the text that shows the <see cref="Sidebar"/>'s elements (bookmarks, breakpoints, run
    /// pointers) of each line. A click remembers the line it hit (<see cref="ClickedLine"/>) for the commands the
    /// margin's context menu runs; a right click opens the menu of the element on that line, or of the margin.
    /// </summary>
    public class IconBarMargin : AbstractMargin
    {
        /// <summary>Width of the margin.</summary>
        public const double MarginWidth = 18;

        /// <summary>
        /// Creates the margin of an editor over its sidebar.
        /// </summary>
        public IconBarMargin(LandaliaTextEditor textEditor, Sidebar sidebar)
        {
            this.TextEditor = textEditor ?? throw new ArgumentNullException(nameof(textEditor));
            this.Sidebar = sidebar ?? throw new ArgumentNullException(nameof(sidebar));
            this.Sidebar.RedrawRequested += this.OnRedrawRequested;
        }

        /// <summary>The editor the margin belongs to.</summary>
        public LandaliaTextEditor TextEditor { get; }

        /// <summary>The elements shown.</summary>
        public Sidebar Sidebar { get; }

        /// <summary>The document line of the last click into the margin (1 before any click).</summary>
        public int ClickedLine { get; private set; } = 1;

        /// <summary>The element on the line of the last click, null when the line shows none.</summary>
        public ISidebarElement ClickedElement { get; private set; }

        protected override Size MeasureOverride(Size availableSize)
        {
            return new Size(MarginWidth, 0);
        }

        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);
            this.ClickedLine = this.GetLineAt(e.GetPosition(this).Y);
            ISidebarElement element = this.Sidebar.GetElements(this.ClickedLine).FirstOrDefault();
            this.ClickedElement = element;
            if (e.ChangedButton != MouseButton.Right)
            {
                return;
            }

            if (element != null)
            {
                this.ShowContextMenuOverride(e, element);
            }
            else
            {
                this.ShowContextMenuOverride(e);
            }
        }

        /// <summary>
        /// Shows the context menu of an element that was right-clicked; the margin has none of its own.
        /// </summary>
        protected virtual void ShowContextMenuOverride(MouseButtonEventArgs e, ISidebarElement element)
        {
        }

        /// <summary>
        /// Shows the context menu of the margin when no element was right-clicked; the margin has none of its own.
        /// </summary>
        protected virtual void ShowContextMenuOverride(MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// The document line shown at a height of the margin.
        /// </summary>
        protected int GetLineAt(double y)
        {
            TextView view = this.TextView;
            if (view?.Document == null)
            {
                return 1;
            }

            VisualLine line = view.GetVisualLineFromVisualTop(y + view.VerticalOffset);
            return line?.FirstDocumentLine.LineNumber ?? 1;
        }

        private void OnRedrawRequested(object sender, EventArgs e)
        {
            this.InvalidateVisual();
        }
    }
}
