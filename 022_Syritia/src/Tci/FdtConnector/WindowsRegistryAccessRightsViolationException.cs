using System;

namespace Syritia.Tci.FdtConnector
{
    /// <summary>
    /// The TCI entries of the Windows registry could not be read or written for lack of rights.
    /// </summary>
    [Serializable]
    public class WindowsRegistryAccessRightsViolationException : Exception
    {
        public WindowsRegistryAccessRightsViolationException(string message)
            : base(message)
        {
        }

        public WindowsRegistryAccessRightsViolationException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
