using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using BelneVel.CoreUtil.Attributes;
using BelneVel.CoreUtil.Misc;
using BelneVel.SafetyConfig.Common.RawFileSerializer;
using BelneVel.SafetyConfig.Common.SafeDevSaf;

namespace BelneVel.SafetyConfig.Common.SctlCrcImg
{
    /// <summary>
    /// Provides static methods for file and raw object manipulation
    /// </summary>
    public static class SctlCrcFileManager
    {
        /// <summary>
        /// Filename of the main crc container file.
        /// </summary>
        public static readonly string CrcFileName = "SCTLCRC.IMG";

        /// <summary>
        /// Defines a fixed length of recored-#filenames.
        /// The file name "SAFEDEV.SAF" is longest file name.
        /// </summary>
        public const int CrcFileNameLength = 13;

        /// <summary>
        /// Defines a crc container format version.
        /// </summary>
        private const uint CrcFileHeaderVersion = 1;

        /// <summary>
        /// Defines all known files by KSS in a specific order,
        /// each file must have an unique order index starting with 1. 
        /// </summary>
        private static readonly Dictionary<uint, string> KnownFiles = new Dictionary<uint, string> 
        {
            { 1, RuntimeFileManager.SCtlInfoFileName},
            { 2, SafeDevSafFileManager.SafeDevFileName},
            { 3, "SCTLPARA.SAF"}
        };

        /// <summary>
        /// Generate the full sctl crc container file.
        /// </summary>
        /// <param name="destinationFilePath">The destination file path.</param>
        /// <param name="sourceDirectory">The source directory.</param>
        /// <exception cref="System.ArgumentNullException">At least one of the parameters was null.</exception>
        public static void GenerateCrcFile(string destinationFilePath, string sourceDirectory)
        {
            // Empty paths are also rejected with ArgumentNullException.
            if (string.IsNullOrEmpty(destinationFilePath))
            {
                throw new ArgumentNullException("destinationFilePath");
            }

            if (string.IsNullOrEmpty(sourceDirectory))
            {
                throw new ArgumentNullException("sourceDirectory");
            }

            if (!Directory.Exists(sourceDirectory))
            {
                throw new ArgumentException("Given directory '" + sourceDirectory + "' in argument 'sourceDirectory' does not exist!");
            }

            // A bare file name has no directory part and is rejected. Relative paths that include
            // a directory are accepted.
            string destinationLocationDir = Path.GetDirectoryName(destinationFilePath);
            if (string.IsNullOrEmpty(destinationLocationDir))
            {
                throw new ArgumentException("The given path '" + destinationFilePath + "' includes no valid directory!");
            }

            if (!Directory.Exists(destinationLocationDir))
            {
                throw new ArgumentException("Given directory '" + destinationLocationDir + "' in argument 'destinationFilePath' does not exist!");
            }

            // FileMode.Create overwrites an existing container. The argument checks above run
            // before the file is touched. A missing source file is only detected inside
            // WriteCrcFileToStream, after the file has been created, and leaves it empty.
            using (FileStream outputStream = new FileStream(destinationFilePath, FileMode.Create))
            {
                WriteCrcFileToStream(outputStream, sourceDirectory);
            }
        }

        /// <summary>
        /// Returns the crc-32 from content of a given file.
        /// </summary>
        /// <param name="filePath">Path of the given file to calculate the crc-32.</param>
        /// <returns>Crc-32 of the given file.</returns>
        /// <exception cref="System.ArgumentNullException">filePath</exception>
        public static uint GetFileCrc(string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                throw new ArgumentNullException("filePath");
            }

            // Same as the array overload called with a single file.
            return GetFileCrc(new[] { filePath });
        }

