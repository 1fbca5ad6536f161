using System;

namespace BelneVel.SignalConnection.ImportExportWizards.DeviceDescriptionImport
{
    /// <summary>
    /// Thrown when no configured device description provider can open a file.
    /// </summary>
    [Serializable]
    public class InvalidDeviceDescriptionException : Exception
    {
        /// <summary>
        /// Creates the exception with its standard message.
        /// </summary>
        public InvalidDeviceDescriptionException()
            : base("No device description provider can open the file.")
        {
        }
    }
}
