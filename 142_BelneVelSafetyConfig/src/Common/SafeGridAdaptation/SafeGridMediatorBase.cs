using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using CoreUtilAttributes = BelneVel.CoreUtil.Attributes;

namespace BelneVel.SafetyConfig.Common.SafeGridAdaptation
{
    /// <summary>
    ///     Mediator class to encapsulate the SAFEGRID specific code so that Kernel and UI are decoupled.
    /// </summary>
    public abstract class SafeGridMediatorBase : ISafeGridMediator
    {
        /// <summary>
        ///     Gets the current session state of the SAFEGRID connection.
        /// </summary>
        public SafeGridAdapterState SessionState
        {
            // Backed by the static GlobalSessionState, so every mediator instance shares the same
            // single session.
            get { return GlobalSessionState; }
            protected set { GlobalSessionState = value; }
        }

        /// <summary>
        ///     Gets the current global session state of the SAFEGRID connection.
        /// </summary>
        public static SafeGridAdapterState GlobalSessionState { get; protected set; }

        /// <summary>
        ///     Asserts the existing and active session.
        /// </summary>
        /// <exception cref="System.InvalidOperationException">Thrown when any assertion failed.</exception>
        [CoreUtilAttributes.ExcludeFromAutomaticTest]
        public static void AssertActiveSession()
        {
            // Existence is checked first, so IsActive below is never read on a null state.
            AssertExistingSession(false);

            if (!GlobalSessionState.IsActive)
            {
                throw new InvalidOperationException("No active LANDALIA SAFEGRID session found!");
            }
        }

        /// <summary>
        ///     Asserts an existing session.
        /// </summary>
        /// <param name="assertNoActiveSession">If true asserts no active session exists.</param>
        /// <exception cref="System.InvalidOperationException">
        ///     Thrown if no session exists or asserting active session fails.
        /// </exception>
        [CoreUtilAttributes.ExcludeFromAutomaticTest]
        public static void AssertExistingSession(bool assertNoActiveSession)
        {
            if (GlobalSessionState == null)
            {
                throw new InvalidOperationException("No existing SafeGridAdapter SessionState found!");
            }

            // With assertNoActiveSession true, the session must exist and also be inactive.
            if (assertNoActiveSession && GlobalSessionState.IsActive)
            {
                throw new InvalidOperationException("Active SafeGridAdapter SessionState found!");
            }
        }

        /// <summary>
        ///     Checks for a no existing session.
        /// </summary>
        /// <exception cref="System.InvalidOperationException">Thrown if an existing session exists.</exception>
        [CoreUtilAttributes.ExcludeFromAutomaticTest]
        public static void AssertNoExistingSession()
        {
            if (GlobalSessionState != null)
            {
                throw new InvalidOperationException("Existing SafeGridAdapter SessionState found!");
            }
        }

        /// <summary>
        ///     Checks the safety IDs and CRC checksums of all devices in the session's worksheet.
        /// </summary>
        /// <exception cref="System.InvalidOperationException">Thrown if no inactive session exists.</exception>
        [CoreUtilAttributes.ExcludeFromAutomaticTest]
        public void CheckWorksheet()
        {
            // Worksheet checks need an existing but inactive session.
            AssertExistingSession(true);

            var actualFilePath = Path.Combine(SessionState.ProjectDir, SessionState.WorksheetFileName);
            // Index -1 checks every device against the session; the returned value is not used.
            GetDeviceCrcFromWorksheet(actualFilePath, -1, true);
        }

