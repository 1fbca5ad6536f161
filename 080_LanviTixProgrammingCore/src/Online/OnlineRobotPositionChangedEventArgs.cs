/*
 * Event data carrying a robot position as joint values and cartesian values. Note that the
 * constructor takes the joint values first. Both sequences are stored as given.
 */
using System;
using System.Collections.Generic;

namespace LanviTix.ProgrammingCore.Online
{
    public class OnlineRobotPositionChangedEventArgs : EventArgs
    {
        public OnlineRobotPositionChangedEventArgs(IEnumerable<double> jointValues, IEnumerable<double> cartesianPosition)
        {
            this.JointValues = jointValues;
            this.CartesianValues = cartesianPosition;
        }

        public IEnumerable<double> CartesianValues { get; }

        public IEnumerable<double> JointValues { get; }
    }
}
