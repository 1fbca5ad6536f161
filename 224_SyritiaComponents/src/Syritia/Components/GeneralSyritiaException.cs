using System;

namespace Syritia.Components
{
    /// <summary>
    /// General error of the component framework and its components.
    /// </summary>
    [Serializable]
    public class GeneralSyritiaException : SyritiaException
    {
        public GeneralSyritiaException()
        {
        }

        public GeneralSyritiaException(string message)
            : base(message)
        {
        }

        public GeneralSyritiaException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
