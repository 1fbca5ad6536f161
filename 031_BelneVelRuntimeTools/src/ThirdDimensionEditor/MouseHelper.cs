using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Media3D;

namespace BelneVel.RuntimeTools.ThirdDimensionEditor
{
    /// <summary>
    /// This is a helper class the handle all mouse actions.
    /// This class concentrates all mouse handling in one place
    /// </summary>
    public class MouseHelper
    {
        private PerspectiveCamera _camera; // reference to the camera
        private FrameworkElement _eventSource; // event source to add mouse event handlers
        private Point _position; // current Mouse Position
        /// <summary>
        /// Holds the last field-of-view change. It is reset on each press and each move.
        /// </summary>
        private double _diffX;

        /// <summary>
        /// Constructor to init the helperclass
        /// </summary>
        /// <param name="camera">reference to the camera we want to control</param>
        public MouseHelper(PerspectiveCamera camera)
        {
            _camera = camera;
        }

        /// <summary>
        /// This is the active event source
        /// this is neccary because the mouse events are only
        /// from the 2D screen not from the 3D world
        /// </summary>
        public FrameworkElement EventSource
        {
            get
            {
                return _eventSource;
            }
            set
            {
                // The old handlers are removed first so a replaced source stops driving the
                // camera.
                if (_eventSource != null)
                {
                    // if we had a other eventsource before, unregister the event handlers
                    _eventSource.MouseDown -= OnMouseDown;
                    _eventSource.MouseUp -= OnMouseUp;
                    _eventSource.MouseMove -= OnMouseMove;
                }
                // value must not be null, because the handlers are added to it without a check.
                _eventSource = value;
                // register the mouse handlers
                _eventSource.MouseDown += OnMouseDown;
                _eventSource.MouseUp += OnMouseUp;
                _eventSource.MouseMove += OnMouseMove;
            }
        }

        /// <summary>
        /// EventHandler for the Mouse Down
        /// </summary>
        private void OnMouseDown(object sender, MouseEventArgs e)
        {
            // we capture the mouse on the event source
            // so when the mouse goes out of the eventsource while being down,
            // we still get notifications even when its outside the 2d canvas
            Mouse.Capture(EventSource);
            // store the current mouse position
            _position = e.GetPosition(EventSource);
            // The press point starts a new drag, so no change from an earlier drag carries over.
            _diffX = 0;
        }

        /// <summary>
        /// EventHandler to handle Mouse Up and release the mouse capture
        /// </summary>
        private void OnMouseUp(object sender, MouseEventArgs e)
        {
            // release the mouse capturing
            Mouse.Capture(EventSource, CaptureMode.None);
        }

        /// <summary>
        /// EventHandler for the Mouse Move Event
        /// </summary>
        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            // we need to store the position of the mouse here,
            // because we need is after we change it!
            Point newPosition = e.GetPosition(EventSource);
            // reset the difference
                _diffX = 0;
            // if the left button is pressed, change the field of view
            if ((e.LeftButton == MouseButtonState.Pressed))
            {
                // Measured from the previous move event rather than the press point, because
                // _position updates on every move. Dragging up 10 pixels gives 5.
                _diffX = (_position.Y - newPosition.Y) * 0.5;
               
                // FieldOfView is in degrees. Dragging up narrows it, which zooms in, and dragging
                // down widens it.
                _camera.FieldOfView -= _diffX;
            }

            // Store current mouse position as new
            _position = newPosition;

        }
    }
}