        /// <summary>
        /// Return the known rercord-header file name of the given file path.
        /// Returns NULL if not found.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <returns>Known rercord-header file name of the given file path.</returns>
        /// <exception cref="ArgumentNullException">filePath</exception>
        /// <exception cref="ArgumentException">Content of filePath must not be empty</exception>
        /// <exception cref="InvalidOperationException">Invalid file path given - does not contain a file name</exception>
        public static string GetRecordHeaderFileName(string filePath)
        {
            if (filePath == null)
            {
                throw new ArgumentNullException("filePath");
            }

            if (filePath == string.Empty)
            {
                throw new ArgumentException("Content of filePath must not be empty!");
            }

            // Only the file name is matched, not the directory part.
            string fileName = Path.GetFileName(filePath);

            if (string.IsNullOrEmpty(fileName))
            {
                throw new InvalidOperationException(
                    "The given path '" + filePath + "' must include an file name.");
            }

            // Matching is a case-insensitive substring test, so prefixed names match:
            // "v2_sctlpara.saf" gives "SCTLPARA.SAF". Returns null when no known name occurs.
            return KnownFiles.Values.FirstOrDefault(knownFileName => fileName.ToUpperInvariant().Contains(knownFileName.ToUpperInvariant()));
        }

        /// <summary>
        /// Updates specified crc container stream of the given crc file.
        /// A modified file is used to update the given CrcFile, so that the new crc is calculated
        /// in the new CrcFile.
        /// </summary>
        /// <param name="crcFileStream">Update changes into file stream of given file</param>
        /// <param name="changedFileStream">Stream of modified file for updating crc file</param>
        /// <param name="changedFileName">File name of the changed file</param>
        /// <exception cref="ArgumentNullException">At least one of the given parameters was null.</exception>
        /// <exception cref="SafetyConfigException">Invalid crc container file in header found!</exception>
        /// <exception cref="SafetyConfigException">Container file does not contain given file '" + changedFileName + "'. Update not possible!</exception>
        public static void UpdateCrcFile(FileStream crcFileStream, FileStream changedFileStream, string changedFileName)
        {
            if (crcFileStream == null)
            {
                throw new ArgumentNullException("crcFileStream");
            }

            if (changedFileStream == null)
            {
                throw new ArgumentNullException("changedFileStream");
            }

            if (changedFileName == null)
            {
                throw new ArgumentNullException("changedFileName");
            }

            try
            {
                // The writer is never disposed, so the container stream stays open for the caller.
                BinaryWriter bw = new BinaryWriter(crcFileStream);

                // Container layout, with all integers big-endian: version, record count, then per
                // record a 13-byte name, the file length, the CRC count and that many CRC values,
                // and finally a CRC over all preceding bytes. Reading starts at the current
                // position, which must be the start of the container.
                uint headerVersion = ReadBigEndianUint(AssertReadBytes(crcFileStream, sizeof(uint)));   // version
                uint fileCount = ReadBigEndianUint(AssertReadBytes(crcFileStream, sizeof(uint)));   // file count

                // The version is checked only after both header fields are read, so a short header
                // fails as end of stream first.
                if (headerVersion != CrcFileHeaderVersion)
                {
                    throw new SafetyConfigException("Invalid crc container file version in header found!");
                }

                // Seek for the container record of the changed file.
                for (int i = 0; i < fileCount; i++)
                {
                    // The name is read as exactly CrcFileNameLength bytes, so that constant must
                    // equal the serialized size of CrcFileRecordHeaderStruct.
                    CrcFileRecordHeaderStruct record =
                        SCHelpers.RawDeserialize<CrcFileRecordHeaderStruct>(AssertReadBytes(crcFileStream, CrcFileNameLength));

                    crcFileStream.Seek(4, SeekOrigin.Current);   // file length

                    // After this read the position is 8 bytes past the start of the file length
                    // field. A matching record is rewritten from that field onward.
                    uint crcArrayCount = ReadBigEndianUint(AssertReadBytes(crcFileStream, sizeof(uint)));

                    // Is this the requested record?
                    if (record.FileName.Equals(changedFileName))
                    {
                        // Remember position of the file length field (so -8)
                        long lengthOfRecordHeader = crcFileStream.Position - 8;

                        // Seek to the end of this record including array. 
                        crcFileStream.Seek(crcArrayCount * sizeof(uint), SeekOrigin.Current);

                        // Read all bytes till the end of the stream
                        byte[] bytesAfterThisRecord = AssertReadBytes(crcFileStream, (int)(crcFileStream.Length - crcFileStream.Position - 4));

                        // Seek back to begin of record.
                        crcFileStream.Seek(lengthOfRecordHeader, SeekOrigin.Begin);

                        // Update fileLength (length of the stream)
                        bw.Write(GetBigEndianByteArray((uint)changedFileStream.Length));

                        // Update CrcArray
                        uint[] crcArray = GetCrcArrayFromStream(changedFileStream);
                        // The saved tail excludes the old trailing container CRC. The new CRC
                        // array may be longer or shorter than the old one, and the tail is written
                        // right after it, so later records move by 4 bytes for each CRC value
                        // gained or lost. Computing the array closes changedFileStream.
                        bw.Write(GetBigEndianByteArray((uint)crcArray.Length));

                        foreach (uint value in crcArray)
                        {
                            bw.Write(GetBigEndianByteArray(value));
                        }

                        // Write back what was behind this record.
                        bw.Write(bytesAfterThisRecord);
                        // SetLength below keeps exactly 4 bytes after the written data for the new
                        // container CRC, and cuts off stale bytes when the record got shorter.
                        bw.Flush();

                        // Set container file length to the current length.
                        crcFileStream.SetLength(crcFileStream.Position + 4);

                        // Write the new crc of this file to the end of the container file.
                        var crcBuilder = new Crc32Builder();
                        crcFileStream.Position = 0;
                        // Every byte except the last 4 is covered. After this read the position is
                        // Length - 4, so the next write fills the slot reserved by SetLength.
                        bytesAfterThisRecord = AssertReadBytes(crcFileStream, (int)crcFileStream.Length - 4);
                        crcBuilder.CalcCrc32(bytesAfterThisRecord, (uint)bytesAfterThisRecord.Length);
                        bw.Write(GetBigEndianByteArray(crcBuilder.ActualCrc32));

                        return;    // File updates, method does not have to take care for any other code
                    }

                    // Seek to the next record.
                    crcFileStream.Seek(crcArrayCount * sizeof(uint), SeekOrigin.Current);
                }

                // Guard: Did not find the requested record in container file.
                throw new SafetyConfigException(
                    string.Format(CultureInfo.InvariantCulture, 
                    "Container file does not contain given file '{0}'. Update not possible!", changedFileName));
            }

            catch (EndOfStreamException)
            {
                // A truncated or malformed container surfaces as end of stream in AssertReadBytes
                // and is reported as SafetyConfigException. Other I/O errors pass through
                // unchanged.
                throw new SafetyConfigException("Invalid crc container file.");
            }
        }

