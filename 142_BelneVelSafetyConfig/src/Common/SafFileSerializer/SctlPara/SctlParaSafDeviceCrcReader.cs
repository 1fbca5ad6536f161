using System;
using System.IO;
using BelneVel.SafetyConfig.ViewModel.Interfaces;

namespace BelneVel.SafetyConfig.Common.SafFileSerializer.SctlPara
{
    /// <summary> This class is just concerned about opening a parameter data file (SctlPara.saf), reading its CRC
    /// from the SafePLC device and close the file.</summary>
    public static class SctlParaSafDeviceCrcReader
    {
        /// <summary>Returns the CRC of the SafePLC device from file 'pathToSafFile'.</summary>
        /// <exception cref="SafetyConfigException">Thrown when the file contains more than one device.</exception>
        /// <exception cref="System.IO.IOException">Thrown when an I/O error occurs.</exception>
        /// <exception cref="System.UnauthorizedAccessException">Thrown when the read access is not permitted.</exception>
        public static uint GetCrc(string pathToSafFile)
        {
            if (pathToSafFile == null)
            {
                throw new ArgumentNullException("pathToSafFile");
            }

            if (pathToSafFile.Length == 0)
            {
                throw new ArgumentException("The full qualified path 'pathToSafFile' to the binary file is empty.");
            }
            SctlParaRoot sctlParaRoot;
            // The file is fully deserialized and closed before the checks, so a failed check
            // leaves no handle open.
            using (var stream = File.Open(pathToSafFile, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                sctlParaRoot = BinarySerializerHelper.Deserialize<SctlParaRoot>(stream);
            }
            // The count check comes first so that Devices[0] exists. An empty file then gives a
            // SafetyConfigException instead of an index error.
            CheckFileHeaderForOneDevice(sctlParaRoot.Header, pathToSafFile);

            var safeDeviceRoot = sctlParaRoot.Devices[0];
            // The single device must sit at Location 65535. Any other value is treated as a safety
            // violation.
            CheckDeviceHeaderForSafetyControlId(safeDeviceRoot, pathToSafFile);

            return safeDeviceRoot.ParameterCrc;
        }

        /// <summary>Gets the crc from project.</summary>
        /// <param name="mediator">The SC mediator.</param>
        /// <returns>The crc of the SafePLC contained in the current project.</returns>
        public static uint GetCrcFromProject(ISafetyConfigMediator mediator)
        {
            if (mediator == null)
            {
                throw new ArgumentNullException("mediator");
            }
            // GetTempFileName already creates an empty file, and the mediator writes the parameter
            // file into it.
            string path = Path.GetTempFileName();
            try
            {
                mediator.CreateSdioParamFile(path);
                return GetCrc(path);
            }
            finally
            {
                // This runs whether writing or reading throws, so the temporary file never
                // outlives the call.
                File.Delete(path);
            }
        }

        /// <summary>
        /// Both checks trace an error message with the file path and then throw a
        /// SafetyConfigException that carries only its type.
        /// </summary>
        private static void CheckDeviceHeaderForSafetyControlId(Device deviceHeader, string pathToSafFile)
        {
            const uint SafetyControlId = 65535;
            if (deviceHeader.Location != SafetyControlId)
            {
                string errorMessage = string.Format("Unexpected safety ID of SafePLC found in file '{0}'. " 
                    + "Found: {1}  Expected: {2}", pathToSafFile, deviceHeader.Location, SafetyControlId);
                SCHelpers.Trace.WriteLine(System.Diagnostics.TraceEventType.Error, errorMessage);
                throw new SafetyConfigException(SafetyConfigExceptionType.SafetyViolation);
            }
        }

        private static void CheckFileHeaderForOneDevice(SctlParaHeader fileHeader, string pathToSafFile)
        {
            const uint DeviceCount = 1;
            if (fileHeader.DeviceCount != DeviceCount)
            {
                string errorMessage = string.Format("There must be exactly one device, but there are '{0}' " 
                    + "devices in file '{1}'.", fileHeader.DeviceCount, pathToSafFile);
                SCHelpers.Trace.WriteLine(System.Diagnostics.TraceEventType.Error, errorMessage);
                throw new SafetyConfigException(SafetyConfigExceptionType.SafetyViolation);
            }
        }
    }
}
