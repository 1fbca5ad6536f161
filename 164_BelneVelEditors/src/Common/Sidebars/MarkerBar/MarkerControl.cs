/*
 * Keeps the markers of one part of the marker bar and shows the highest-priority one as the part's
 * background colour, tooltip and hand cursor. Add and Remove refresh that look whenever the set
 * changes, and a left click moves the editor's caret to the shown marker and scrolls to its line.
 * Dispose unhooks the click and drops the editor, so later clicks do nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace BelneVel.Editors.Common.Sidebars.MarkerBar
{
    /// <summary>
    /// One part of the marker bar: shows the colour and tooltip of the most important marker of its
    /// lines (highest priority), and a click moves the caret to that marker.
    /// </summary>
    public class MarkerControl : Border, IDisposable
    {
        private readonly List<TextMarker> markers = new List<TextMarker>();

        public MarkerControl(LandaliaTextEditor editor)
        {
            this.Editor = editor;
            // A transparent brush, unlike a null one, keeps the empty part hit-testable for mouse
            // events.
            this.Background = Brushes.Transparent;
            this.MouseLeftButtonUp += this.OnMouseLeftButtonUp;
        }

        private LandaliaTextEditor Editor { get; set; }

        /// <summary>
        /// The marker shown, or null when the part has none.
        /// </summary>
        public TextMarker ShownMarker => this.markers.OrderByDescending(m => m.Priority).FirstOrDefault();

        public void Add(TextMarker marker)
        {
            // Null and already-held markers are ignored, so each marker counts once.
            if (marker != null && !this.markers.Contains(marker))
            {
                this.markers.Add(marker);
                this.Update();
            }
        }

        public void Remove(TextMarker marker)
        {
            if (this.markers.Remove(marker))
            {
                this.Update();
            }
        }

        public void Dispose()
        {
            this.MouseLeftButtonUp -= this.OnMouseLeftButtonUp;
            this.markers.Clear();
            this.Editor = null;
        }

        private void Update()
        {
            // On equal priority the marker added first wins, because the descending sort is
            // stable.
            TextMarker marker = this.ShownMarker;
            this.Background = marker == null ? Brushes.Transparent : new SolidColorBrush(marker.Color);
            this.ToolTip = marker?.ToolTip;
            this.Cursor = marker == null ? null : Cursors.Hand;
        }

        private void OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            TextMarker marker = this.ShownMarker;
            // An offset equal to TextLength, the document's end, is still accepted; only a larger
            // one is skipped.
            if (marker == null || this.Editor == null || marker.Offset > this.Editor.Document.TextLength)
            {
                return;
            }

            this.Editor.CaretOffset = marker.Offset;
            this.Editor.ScrollToLine(this.Editor.Document.GetLineByOffset(marker.Offset).LineNumber);
            e.Handled = true;
        }
    }
}
