using System;
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore.RoboTeam
{
    /// <summary>
    /// Encapsulates event args for a change of a robot frame.
    /// </summary>
    public class RobotFrameChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RobotFrameChangedEventArgs"/> class.
        /// </summary>
        /// <param name="robotFrame">
        /// The changed robot frame.
        /// </param>
        /// <param name="changeType">
        /// The type of change.
        /// </param>
        /// <param name="property">
        /// The changed property.
        /// </param>
        /// <param name="propertyChangeType">
        /// The type of the property change.
        /// </param>
        /// <param name="oldValue">
        /// The previous value.
        /// </param>
        public RobotFrameChangedEventArgs(IRobotFrame robotFrame, RobotFrameChangeType changeType, IProperty property, PropertyChangeType propertyChangeType, object oldValue)
        {
            // The values are stored as given and none are validated, so any of them may be null.
            RobotFrame = robotFrame;
            ChangeType = changeType;
            Property = property;
            PropertyChangeType = propertyChangeType;
            OldValue = oldValue;
        }

        /// <summary>
        /// Gets the changed <see cref="IRobotFrame"/>.
        /// </summary>
        public IRobotFrame RobotFrame { get; }

        /// <summary>
        /// Gets the type of change.
        /// </summary>
        public RobotFrameChangeType ChangeType { get; }

        /// <summary>
        /// Gets the changed property.
        /// </summary>
        public IProperty Property { get; }

        /// <summary>
        /// Gets the type of the property change.
        /// </summary>
        public PropertyChangeType PropertyChangeType { get; }

        /// <summary>
        /// Gets the previous value.
        /// </summary>
        public object OldValue { get; }

        /// <inheritdoc/>
        public override string ToString() =>
            $"RobotFrame: {RobotFrame?.Name}, ChangeType: {ChangeType}, Property: {Property}, PropertyChangeType: {PropertyChangeType}, OldValue: {OldValue}";
    }
}
