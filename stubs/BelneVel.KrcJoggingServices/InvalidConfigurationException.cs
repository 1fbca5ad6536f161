// Stand-in for the controller HMI's jogging service (it runs on a controller only): only the members this code calls.
namespace BelneVel.KrcJoggingServices.Interfaces
{
    using System;

    /// <summary>
    /// Thrown by the jogging service when its configuration does not fit the robot.
    /// </summary>
    public class InvalidConfigurationException : Exception
    {
        public InvalidConfigurationException(string message) : base(message)
        {
        }
    }
}
