using System;

namespace BelneVel.MadaConfig.Common
{
    /// <summary>
    /// Raised when the machine data of a controller cannot be built or imported.
    /// </summary>
    [Serializable]
    public class MadaConfigException : Exception
    {
        public MadaConfigException(string message)
            : base(message)
        {
        }

        public MadaConfigException(MadaConfigExceptionType type, string message)
            : base(message)
        {
            this.Type = type;
        }

        public MadaConfigExceptionType Type { get; }
    }
}