        /// <summary>
        ///     Reads the device CRC from the SafeGrid worksheet and checks the worksheet against the session.
        /// </summary>
        /// <param name="worksheetPath">The worksheet path.</param>
        /// <param name="deviceIndex">
        ///     Index of the device whose CRC is returned; if given -1 all devices are checked
        ///     against the session.
        /// </param>
        /// <param name="doSessionChecks">For initialize device no session checks should be performed.</param>
        /// <returns>The CRC from the worksheet.</returns>
        [CoreUtilAttributes.ExcludeFromAutomaticTest]
        public virtual uint GetDeviceCrcFromWorksheet(string worksheetPath, int deviceIndex, bool doSessionChecks)
        {
            // An empty path is rejected as well as null, with ArgumentNullException.
            if (string.IsNullOrEmpty(worksheetPath))
            {
                throw new ArgumentNullException("worksheetPath");
            }

            if (doSessionChecks)
            {
                AssertExistingSession(true);
            }

            // -1 means all devices, and other negative values are rejected. The upper bound is
            // checked only with session checks, because the session device list is used only then.
            if (deviceIndex < -1 || (doSessionChecks && deviceIndex >= SessionState.SdioDevices.Devices.Count))
            {
                throw new ArgumentOutOfRangeException("deviceIndex");
            }

            try
            {
                // Thrown as SafetyConfigException so the catch below handles it like the other
                // worksheet errors.
                if (!File.Exists(worksheetPath))
                {
                    throw new SafetyConfigException(
                        "Could not find SafeGrid worksheet file: " + worksheetPath);
                }

                using (var fileStream = new FileStream(worksheetPath, FileMode.Open, FileAccess.Read))
                {
                    var reader = new BinaryReader(fileStream);
                    // Layout read below: a UInt32 version that must be 3, a UInt32 device count,
                    // then one pair of UInt32 values per device, safety ID then CRC, in
                    // little-endian order.
                    var version = reader.ReadUInt32();
                    if (version != 3)
                    {
                        throw new SafetyConfigException(
                            "Unknown SafeGrid worksheet version: " + version);
                    }

                    // Compared with the session only when session checks are on; otherwise it only
                    // bounds the loop in check-all mode.
                    var deviceCount = (int) reader.ReadUInt32();
                    if (doSessionChecks && deviceCount != SessionState.SdioDevices.Devices.Count)
                    {
                        throw new SafetyConfigException(
                            string.Format(
                                CultureInfo.InvariantCulture,
                                "Device count in SafeGrid worksheet does not match! Found: {0} Expected: {1}",
                                deviceCount,
                                SessionState.SdioDevices.Devices.Count));
                    }

                    // For a single device, pairs up to and including its index are read. Example:
                    // deviceIndex 2 reads three pairs and returns the CRC of the third.
                    var forLength = deviceIndex == -1 ? deviceCount : deviceIndex + 1;
                    for (var i = 0; i < forLength; i++)
                    {
                        var device = doSessionChecks ? SessionState.SdioDevices.Devices[i] : null;

                        // Both values are read before any skip, so the stream stays aligned on the
                        // next pair.
                        var worksheetSafetyId = reader.ReadUInt32();
                        var worksheetDeviceCrc = reader.ReadUInt32();

                        if (deviceIndex != -1 && i != deviceIndex)
                        {
                            continue;
                        }

                        // With a single index only that device's safety ID is compared; with -1
                        // every device's is.
                        if (doSessionChecks && worksheetSafetyId != device.SafetyId)
                        {
                            throw new SafetyConfigException(
                                string.Format(
                                    CultureInfo.InvariantCulture,
                                    "Safety ID at index {0} in SafeGrid worksheet does not match! Found: {1} Expected: {2}",
                                    i, worksheetSafetyId, device.SafetyId));
                        }

                        // CRCs are compared only in check-all mode; a single index returns the
                        // worksheet CRC without comparing it.
                        if (deviceIndex == -1)
                        {
                            if (doSessionChecks && worksheetDeviceCrc != device.Description.DeviceStruct.ulCRC)
                            {
                                var projectCrc = device.Description.DeviceStruct.ulCRC;
                                var msg = string.Format(
                                    CultureInfo.InvariantCulture,
                                    "Device CRC at index {0} in SafeGrid worksheet does not match! Found: {1} Expected: {2}",
                                    i, worksheetDeviceCrc, projectCrc);
                                // The detailed mismatch goes only to the trace; the thrown
                                // exception carries only its type and no parameters.
                                SCHelpers.Trace.WriteLine(TraceEventType.Error, msg);
                                throw new SafetyConfigException(SafetyConfigExceptionType.UnknownProjectFormat,
                                    Array.Empty<string>());
                            }
                        }
                        else
                        {
                            return worksheetDeviceCrc;
                        }
                    }
                }
            }
            catch (SafetyConfigException e)
            {
                // Exceptions that are already localized are rethrown unchanged; all others are
                // wrapped as ProjectSafetyViolation together with the original.
                if (!e.IsLocalized)
                {
                    throw new SafetyConfigException(SafetyConfigExceptionType.ProjectSafetyViolation, e,
                        Array.Empty<string>());
                }
                throw;
            }

            // Reached only with -1, after every device has passed; this 0 is not read from the
            // file.
            return 0;
        }

