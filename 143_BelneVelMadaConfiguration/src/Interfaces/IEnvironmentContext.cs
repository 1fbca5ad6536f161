using System;

namespace BelneVel.MadaConfiguration.Interfaces
{
    /// <summary>
    /// Provides information about a virtual environment.
    /// </summary>
    public interface IEnvironmentContext
    {
        /// <summary>
        /// Gets the type of the KRC, e.g. KrcHforKrr.
        /// </summary>
        string KrcType { get; }

        /// <summary>
        /// Gets the kinematic type of the kinematic machine or robot, e.g. Robot.
        /// </summary>
        string KinematicType { get; }

        /// <summary>
        /// Gets the version of the KRC, e.g. 8.2 or 8.3.
        /// </summary>
        Version KrcVersion { get; }

        /// <summary>
        /// Gets a object with additional environment information.
        /// </summary>
        EnvironmentInfo EnvironmentInfo { get; }
    }
}