        /// <summary>
        /// Updates the specified crc container stream of the given crc file.
        /// A modified file is used to update the given CrcFile, so that the new crc is calculated
        /// in the new CrcFile.
        /// </summary>
        /// <param name="crcFile">The CRC file.</param>
        /// <param name="changedFile">The changed file.</param>
        /// <exception cref="System.ArgumentNullException">At least one of the given parameters was null.</exception>
        public static void UpdateCrcFile(string crcFile, string changedFile)
        {
            if (crcFile == null)
            {
                throw new ArgumentNullException("crcFile");
            }

            if (changedFile == null)
            {
                throw new ArgumentNullException("changedFile");
            }

            // Write access is checked before the container is opened.
            SCHelpers.AssertFileWriteAccess(crcFile);
            // The bare file name is mapped to the stored known record name, so versioned or
            // differently cased names such as "v2_sctlpara.saf" find "SCTLPARA.SAF".
            string changedFileName = Path.GetFileName(changedFile);
            if (!string.IsNullOrEmpty(changedFileName))
            {
                changedFileName = GetRecordHeaderFileName(changedFile) ?? changedFileName;
            }

            // The container is opened read-write because it is rewritten in place.
            using (FileStream stream = new FileStream(crcFile, FileMode.Open, FileAccess.ReadWrite))
            {
                using (FileStream changedStream = new FileStream(changedFile, FileMode.Open, FileAccess.Read))
                {
                    UpdateCrcFile(stream, changedStream, changedFileName);
                }
            }
        }