        /// <summary>
        ///     Creates a SAFEGRID SDIO parameter file.
        /// </summary>
        /// <param name="filePath">The param file path.</param>
        public abstract void CreateSdioParamFile(string filePath);

        /// <summary>
        ///     Connects to the SAFEGRID wrapper.
        /// </summary>
        public abstract void Connect();

        /// <summary>
        ///     Disconnects the SAFEGRID wrapper.
        /// </summary>
        public abstract void Disconnect();

        /// <summary>
        ///     Exports to all parameter in the parameter file into a binary file.
        /// </summary>
        /// <param name="groupIndex">Index of the group.</param>
        /// <param name="safetyId">The safety id.</param>
        /// <param name="filePath">The file path where the binary is saved.</param>
        public abstract void ExportParameters(int groupIndex, uint safetyId, string filePath);

        /// <summary>
        ///     Imports the SafeGrid parameter file into parameter file instance.
        /// </summary>
        /// <param name="groupIndex">Index of the group.</param>
        /// <param name="safetyId">ID of the safety device.</param>
        /// <param name="filePath">Path to the binary file.</param>
        public abstract void ImportParameterFile(int groupIndex, uint safetyId, string filePath);

        /// <summary>
        ///     Creates the session state for the given project.
        /// </summary>
        /// <param name="projectDir">The project directory.</param>
        /// <param name="worksheetFileName">Name of the worksheet file.</param>
        /// <param name="worksheetCrc">
        ///     Crc checksum to write to the worksheet.
        /// </param>
        /// <param name="devOrderFileName">Name of the device order file.</param>
        /// <param name="device">Device that is in backup/restore process.</param>
        public virtual void Initialize(string projectDir, string worksheetFileName, uint worksheetCrc,
            string devOrderFileName, SafetyDevice device)
        {
            // All arguments are checked before the directory and session checks, so a null
            // argument is reported first.
            if (projectDir == null)
            {
                throw
                    new ArgumentNullException("projectDir");
            }

            if (worksheetFileName == null)
            {
                throw new ArgumentNullException("worksheetFileName");
            }

            if (devOrderFileName == null)
            {
                throw new ArgumentNullException("devOrderFileName");
            }

            if (device == null)
            {
                throw new ArgumentNullException("device");
            }

            SCHelpers.CheckDirParam(projectDir, "projectDir");

            // Calling Initialize a second time without Uninitialize in between throws
            // InvalidOperationException.
            AssertNoExistingSession();

            SessionState =
                new SafeGridAdapterState(projectDir, worksheetFileName, worksheetCrc, devOrderFileName, device);
        }

        /// <summary>
        ///     Disposes the session state if the session has not already been uninitialized.
        /// </summary>
        public virtual void Uninitialize()
        {
            // Once the session has been cleared, further calls do nothing.
            if (SessionState != null)
            {
                SessionState.Dispose();
                // Clearing the static state lets a later Initialize pass AssertNoExistingSession.
                SessionState = null;

                SCHelpers.Trace.WriteLine(TraceEventType.Verbose, "LANDALIA SAFEGRID connection closed.");
            }
        }

        /// <summary>
        ///     Saves the safety device parameters from SafeGrid.
        /// </summary>
        public abstract void Save();
    }
}
