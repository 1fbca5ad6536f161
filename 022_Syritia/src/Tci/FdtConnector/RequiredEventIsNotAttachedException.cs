using System;

namespace Syritia.Tci.FdtConnector
{
    /// <summary>
    /// An event the connector needs has no handler.
    /// </summary>
    [Serializable]
    public class RequiredEventIsNotAttachedException : Exception
    {
        public RequiredEventIsNotAttachedException(string message)
            : base(message)
        {
        }

        public RequiredEventIsNotAttachedException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
