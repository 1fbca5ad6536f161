using System;

namespace Syritia.Components
{
    /// <summary>
    /// A configured component type cannot be found or created.
    /// </summary>
    [Serializable]
    public class SyritiaComponentNotFoundException : GeneralSyritiaException
    {
        public SyritiaComponentNotFoundException(string message)
            : base(message)
        {
        }

        public SyritiaComponentNotFoundException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