        /// <summary>
        /// Writes crc file into given output stream with known files[<see cref="KnownFiles"/>]
        /// from source Directory
        /// </summary>
        /// <param name="outputStream">The output stream, destination of the writing process</param>
        /// <param name="sourceDirectory">Source Directory path for loading the related source files</param>
        /// <exception cref="System.ArgumentNullException">OutputStream or sourceDirectory is null</exception>
        public static void WriteCrcFileToStream(Stream outputStream, string sourceDirectory)
        {
            if (outputStream == null)
            {
                throw new ArgumentNullException("outputStream");
            }

            if (sourceDirectory == null)
            {
                throw new ArgumentNullException("sourceDirectory");
            }

            if (!Directory.Exists(sourceDirectory))
            {
                throw new ArgumentException("Given directory '" + sourceDirectory + "' in argument 'sourceDirectory' does not exist!");
            }

            if (!outputStream.CanWrite)
            {
                throw new ArgumentException("Cannot write to outputStream.");
            }

            // Writes filecrc container into stream
            byte[] bytes;
            // Output is built in memory first, so the container CRC can be computed over all bytes
            // before anything reaches outputStream. A missing or unreadable source file therefore
            // writes nothing to it.
            using (BinaryWriter intermediateStreamWriter = new BinaryWriter(new MemoryStream()))
            {
                // Write version number 
                intermediateStreamWriter.Write(GetBigEndianByteArray(CrcFileHeaderVersion));

                // Write linked file count in container
                uint numberOfEntries = (uint)KnownFiles.Count;
                // Records are written in key order 1..Count, so KnownFiles keys must be contiguous
                // from 1. A gap makes the lookup below throw KeyNotFoundException.
                intermediateStreamWriter.Write(GetBigEndianByteArray(numberOfEntries));

                // One struct instance is reused, and only FileName changes per record.
                var fileEntryHeaderRecord = new CrcFileRecordHeaderStruct();

                for (uint dirFileIndex = 1; dirFileIndex <= numberOfEntries; dirFileIndex++)
                {
                    // Write file name record
                    string recordHeaderFile = KnownFiles[dirFileIndex];
                    fileEntryHeaderRecord.FileName = recordHeaderFile;
                    intermediateStreamWriter.Write(SCHelpers.RawSerialize(fileEntryHeaderRecord));

                    // Write file length of the matching file
                    string filePath = GetFilePath(sourceDirectory, recordHeaderFile);
                    // The stored length is the size of the matched file on disk, cast to uint.
                    var fileInfo = new FileInfo(filePath);
                    intermediateStreamWriter.Write(GetBigEndianByteArray((uint)fileInfo.Length));

                    // Write crc array length and crc32
                    uint[] crc32Array = GetCrcArrayFromFile(filePath);
                    intermediateStreamWriter.Write(GetBigEndianByteArray((uint)crc32Array.Length));

                    foreach (uint crc32Value in crc32Array)
                    {
                        intermediateStreamWriter.Write(GetBigEndianByteArray(crc32Value));
                    }
                }

                bytes = ((MemoryStream)intermediateStreamWriter.BaseStream).ToArray();
            }

            // Crc for whole container
            var crcBuilder = new Crc32Builder();
            // The container CRC covers the header and all records, but not itself.
            crcBuilder.CalcCrc32(bytes, (uint)bytes.Length);

            // leaveOpen is true, so the caller keeps ownership of outputStream. The encoding has
            // no effect because only byte arrays are written.
            using (BinaryWriter outputStreamWriter = new BinaryWriter(outputStream, Encoding.UTF8, true))
            {
                outputStreamWriter.Write(bytes);
                outputStreamWriter.Write(GetBigEndianByteArray(crcBuilder.ActualCrc32));
            }
        }

        /// <summary>
        /// Asserts reading of existing bytes from given Stream.
        /// Returns bytes read.
        /// </summary>
        /// <param name="stream">The Stream.</param>
        /// <param name="count">Count of bytes to read.</param>
        /// <returns>The bytes read.</returns>
        /// <exception cref="System.IO.EndOfStreamException"></exception>
        private static byte[] AssertReadBytes(Stream stream, int count)
        {
            // A negative count, such as a remainder computed on a stream shorter than expected, is
            // reported as end of stream.
            if (count < 0)
            {
                throw new EndOfStreamException();
            }

            var readValues = new byte[count];
            // Only one Read call is made, so any short read counts as end of stream.
            var readBytes = stream.Read(readValues, 0, count);

            if (readBytes == count)
            {
                return readValues;
            }

            throw new EndOfStreamException();
        }

