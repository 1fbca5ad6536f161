/*
 * Reads, checks and archives a SafeGrid worksheet file that is tied to one safety device.
 * Initialize stores the device, the combined worksheet path and a CRC in properties.
 * CheckWorksheet then reads the file's binary header through GetDeviceCrcFromWorksheet and
 * compares the CRC in it with the device's own CRC. Save copies the worksheet from the project
 * directory into an archive folder. GetActivationCodeFromSgFile computes a parameter CRC from a
 * file. FilePath and WorksheetCrc are static, so every instance shares them.
 */
using BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories.DevUserSettings;
using BelneVel.SafetyConfig.Repositories.ParameterValueRepositories;
using BelneVel.SafetyConfig.ViewModel;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using DGSPath = System.IO.Path;
using Syritia.Archive;
using BelneVel.SafetyConfig.Common.DirectoryResource;

namespace BelneVel.SafetyConfig.Common.SafeGridAdaptation
{
    /// <summary>
    /// Implementation of the SafeGrid worksheet management
    /// </summary>
    public class SafeGridReplacement : ISafeGridMediator
    {
        #region Methods
        #region ISafeGridMediator implementation

        /// <inheritdoc/>
        public virtual void CheckWorksheet()
        {
            // Passing true also checks the device count and safety ID against the current device
            // before the CRC is compared. Initialize must have set FilePath first; if it is still
            // null, this call throws ArgumentNullException.
            uint crc = GetDeviceCrcFromWorksheet(FilePath, true);
            uint expected = CurrentSafetyDevice.Description.DeviceStruct.CRC;

            // On a mismatch, both values are traced and the error is reported as
            // UnknownProjectFormat, not as a safety violation.
            if (crc != expected)
            {
                SCHelpers.Trace.WriteLine(TraceEventType.Error,
                    String.Format("Device CRC in SafeGrid worksheet does not match! Found: {0} Expected: {1}",
                    crc, expected));
                throw new SafetyConfigException(SafetyConfigExceptionType.UnknownProjectFormat);
            }
        }

        /// <summary>
        /// Gets the CRC of the device from SafeGrids worksheet.
        /// </summary>
        /// <param name="worksheetPath">The full SafeGrid worksheet path.</param>
        /// <param name="doSessionChecks">If <c>true</c> the device configuration in the worksheet is checked against
        ///  the current session.</param>
        /// <returns>The CRC of the device in SafeGrids worksheet.</returns>
        public virtual uint GetDeviceCrcFromWorksheet(string worksheetPath, bool doSessionChecks)
        {
            // Only header version 3 is accepted; any other value fails before further fields are
            // read.
            const uint SupportedVersion = 3;

            // An empty path is rejected the same way as null. This throw sits outside the try, so
            // it is never wrapped.
            if (String.IsNullOrEmpty(worksheetPath))
            {
                throw new ArgumentNullException("worksheetPath");
            }

            try
            {
                if (!File.Exists(worksheetPath))
                {
                    throw new SafetyConfigException("Could not find SafeGrid worksheet file: " + worksheetPath);
                }

                using (var stream = new FileStream(worksheetPath, FileMode.Open, FileAccess.Read))
                {
                    // The header is four consecutive little-endian 32-bit values: version, device
                    // count, safety ID and CRC.
                    var reader = new BinaryReader(stream);
                    uint version = reader.ReadUInt32(); // version number
                    if (version != SupportedVersion)
                    {
                        throw new SafetyConfigException("Unknown SafeGrid worksheet version: " + version);
                    }

                    // The count is cast without overflow checking, so a stored 0xFFFFFFFF becomes
                    // -1 and then fails the count check.
                    int devices = unchecked((int)reader.ReadUInt32());
                    uint safetyId = reader.ReadUInt32();
                    uint crc = reader.ReadUInt32();
                    // When checks are off, the count and safety ID are read only to advance to the
                    // CRC.
                    if (doSessionChecks)
                    {
                        // A worksheet must hold exactly one device.
                        if (devices != 1)
                        {
                            throw new SafetyConfigException(String.Format(CultureInfo.InvariantCulture,
                                "Device count in SafeGrid worksheet does not match! Found: {0} Expected: {1}",
                            devices, 1));
                        }
                        if (safetyId != CurrentSafetyDevice.SafetyId)
                        {
                            throw new SafetyConfigException(String.Format("Safety ID in SafeGrid worksheet does not match! Found: {0} Expected: {1}",
                                safetyId, CurrentSafetyDevice.SafetyId));
                        }
                    }

                    return crc;
                }
            }
            catch (SafetyConfigException ex)
            {
                // Messages that are not localized are wrapped as ProjectSafetyViolation, with the
                // original as the inner exception. Localized ones are rethrown unchanged, keeping
                // their stack trace. I/O exceptions from opening or reading the file are not
                // caught here.
                if (!ex.IsLocalized)
                {
                    throw new SafetyConfigException(SafetyConfigExceptionType.ProjectSafetyViolation, ex);
                }

                throw;
            }
        }

