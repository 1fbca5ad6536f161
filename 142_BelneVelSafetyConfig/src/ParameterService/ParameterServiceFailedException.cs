using System;

namespace BelneVel.SafetyConfig.ParameterService
{
    /// <summary>
    /// Thrown when the parameter descriptions or values of a safety file cannot be provided.
    /// </summary>
    [Serializable]
    public class ParameterServiceFailedException : Exception
    {
        public ParameterServiceFailedException(string message)
            : base(message)
        {
        }
    }
}
