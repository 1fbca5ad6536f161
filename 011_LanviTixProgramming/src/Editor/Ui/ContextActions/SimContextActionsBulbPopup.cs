/*
 * A Popup that shows the bulb control for a ContextActionsBulbViewModel beside the caret line of a
 * LandaliaTextEditor. Opening adds the caret line to the icon-bar margin's ExternalRenderedLines
 * and sets the offsets to the margin's left edge and the top of the caret line, converting screen
 * pixels back to WPF units. Closing clears that list. IsDropdownOpen forwards to the bulb's inner
 * menu, which is separate from this popup's own IsOpen.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Rendering;
using BelneVel.Editors.Common;
using BelneVel.Editors.Common.ContextActions;
using BelneVel.Editors.Common.ContextActions.Views;

namespace LanviTix.Programming.Editor.Ui.ContextActions
{
    internal class SimContextActionsBulbPopup : Popup
    {
        private readonly LandaliaTextEditor editor;
        private readonly SimContextActionsBulbControl bulbControl;
        private SimIconBarLineNumberMargin iconBarMargin;

        public SimContextActionsBulbPopup(LandaliaTextEditor editor, ContextActionsBulbViewModel actions)
        {
            this.editor = editor;
            DataContext = actions;

            // With StaysOpen true, clicks outside do not dismiss the popup; it closes through
            // Close.
            StaysOpen = true;
            AllowsTransparency = true;

            bulbControl = new SimContextActionsBulbControl();
            Child = bulbControl;

            SetValue(AutomationProperties.AutomationIdProperty, "ContextActionPopup");
        }

        public bool IsDropdownOpen
        {
            get => bulbControl.IsOpen;
            set
            {
                if (value)
                    bulbControl.OpenActions();
                else
                    bulbControl.CloseActions();
            }
        }

        public ContextActionsBulbViewModel Actions => (ContextActionsBulbViewModel)DataContext;
        /// <summary>
        /// Resolved lazily and then cached; First throws if the editor has no
        /// SimIconBarLineNumberMargin among its left margins.
        /// </summary>
        public SimIconBarLineNumberMargin IconBarMargin => iconBarMargin ??
            (iconBarMargin = editor.TextArea.LeftMargins.OfType<SimIconBarLineNumberMargin>().First());

        public void Close()
        {
            IsOpen = false;
        }

        public void Open()
        {
            OpenAtIconBar();
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            IconBarMargin.ExternalRenderedLines.Clear();
        }

        /// <summary>
        /// PointToScreen gives device pixels, and this maps them back to device-independent units;
        /// at 150% scaling, (300,150) becomes (200,100). A visual without a presentation source
        /// gives (0,0).
        /// </summary>
        private static Point TransformFromDevice(Point point, Visual visual)
        {
            PresentationSource source = PresentationSource.FromVisual(visual);
            if (source?.CompositionTarget != null)
            {
                return source.CompositionTarget.TransformFromDevice.Transform(point);
            }

            return new Point(0, 0);
        }

        private void OpenAtIconBar()
        {
            try
            {
                // The line added here stays until OnClosed clears the whole list.
                IconBarMargin.ExternalRenderedLines.Add(editor.TextArea.Caret.Line);

                var screenPoint = GetCurrentLineScreenPoint(editor.TextArea.TextView, editor.TextArea.Caret.Line);

                HorizontalOffset = TransformFromDevice(IconBarMargin.PointToScreen(new System.Windows.Point(0, 0)), IconBarMargin).X;
                VerticalOffset = screenPoint.Y;
            }
            catch
            {
                // If anything above throws, the popup is placed at the mouse instead, and it is
                // still opened below.
                Placement = PlacementMode.MousePoint;
            }

            IsOpen = true;
        }

        private System.Windows.Point GetCurrentLineScreenPoint(TextView textView, int caretLine)
        {
            // GetVisualPosition is relative to the document's top, so subtracting ScrollOffset
            // gives a point within the visible view for column 1 of the line.
            Point point = textView.GetVisualPosition(new TextViewPosition(caretLine, 1), VisualYPosition.LineTop) - textView.ScrollOffset;
            return TransformFromDevice(textView.PointToScreen(point), textView);
        }
    }
}
