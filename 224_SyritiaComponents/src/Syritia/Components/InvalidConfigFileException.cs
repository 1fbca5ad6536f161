using System;

namespace Syritia.Components
{
    /// <summary>
    /// A configuration file or section holds invalid content.
    /// </summary>
    [Serializable]
    public class InvalidConfigFileException : GeneralSyritiaException
    {
        public InvalidConfigFileException()
            : base("Invalid configuration.")
        {
        }

        public InvalidConfigFileException(string message)
            : base(message)
        {
        }
    }
}
