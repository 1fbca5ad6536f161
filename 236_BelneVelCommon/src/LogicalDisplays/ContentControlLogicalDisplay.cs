/*
 * Wraps a content control as a display that is always open and permanent. Opening and closing do
 * nothing, and selecting it only makes the control visible before the base selection runs.
 */
using System.Windows;
using System.Windows.Controls;

namespace BelneVel.Common.LogicalDisplays
{
    /// <summary>
    /// A permanent display: a content control of the main window.
    /// </summary>
    public class ContentControlLogicalDisplay : LogicalDisplay
    {
        private readonly string id;
        private readonly ContentControl panel;

        public ContentControlLogicalDisplay(string id, ContentControl panel)
        {
            this.id = id;
            this.panel = panel;
        }

        public override string ID
        {
            get { return this.id; }
        }

        public override bool IsPermanent
        {
            get { return true; }
        }

        public override bool IsOpen
        {
            get { return true; }
        }

        public override bool IsVisibleWhenOpen
        {
            // Follows WPF's IsVisible, which is also false when an ancestor is hidden or the
            // control has not been shown yet.
            get { return this.panel.IsVisible; }
        }

        public override bool HasCaption
        {
            get { return false; }
        }

        /// <summary>
        /// Only stores the value; HasCaption stays false whatever is set.
        /// </summary>
        public override string Caption { get; set; }

        public override UIElement Content
        {
            // Content that is not a UIElement reads back as null.
            get { return this.panel.Content as UIElement; }
            set { this.panel.Content = value; }
        }

        public override void Open(object displayParameters)
        {
        }

        public override void Close()
        {
        }

        public override void Select()
        {
            this.panel.Visibility = Visibility.Visible;
            base.Select();
        }
    }
}
