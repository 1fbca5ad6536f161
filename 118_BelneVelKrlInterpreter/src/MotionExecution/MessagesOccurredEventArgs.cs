using System;
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.KrlInterpreter.MotionExecution
{
    /// <summary>
    /// Contains <see cref="EventArgs"/> for the IMotionEventsHandler.EventsOccured event.
    /// </summary>
    public class MessagesOccurredEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MessagesOccurredEventArgs"/> class.
        /// </summary>
        /// <param name="jointPositions">Joint positions.</param>
        /// <param name="cartesianPosition">Cartesian position</param>
        /// <param name="time">time in milliseconds.</param>
        /// <param name="messages">List of messages</param>
        public MessagesOccurredEventArgs(IE6Axis jointPositions, IE6Pos cartesianPosition, double time, IEnumerable<MotionMessage> messages)
            : this(jointPositions, cartesianPosition, TimeSpan.FromMilliseconds(time), messages)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="MessagesOccurredEventArgs"/> class.
        /// </summary>
        /// <param name="jointPositions">Joint positions.</param>
        /// <param name="cartesianPosition">Cartesian position</param>
        /// <param name="time">time relative to the start of motion command.</param>
        /// <param name="messages">List of messages</param>
        private MessagesOccurredEventArgs(IE6Axis jointPositions, IE6Pos cartesianPosition, TimeSpan time, IEnumerable<MotionMessage> messages)
        {
            // Positions are stored by reference and are not copied.
            JointPositions = jointPositions;
            CartesianPosition = cartesianPosition;
            Time = time;
            // Always a new mutable list, even when messages is null, so Messages is never null and
            // can be added to.
            Messages = messages?.ToList() ?? Array.Empty<MotionMessage>().ToList();
        }

        /// <summary>
        /// Gets the latest messages.
        /// </summary>
        public IList<MotionMessage> Messages { get; }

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
            // Prints the list's type name rather than its messages.
            return $"{nameof(Messages)}: {Messages}, {nameof(Time)}: {Time}, {nameof(CartesianPosition)}: {CartesianPosition}, {nameof(JointPositions)}: {JointPositions}";
        }
    }
}