        /// <inheritdoc/>
        public void Initialize(string projectDir, string worksheetFileName, uint worksheetCrc, SafetyDevice device)
        {
            if (String.IsNullOrEmpty(projectDir))
            {
                throw new ArgumentNullException("projectDir");
            }

            if (String.IsNullOrEmpty(worksheetFileName))
            {
                throw new ArgumentNullException("worksheetFileName");
            }

            if (device == null)
            {
                throw new ArgumentNullException("device");
            }

            // These static properties are overwritten by each Initialize call, so the last caller
            // wins across all instances.
            WorksheetCrc = worksheetCrc;
            CurrentSafetyDevice = device;
            // Path.Combine discards projectDir if worksheetFileName is an absolute path.
            FilePath = DGSPath.Combine(projectDir, worksheetFileName);
        }

        private static string FilePath { get; set; }

        /// <summary>
        /// The worksheet CRC.
        /// </summary>
        /// <remarks>This property is a workaround only to be used to check the generated files CRC
        /// after a code generation run against the value stored in the project (it cannot be
        /// recalculated from the file because syntax changes are not forbidden for the generated file).</remarks>
        public static uint? WorksheetCrc { get; set; }

        private SafetyDevice CurrentSafetyDevice { get; set; }

        public void Save(IArchiveFolder repository, IDirectoryResource projectDirectoryResource)
        {
            string FileName = SafetyConfigConstants.SafeGridFileName;
            string sgFile = DGSPath.Combine(projectDirectoryResource.DirectoryPath, FileName);

            using (SCHelpers.CreateBracket("Save " + FileName + " to object store."))
            {
                IArchiveFile file;
                // An existing archive entry is reused and overwritten; otherwise a new one is
                // created.
                if (repository.FileExists(FileName))
                {
                    file = repository.GetFile(FileName);
                }
                else
                {
                    file = repository.CreateFile(FileName);
                }

                using (var stream = file.OpenWrite())
                {
                    // The source file must already exist in the project directory, or opening it
                    // throws.
                    using (var fileStream = new FileStream(sgFile, FileMode.Open, FileAccess.Read))
                    {
                        SCHelpers.CopyStream(fileStream, stream);
                    }
                }
            }
        }

        public void Uninitialize()
        {
            // Only the device is cleared; FilePath and WorksheetCrc keep their values.
            CurrentSafetyDevice = null;
        }

        public virtual uint GetActivationCodeFromSgFile(string sgFile)
        { 
            int parameterCrc;
            try
            {
                var parameterInfoCreator = new ParameterInfoRepositoryCreator();
                // Both repositories are built from the same file, and the value repository depends
                // on the settings repository.
                DevUserSettingsRepository devUserSettingsRepository = parameterInfoCreator.CreateFromFile(sgFile);
                IParameterValueRepository parameterValueRepository = ParameterValueRepositoryCreator.CreateParameterValueRepository(sgFile, devUserSettingsRepository);
                parameterCrc = ParameterCrcHandler.GetParameterCrc(devUserSettingsRepository, parameterValueRepository);
            }
            catch (KeyNotFoundException)
            {
                // A missing key while building or hashing the repositories yields an activation
                // code of 0 instead of an error.
                parameterCrc = 0;
            }

            // The signed CRC is returned as uint; in an unchecked context, -1 becomes 4294967295.
            return (uint)parameterCrc;
        }
        #endregion ISafeGridMediator implementation
        #endregion Methods
    }
}
