using System;
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.KrlInterpreter.MotionExecution
{
    /// <summary>
    /// Contains <see cref="EventArgs"/> for the IMotionEventsHandler.EventsOccured event.
    /// </summary>
    public class EventsOccurredEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EventsOccurredEventArgs"/> class.
        /// </summary>
        /// <param name="jointsPositions">Joint positions.</param>
        /// <param name="cartesianPosition"></param>
        /// <param name="time">time in milliseconds.</param>
        /// <param name="motionEvents">array of motionEvents.</param>
        public EventsOccurredEventArgs(IE6Axis jointsPositions, IE6Pos cartesianPosition, double time, IEnumerable<MotionEvent> motionEvents)
            : this(jointsPositions, cartesianPosition, TimeSpan.FromMilliseconds(time), motionEvents)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="EventsOccurredEventArgs"/> class.
        /// </summary>
        /// <param name="jointPositions">Joint positions.</param>
        /// <param name="cartesianPosition"></param>
        /// <param name="time">time relative to the start of motion command.</param>
        /// <param name="motionEvents">Enumeration of motionEvents.</param>
        public EventsOccurredEventArgs(IE6Axis jointPositions, IE6Pos cartesianPosition, TimeSpan time, IEnumerable<MotionEvent> motionEvents)
        {
            // Positions are stored by reference and are not copied.
            JointPositions = jointPositions;
            CartesianPosition = cartesianPosition;
            Time = time;
            // The events are materialised once, so lazy sources are enumerated only here.
            IList<MotionEvent> list = motionEvents != null ? motionEvents.ToList() : null;
            // A null event list becomes an empty array, so MotionEvents is never null; the empty
            // array is fixed-size, so adding to it throws.
            MotionEvents = list ?? Array.Empty<MotionEvent>();
        }

        /// <summary>
        /// Gets the arguments of the last occured motionEvents.
        /// </summary>
        public IList<MotionEvent> MotionEvents { get; }

        /// <summary>
        /// Gets the time.
        /// </summary>
        public TimeSpan Time { get; }

        /// <summary>
        /// Gets the cartesian Position.
        /// </summary>
        public IE6Pos CartesianPosition { get; }

        /// <summary>
        /// Gets the joint positions.
        /// </summary>
        public IE6Axis JointPositions { get; }

        /// <inheritdoc />
        public override string ToString()
        {
            // Prints the list's type name rather than its elements.
            return $"{nameof(MotionEvents)}: {MotionEvents}, {nameof(Time)}: {Time}, {nameof(CartesianPosition)}: {CartesianPosition}, {nameof(JointPositions)}: {JointPositions}";
        }
    }
}
