using System;
using Syritia.Components;

namespace Syritia.Online
{
    /// <summary>
    /// Raised by online services when the controller cannot be reached.
    /// </summary>
    [Serializable]
    public class SyritiaCommunicationException : GeneralSyritiaException
    {
        public SyritiaCommunicationException(string message)
            : base(message)
        {
        }
    }
}
