namespace BelneVel.SafetyConfig.Common
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Security.Cryptography;

    using CodeGeneration.CodeGenerationHelper;

    using CoreUtil.Attributes;
    using CoreUtil.Misc;

    using SafFileSerializer.CsScid;
    using SafFileSerializer.CsTunid;

    using SafetyConfig.Common.RawFileSerializer;

    using ViewModel.Interfaces;
    using ViewModel.ValueData;

    /// <summary>
    ///     Class for helping creating runtime files for device controllers.
    /// </summary>
    public static class RuntimeFileManager
    {
        #region Constants

        /// <summary>
        ///     Size of "common file header" in bytes.
        /// </summary>
        public const int CommonFileHeaderSize = 20;

        /// <summary>
        ///     File version number of Sctl-info files (used values a beginning with "1").
        /// </summary>
        private const uint SCtlInfoFileVersion = 1;

        #endregion

        #region Static Fields

        /// <summary>
        ///     The file name of the phoenix CRC info file.
        /// </summary>
        public static readonly string CrcInfoFileName = "SCTLCRC.XML";

        /// <summary>
        ///     The size of the HNFINFO.SAF FILE
        /// </summary>
        public static readonly int HnfInfoContentSize = 12;

        /// <summary>
        ///     The file name of the interface license file.
        /// </summary>
        public static readonly string HnfInfoFileName = "HNFINFO.SAF";

        /// <summary>
        ///     File version number of Hardware info files (used values a beginning with "1").
        /// </summary>
        public static readonly uint HnfInfoFileVersion = 1;

        /// <summary>
        ///     The file name of the motio ndrv init file with safety bus message configuration.
        /// </summary>
        public static readonly string MotionDrvIniFileName = "motiondrv.ini";

        /// <summary>
        ///     The file name of the SC Control info file.
        /// </summary>
        public static readonly string SCtlInfoFileName = "SCTLINFO.SAF";

        /// <summary>
        ///     The file name of the USER.PDI file.
        /// </summary>
        public static readonly string UserPdiFileName = "USERPDI.SAF";

        /// <summary>
        ///     The file name of the CS_TUNID file.
        /// </summary>
        public static readonly string CsTunidFileName = "CS_TUNID.SAF";

        /// <summary>
        ///     The file name of the CS_SCID file.
        /// </summary>
        public static readonly string CsScIdFileName = "CS_SCID.SAF";

        #endregion

        #region Public Methods and Operators

        /// <summary>
        ///     Creates a SCTLINFO.SAF file with signature and header.
        /// </summary>
        /// <param name="path">The file path of the destination directory.</param>
        /// <param name="safetyConfigVersion">The SafetyConfig file version struct.</param>
        public static void GenerateSCtrlInfoFile(string path, FileVersionStruct safetyConfigVersion)
        {
            // Path.GetDirectoryName returns null for a null path, which is then reported as a null
            // "path" argument. The directory must already exist; only the file itself is created.
            CheckDestinationDirParameter(nameof(path), Path.GetDirectoryName(path));

            // Assemble data structure
            InfoFileContentStruct infoFileContent;
            // A struct local declared without new must have every field assigned before it is
            // serialized, so a field added to InfoFileContentStruct stops this from compiling
            // until it is set here.
            infoFileContent.ConfigSoftwareVersion = safetyConfigVersion;

            // Get binary data
            byte[] infoFileData = SCHelpers.RawSerialize(infoFileContent);

            // Assemble file header
            CommonFileHeaderStruct fileHeader = new CommonFileHeaderStruct();
            // All four header fields must be assigned for the same reason: the struct is used
            // without a constructor.
            fileHeader.Version = SCtlInfoFileVersion;
            // The length counts only the data after the header. ReadCommonFileHeader requires it
            // to equal the file length minus CommonFileHeaderSize.
            fileHeader.TotalDatLen = (uint)infoFileData.Length;
            // The CRC covers only the data bytes, not the header. The reader recomputes it over
            // everything after the first CommonFileHeaderSize bytes.
            fileHeader.Crc = Crc32Builder.CalculateCrc32(infoFileData);
            // Local time in ticks of 100 ns. Readers do not check it.
            fileHeader.Timestamp = DateTime.Now.Ticks;

            // FileMode.Create overwrites an existing file. The header must be written first,
            // because the reader expects it at offset 0 and the data at CommonFileHeaderSize.
            BinaryWriter writer = new BinaryWriter(new FileStream(path, FileMode.Create));

            // Write header
            writer.Write(SCHelpers.RawSerialize(fileHeader));

            // Write data
            writer.Write(infoFileData);

            // Close flushes the writer and closes the underlying FileStream.
            writer.Close();
        }

        /// <summary>
        ///     Generates a .SAF file with the configured Safety parameters for each device controller.
        ///     If no paramter is set a default parameter will be configured.
        /// </summary>
        /// <param name="path">The explicit path of the TNID file.</param>
        /// <param name="deviceController">The device controller for retrieving the saved CIP safety parameters </param>
        public static void GenerateCsTunid(string path, BelneVel.Atoms.Device.IDeviceController deviceController)
        {
            CheckDestinationDirParameter(nameof(path), Path.GetDirectoryName(path));

            // Used when the controller has no stored input format.
            CipSafetySnnInputMethod inputMethodType = CipSafetyHelpers.DefaultCipSafetyInputMethod;

            if (BelneVel.Atoms.PropertiesNodeExtensions
                .ContainsProperty(deviceController.PropertiesRoot, "Safety/CipSafetySnnNumberInputFormat"))
            {
                // The format is stored as an int and cast without a range check.
                inputMethodType = (CipSafetySnnInputMethod)BelneVel.Atoms.PropertiesNodeExtensions
                    .GetValue<int>(deviceController.PropertiesRoot, "Safety/CipSafetySnnNumberInputFormat");
            }

            // The stored text is in the controller's input format and is converted to decimal
            // before parsing.
            string dateStr = CipSafetyHelpers.ReadCipSafetySnnDateFromObjectStore(deviceController);
            dateStr = CipSafetyHelpers.ConvertSnnDateValue(
                dateStr,
                inputMethodType,
                CipSafetySnnInputMethod.Decimal);
            // Throws FormatException or OverflowException if the decimal text is not a whole
            // number from 0 to 65535.
            ushort date = ushort.Parse(dateStr);

            string timeStr = CipSafetyHelpers.ReadCipSafetySnnTimeFromObjectStore(deviceController);
            timeStr = CipSafetyHelpers.ConvertSnnTimeValue(
                timeStr,
                inputMethodType,
                CipSafetySnnInputMethod.Decimal);
            // The accepted range is 0 to 4294967295.
            uint time = uint.Parse(timeStr);

            // The node id stays 0 when no IP address is stored.
            uint nodeId = 0;
            if (BelneVel.Atoms.PropertiesNodeExtensions
                .ContainsProperty(deviceController.PropertiesRoot, "Safety/CipSafetyIpAddress"))
            {
                string ipAddress = BelneVel.Atoms.PropertiesNodeExtensions
                    .GetValue<string>(deviceController.PropertiesRoot, "Safety/CipSafetyIpAddress");
                nodeId = (uint)System.Net.IPAddress.NetworkToHostOrder((int)System.Net.IPAddress.Parse(ipAddress).Address);
            }

            WriteContentToFile(date, time, nodeId, path);
        }

        /// <summary>
        ///     Generates a .SAF file with the configured Safety parameters for each device controller.
        /// </summary>
        /// <param name="path">The explicit path of the TNID file.</param>
        public static void GenerateCsTunidWithDefaultParameters(string path)
        {
            CheckDestinationDirParameter(nameof(path), Path.GetDirectoryName(path));

            // The defaults go through the same conversion pipeline as stored values, starting from
            // the default input method.
            CipSafetySnnInputMethod inputMethodType = CipSafetyHelpers.DefaultCipSafetyInputMethod;

            string dateStr = CipSafetyHelpers.DefaultSnnDateValue;
            dateStr = CipSafetyHelpers.ConvertSnnDateValue(
                dateStr,
                inputMethodType,
                CipSafetySnnInputMethod.Decimal);
            ushort date = ushort.Parse(dateStr);

            string timeStr = CipSafetyHelpers.DefaultSnnTimeValue;
            timeStr = CipSafetyHelpers.ConvertSnnTimeValue(
                timeStr,
                inputMethodType,
                CipSafetySnnInputMethod.Decimal);
            uint time = uint.Parse(timeStr);

            // Same conversion as in GenerateCsTunid: the first octet ends up in the most
            // significant byte.
            uint nodeId = (uint)System.Net.IPAddress.NetworkToHostOrder((int)System.Net.IPAddress.Parse(CipSafetyHelpers.DefaultCipSafetyIpAddresstValue).Address);

            WriteContentToFile(date, time, nodeId, path);
        }

        /// <summary>
        ///     Generates a .SAF file with hashed activation code.
        /// </summary>
        /// <param name="path">The explicit path of the SCID file.</param>
        /// <param name="viewModel">The view model for retrieving the saved activation code changed properties</param>
        public static void GenerateCsScIdFile(string path, ISafetyConfigBaseVM viewModel)
        {
            CheckDestinationDirParameter(nameof(path), Path.GetDirectoryName(path));

            ushort date = CipSafetyHelpers.ReadActivationCodeChangedDataFromObjectStore(viewModel.DeviceController);
            uint time = CipSafetyHelpers.ReadActivationCodeChangedTimeFromObjectStore(viewModel.DeviceController);

            CsScidContent scidContent = new CsScidContent() { Date = date, Time = time, Checksum = viewModel.ProjectData.ActivationCode };

            // The root id is fixed at 5 for this file; the TUNID root written by
            // WriteContentToFile uses 1.
            CsScidRoot scidRoot = new CsScidRoot() { Content = scidContent, Id = 5 };

            byte[] scidValueArray = CipSafetyHelpers.ConvertToByteArray(scidRoot);
            // The bytes are taken before Crc is assigned. Any change to the root after this point
            // makes the stored CRC stale.
            scidRoot.Crc = Crc32Builder.CalculateCrc32(scidValueArray);

            // FileMode.Create overwrites an existing file.
            BinaryWriter writer = new BinaryWriter(new FileStream(path, FileMode.Create));
            scidRoot.WriteBinary(writer);

            writer.Close();
        }

        /// <summary>
        /// Returns a <see cref="FileVersionStruct"/> instance for a <see cref="IFileVersion"/> instance, but doesn't
        /// validate the assembly version but just converts it into the file version struct.
        /// </summary>
        /// <param name="safetyConfigAssemblyVersion">The version of the current Safetyconfig application that should be
        /// converted for a Phoenix MadaFile.</param>
        /// <returns>A <see cref="FileVersionStruct"/> instance.</returns>
        public static FileVersionStruct GetFileVersionStruct(IFileVersion safetyConfigAssemblyVersion)
        {
            // The version is converted as given, with no validation.
            return new FileVersionStruct(safetyConfigAssemblyVersion);
        }

        /// <summary>
        ///     Gets the version of the SafetyConfigTool that should be used: all zero for firmware version 8.5 or
        ///     newer, otherwise from the safDev file or, if there is none, from the executing assembly.
        /// </summary>
        /// <param name="safeDevFileContent">
        ///     The content of the *.saf.dev file to use the version number from. If <c>null</c> the version number of
        ///     <paramref name="safetyConfigAssemblyVersion" />.
        /// </param>
        /// <param name="firmwareVersion">The version number of the device controller firware.</param>
        /// <param name="safetyConfigAssemblyVersion">
        ///     The version number of the current Safetyconfig application. Only used if
        ///     <paramref name="safeDevFileContent" /> is <c>null</c>.
        /// </param>
        /// <returns>The <see cref="FileVersionStruct" /> to the SafetyConfigTool that should be used.</returns>
        public static FileVersionStruct GetSafetyConfigVersionForCurrentFirmware(
            [CanBeNull] FileContent safeDevFileContent,
            Version firmwareVersion,
            IFileVersion safetyConfigAssemblyVersion)
        {
            if (firmwareVersion == null)
            {
                throw new ArgumentNullException(nameof(firmwareVersion));
            }

            // Version(8, 5) has no build or revision, so "8.5.0" and "8.5.1" compare greater and
            // also take this branch, while "8.4.9" does not.
            if (firmwareVersion >= new Version(8, 5))
            {
                // From 8.5 on, the version written is always all zero, whatever the other
                // arguments are.
                return new FileVersionStruct
                           {
                               MajorVersionMajorPart = 0,
                               MajorVersionMinorPart = 0,
                               MinorVersionMajorPart = 0,
                               MinorVersionMinorPart = 0
                           };
            }

            // safetyConfigAssemblyVersion is only used when no .saf.dev content is given.
            if (safeDevFileContent == null)
            {
                return GetFileVersionStruct(safetyConfigAssemblyVersion);
            }

            // When .saf.dev content exists, its stored version wins over the assembly version.
            SafeDevSubHeaderStruct subHeader = safeDevFileContent.SubHeader;
            return subHeader.SafetyConfigVersion;
        }

        /// <summary>
        ///     Reads and checks the common file header of a file.
        /// </summary>
        /// <param name="stream">The file stream.</param>
        /// <param name="fileName">The file name (only for error info).</param>
        /// <returns>The <see cref="CommonFileHeaderStruct" />.</returns>
        /// <exception cref="ArgumentNullException">If any arugment is null.</exception>
        /// <exception cref="ArgumentException">If eny argument has wrong length etc.</exception>
        /// <exception cref="SafetyConfigException">If the file is corrupted.</exception>
        public static CommonFileHeaderStruct ReadCommonFileHeader(Stream stream, string fileName)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            // An empty name is rejected as null too.
            if (string.IsNullOrEmpty(fileName))
            {
                throw new ArgumentNullException("fileName");
            }

            // Check header availability
            if (stream.Length < CommonFileHeaderSize)
            {
                // A file shorter than 20 bytes is rejected before anything is read.
                throw new SafetyConfigException(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        "File '{0}' is corrupted: No valid file header found!",
                        fileName));
            }

            // Rewinds whatever the caller's position was, so an already-read stream can be passed
            // in.
            stream.Position = 0;

            // Read header
            CommonFileHeaderStruct fileHeader
                = SCHelpers.RawDeserialize<CommonFileHeaderStruct>(AssertReadBytes(stream, CommonFileHeaderSize));

            // Check SCTL file length
            int dataLen = (int)stream.Length - CommonFileHeaderSize;
            // Example: a 32-byte file gives dataLen 12, so the header must state 12.
            if (fileHeader.TotalDatLen != dataLen)
            {
                throw new SafetyConfigException(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        "File '{0}' is corrupted: Invalid length!",
                        fileName));
            }

            // Check SCTL file crc
            if (fileHeader.Crc != Crc32Builder.CalculateCrc32(AssertReadBytes(stream, dataLen)))
            {
                throw new SafetyConfigException(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        "File '{0}' is corrupted: Invalid CRC in file '{0}'!",
                        fileName));
            }

            // The CRC read left the stream at its end. Resetting it leaves the caller at the first
            // data byte.
            stream.Position = CommonFileHeaderSize;

            return fileHeader;
        }

        /// <summary>
        ///     Reads and checks the content of the HNFINFO.SAF file.
        /// </summary>
        /// <param name="path">The file path ofvthe file.</param>
        /// <returns>The file content structure.</returns>
        /// <exception cref="ArgumentNullException">If any argument is null.</exception>
        /// <exception cref="SafetyConfigException">If the file is corrupted.</exception>
        public static HnfInfoFileContentStruct ReadHnfInfoFile(string path)
        {
            if (path == null)
            {
                throw new ArgumentNullException("path");
            }

            // The stream is disposed even when a check throws.
            using (FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                // Only the file name is passed on, and only for error messages.
                CommonFileHeaderStruct fileHeader = ReadCommonFileHeader(fileStream, Path.GetFileName(path));

                // Check version
                if (fileHeader.Version != HnfInfoFileVersion)
                {
                    throw new SafetyConfigException(string.Format("Invalid HNFINFO file version: {0}", fileHeader.Version));
                }

                // Check length
                if (fileHeader.TotalDatLen != HnfInfoContentSize)
                {
                    // Together with the header, a valid file is exactly 20 + 12 = 32 bytes.
                    throw new SafetyConfigException("Invalid file length of HNFINFO file.");
                }

                // Read data
                return SCHelpers.RawDeserialize<HnfInfoFileContentStruct>(AssertReadBytes(fileStream, HnfInfoContentSize));
            }
        }

        /// <summary>
        /// Returns the parsed .SAF.dev file content with the given file name.
        /// </summary>
        /// <param name="safFileFileName">The name of the *.SAF file.</param>
        /// <returns>The parsed *.SAF.dev/<paramref name="safFileFileName"/>.</returns>
        /// <exception cref="ArgumentNullException">If argument null.</exception>
        public static FileContent SafFilesContent(string safFileFileName)
        {
            if (string.IsNullOrEmpty(safFileFileName))
            {
                throw new ArgumentNullException(nameof(safFileFileName));
            }

            // The comparison is ordinal and case-sensitive. Returns null when nothing matches;
            // among duplicates the first wins.
            return CodeGenerationHelperforSafFiles.Instance.SafFilesContent
                .FirstOrDefault(@file => @file.FileName.Equals(safFileFileName));
        }

        #endregion

        #region Methods

        /// <summary>
        ///     Reads requested bytes from a stream without seeking the stream to the first byte.
        ///     If the stream's remaining readable bytes is less than the requested length an exception is thrown.
        /// </summary>
        /// <param name="stream">The stream from which to read the bytes.</param>
        /// <param name="count">The number of bytes to read.</param>
        /// <returns>The read bytes (and advances the stream's position by the number of red bytes).</returns>
        /// <exception cref="EndOfStreamException">If not enough bytes left in the stream to read</exception>
        private static byte[] AssertReadBytes(Stream stream, int count)
        {
            // A negative count is reported as end of stream rather than as an argument error.
            if (count < 0)
            {
                throw new EndOfStreamException();
            }

            byte[] buffer = new byte[count];
            // Only one Read call is made and a short read is not retried. A count of 0 returns an
            // empty array.
            if (stream.Read(buffer, 0, count) == count)
            {
                return buffer;
            }

            throw new EndOfStreamException();
        }

        /// <summary>
        ///     Checks for a directory.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="value">The value.</param>
        /// <exception cref="ArgumentNullException">If argument is null.</exception>
        /// <exception cref="ArgumentException">If directory does not exist.</exception>
        private static void CheckDestinationDirParameter(string name, string value)
        {
            // Null here means the given path had no directory part.
            if (value == null)
            {
                throw new ArgumentNullException(name);
            }

            // The message names the parameter, not the directory.
            if (!Directory.Exists(value))
            {
                throw new ArgumentException(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        "Given directory in argument '{0}' does not exist!",
                        name));
            }
        }

        /// <summary>
        /// Write snn date, snn time and the ipadress for the CIPSafety connector into a the byte array for the path.
        /// </summary>
        /// <param name="snnDate">The snn date value.</param>
        /// <param name="snnTime">The snn time value.</param>
        /// <param name="ipAddress">The ip address value.</param>
        /// <param name="path">The path.</param>
        private static void WriteContentToFile(ushort snnDate, uint snnTime, uint ipAddress, string path)
        {
            CsTunidSnn snn = new CsTunidSnn() { Date = snnDate, Time = snnTime };
            CsTunidUnid unid = new CsTunidUnid() { Nodeid = ipAddress, Snn = snn };
            // The root id is fixed at 1 for this file.
            CsTunidRoot root = new CsTunidRoot() { Id = 0x1, Unid = unid };

            byte[] tunidValueArray = CipSafetyHelpers.ConvertToByteArray(root);
            // As for the SCID file, the CRC is computed from the bytes before Crc is set, so
            // nothing may change on the root afterwards.
            root.Crc = Crc32Builder.CalculateCrc32(tunidValueArray);

            // FileMode.Create overwrites an existing file.
            BinaryWriter writer = new BinaryWriter(new FileStream(path, FileMode.Create));
            root.WriteBinary(writer);

            writer.Close();
        }

        #endregion
    }
}
