/*
 * Immutable event data for a reached motion target: its id, the time, and the Cartesian and joint
 * positions supplied by the raiser. The millisecond constructor converts through
 * TimeSpan.FromMilliseconds, so 1500 becomes a Time of 1.5 seconds. ToString joins all four values
 * into one line.
 */
using BelneVel.KrlInterpreter.MotionExecution.Types;
using System;

namespace BelneVel.KrlInterpreter.MotionExecution
{
    public class TargetReachedEventArgs : EventArgs
    {
        public TargetReachedEventArgs(double timeInMs, int targetId, IE6Pos cartesianPosition, IE6Axis jointPositions) :
            this(TimeSpan.FromMilliseconds(timeInMs), targetId, cartesianPosition, jointPositions) { }

        public TargetReachedEventArgs(TimeSpan time, int targetId, IE6Pos cartesianPosition, IE6Axis jointPositions)
        {
            TargetId = targetId;
            JointPositions = jointPositions;
            CartesianPosition = cartesianPosition;
            Time = time;
        }

        public int TargetId { get; }

        public TimeSpan Time { get; }

        public IE6Pos CartesianPosition { get; }

        public IE6Axis JointPositions { get; }

        public override string ToString() => 
            $"TargetId: {TargetId}, Time: {Time}, CartesianPosition: {CartesianPosition}, JointPositions: {JointPositions}";
    }
}
