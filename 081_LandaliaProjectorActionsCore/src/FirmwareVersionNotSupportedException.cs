/*
 * Reports a firmware version that is not supported, and keeps both the given version and the
 * minimum version for code that catches it.
 */
namespace Landalia.Projector.ActionsCore
{
    public class FirmwareVersionNotSupportedException : GeneratorActionException
    {
        public FirmwareVersionNotSupportedException(string firmwareVersion, string supportedFirmwareVersion)
            : base($"The {firmwareVersion} is not supported. Minimum required version is {supportedFirmwareVersion}.")
        {
            // Both strings are stored as given; this class does not compare them.
            FirmwareVersion = firmwareVersion;
            SupportedFirmwareVersion = supportedFirmwareVersion;
        }

        public string FirmwareVersion { get; }

        public string SupportedFirmwareVersion { get; }
    }
}
