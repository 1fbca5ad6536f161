/*
 * A scroll viewer that sets its own height from a content height and a scale, and lets the user
 * drag the view with the left mouse button. Changes to ContentHeight, Scale or the computed
 * visibility of the horizontal scroll bar each call UpdateHeight. Pressing inside the viewport
 * captures the mouse and stores the start point. Each move then scrolls by the distance since the
 * last point, and releasing the button or leaving the control ends the drag.
 */
using System.Windows.Controls;
using System.Windows;
using System;
using System.ComponentModel;
using System.Windows.Input;

namespace BelneVel.RuntimeTools.EniViewer.Controls
{
    public class EniViewerScrollViewer : ScrollViewer
    {
        public static readonly DependencyProperty ContentHeightProperty =
            DependencyProperty.Register(nameof(ContentHeight), typeof(double), typeof(EniViewerScrollViewer), new PropertyMetadata(1.0));

        public double ContentHeight
        {
            get { return (double)GetValue(ContentHeightProperty); }
            set { SetValue(ContentHeightProperty, value); }
        }

        public static readonly DependencyProperty ScaleProperty =
            DependencyProperty.Register(nameof(Scale), typeof(double), typeof(EniViewerScrollViewer), new PropertyMetadata(1.0));

        public double Scale
        {
            get { return (double)GetValue(ScaleProperty); }
            set { SetValue(ScaleProperty, value); }
        }

        void UpdateHeight()
        {
            // Example: ContentHeight 200 and Scale 1.5 give 300, plus the system scroll bar height
            // while the horizontal bar is shown, so the bar does not cover content.
            Height = ContentHeight * Scale + (ComputedHorizontalScrollBarVisibility == Visibility.Visible ? SystemParameters.ScrollHeight : 0);
        }

        public EniViewerScrollViewer()
        {
            DependencyPropertyDescriptor.FromProperty(ComputedHorizontalScrollBarVisibilityProperty, typeof(ScrollViewer)).AddValueChanged(this, ValueChanged);
            DependencyPropertyDescriptor.FromProperty(ScaleProperty, typeof(EniViewerScrollViewer)).AddValueChanged(this, ValueChanged);
            DependencyPropertyDescriptor.FromProperty(ContentHeightProperty, typeof(EniViewerScrollViewer)).AddValueChanged(this, ValueChanged);
        }

        void ValueChanged(object sender, EventArgs e)
        {
            UpdateHeight();
        }

        /// <summary>
        /// Holds a value only while a drag is in progress; null means mouse moves do not scroll.
        /// </summary>
        private Point? lastDragPoint;

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (lastDragPoint.HasValue)
            {
                Point posNow = e.GetPosition(this);
                double dX = posNow.X - lastDragPoint.Value.X;
                double dY = posNow.Y - lastDragPoint.Value.Y;

                lastDragPoint = posNow;

                // Offsets move opposite to the mouse, so the content follows the pointer: dragging
                // 10 units right lowers the horizontal offset by 10.
                ScrollToHorizontalOffset(HorizontalOffset - dX);
                ScrollToVerticalOffset(VerticalOffset - dY);
            }
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            var position = e.GetPosition(this);
            // Only presses inside the viewport start a drag, so clicks on the scroll bars keep
            // their usual behaviour.
            if (position.X <= ViewportWidth && position.Y < ViewportHeight)
            {
                Cursor = Cursors.SizeAll;
                lastDragPoint = position;
                Mouse.Capture(this);
            }
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            Cursor = Cursors.Arrow;
            ReleaseMouseCapture();
            lastDragPoint = null;
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            Cursor = Cursors.Arrow;
            ReleaseMouseCapture();
            lastDragPoint = null;
        }
    }
}