        /// <summary>
        /// Returns CRC-32 for whole file
        /// The calculation unifies the given files defined in the given files array.
        /// </summary>
        /// <param name="files">The files to calculate the crc32 for.</param>
        /// <returns>uint crc32 value</returns>
        /// <exception cref="System.ArgumentNullException">files is null</exception>
        [return: CanBeZero]
        private static uint GetFileCrc(string[] files)
        {
            if (files == null)
            {
                throw new ArgumentNullException("files");
            }

            var crcBuilder = new Crc32Builder();

            for (int i = 0; i < files.Length; i++)
            {
                if (i > 0)
                {
                    // Init crc32 calculation for remaining files
                    crcBuilder.CalcCrc32(uint.MaxValue);
                }

                try
                {
                    using (FileStream fileStream = new FileStream(files[i], System.IO.FileMode.Open, System.IO.FileAccess.Read))
                    {
                        var buffer = new byte[4096];
                        int bytesRead;
                        while ((bytesRead = fileStream.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            crcBuilder.CalcCrc32(buffer, (uint)bytesRead);
                        }
                    }
                }
                catch (Exception exception)
                {
                    // Any failure opening or reading a file is wrapped together with that file's
                    // path.
                    throw new SafetyConfigException(
                        "An error occured on calculating the CRC from file: " + files[i], exception);
                }
            }

            return crcBuilder.ActualCrc32;
        }

        /// <summary>
        /// Gets the file path to the  file identified by its name.
        /// </summary>
        /// <param name="sourceDirectory">The source directory.</param>
        /// <param name="recordHeaderFileName">Known record header directory file name in order to compare to real
        /// files within a directory. This includes file name with a proper combination
        /// of Major-, Minor-, Sub-, Intermediate-Versionnumber and date of version.</param>
        /// <exception cref="SafetyConfigException">Thrown an exception if the file doesn't exist</exception>
        private static string GetFilePath(string sourceDirectory, string recordHeaderFileName)
        {
            // The pattern "*" plus the known name matches files ending with it, so versioned
            // prefixes are accepted: "V1_SCTLPARA.SAF" matches "SCTLPARA.SAF". Only the top
            // directory is searched, and with several matches the first one enumerated is used.
            string filePath = Directory.EnumerateFiles(sourceDirectory, "*" + recordHeaderFileName, SearchOption.TopDirectoryOnly).FirstOrDefault();

            if (String.IsNullOrEmpty(filePath))
            {
                throw new SafetyConfigException("The file '" + recordHeaderFileName + "' doesn't exist in " + sourceDirectory +
                    " for usage in '" + SctlCrcFileManager.CrcFileName + "'!");
            }

            return filePath;
        }

        /// <summary>
        /// Reads an uint from bigEndian format byte array.
        /// </summary>
        /// <returns>Unsigned interger</returns>
        private static uint ReadBigEndianUint(byte[] value)
        {
            // Reverses the given array in place. BitConverter reads host order, which this assumes
            // to be little-endian, so bytes 00 00 01 02 give 258.
            Array.Reverse(value);
            return BitConverter.ToUInt32(value, 0);
        }

        /// <summary>
        /// Gets the big endian byte array.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>Big endian byte array</returns>
        private static byte[] GetBigEndianByteArray(uint value)
        {
            // For example, 258 becomes 00 00 01 02.
            byte[] byteValue = BitConverter.GetBytes(value);
            Array.Reverse(byteValue);
            return byteValue;
        }

        /// <summary>
        /// Gets the crc32 array of a given file.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <returns>Crc32 array</returns>
        private static uint[] GetCrcArrayFromFile(string filePath)
        {
            using (FileStream fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            {
                return GetCrcArrayFromStream(fileStream);
            }
        }

        /// <summary>
        /// Gets the crc32 array of a given file using a binary reader based on the given stream
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <returns>Crc32 array</returns>
        private static uint[] GetCrcArrayFromStream(Stream stream)
        {
            var crc32Array = new Crc32Array();
            crc32Array.NewCrc32();

            // Disposing the reader also closes the given stream, so the caller's stream cannot be
            // reused afterwards. Reading starts at the current position, so the stream must be at
            // its start to cover the whole file.
            using (var reader = new BinaryReader(stream))
            {
                crc32Array.CalcCrc32(reader.ReadBytes((int)reader.BaseStream.Length), (uint)reader.BaseStream.Length);
            }

            return crc32Array.GetCrc32();
        }
    }
}
