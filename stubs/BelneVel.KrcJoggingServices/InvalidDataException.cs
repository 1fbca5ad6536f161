// Stand-in for the controller HMI's jogging service (it runs on a controller only): only the members this code calls.
namespace BelneVel.KrcJoggingServices.Interfaces
{
    using System;

    /// <summary>
    /// Thrown by the jogging service when the data it reads (a base or tool) is missing or invalid.
    /// </summary>
    public class InvalidDataException : Exception
    {
        public InvalidDataException(string message) : base(message)
        {
        }
    }
}
