using System;

namespace Syritia.Components
{
    /// <summary>
    /// Base of the errors the component framework raises (unknown commands, components, services).
    /// </summary>
    [Serializable]
    public class SyritiaException : Exception
    {
        public SyritiaException()
        {
        }

        public SyritiaException(string message)
            : base(message)
        {
        }

        public SyritiaException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
