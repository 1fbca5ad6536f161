using System;
using BelneVel.Atoms.Path;

namespace BelneVel.AtomsServicesInterfaces
{
    /// <summary>
    /// Provides data needed to update GUI objects during a simulation run.
    /// </summary>
    public class SimulationHeartBeatEventArgs : EventArgs
    {
        /// <summary>
        /// The current execution position of given path; this value is provided by a cycle time simulation.
        /// </summary>
        private double logicalPosition;

        /// <summary>
        /// Path, which is currently simulated.
        /// </summary>
        private IPath path;

        /// <summary>
        /// Initializes a new instance of the <see cref="SimulationHeartBeatEventArgs"/> class.
        /// </summary>
        /// <param name="path">
        /// Path, which is currently simulated.
        /// </param>
        /// <param name="logicalPosition">
        /// The execution position of given path; this value is provided by a cycle time simulation.
        /// </param>
        public SimulationHeartBeatEventArgs(IPath path, double logicalPosition)
        {
            // Both values are stored as given; the constructor does not check path for null or the
            // position for any range.
            this.logicalPosition = logicalPosition;
            this.path = path;
        }

        /// <summary>
        /// Gets or sets the current execution position of given path.
        /// </summary>
        public double LogicalPosition
        {
            get
            {
                return logicalPosition;
            }
            // The setter lets a handler move the position after the event is raised; every later
            // handler of the same event sees the changed value.
            set
            {
                logicalPosition = value;
            }
        }

        /// <summary>
        /// Gets or sets the path, which is currently simulated.
        /// </summary>
        public IPath Path
        {
            get
            {
                return path;
            }
            // Replacing the path here does not reset LogicalPosition, so a new path keeps the
            // position that was set for the old one.
            set
            {
                path = value;
            }
        }
    }
}
