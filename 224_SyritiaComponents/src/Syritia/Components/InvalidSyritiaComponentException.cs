using System;

namespace Syritia.Components
{
    /// <summary>
    /// A configured component does not have the type its user expects.
    /// </summary>
    [Serializable]
    public class InvalidSyritiaComponentException : GeneralSyritiaException
    {
        public InvalidSyritiaComponentException(string message)
            : base(message)
        {
        }
    }
}
