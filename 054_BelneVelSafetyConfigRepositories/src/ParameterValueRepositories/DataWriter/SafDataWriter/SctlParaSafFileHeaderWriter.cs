using BelneVel.SafetyConfig.Repositories.ParameterValueRepositories.DataModels;
using System;
using System.IO;

namespace BelneVel.SafetyConfig.Repositories.ParameterValueRepositories.DataWriter.SafDataWriter
{
    public class SctlParaSafFileHeaderWriter
    {
        /// <summary>
        /// The file header always starts at the beginning of the file.
        /// </summary>
        private const int StartPositionInFile = 0;

        /// <summary>
        /// Write the file header binary to filestream and move the stream that the next write corresponds to its position
        /// </summary>
        /// <param name="writer">Writer to use (moved to the next write position after this call)</param>
        /// <param name="fileHeader">File header to write. Content won't be changed</param>
        public void WriteBinary(BinaryWriter writer, SctlParaSafFileHeader fileHeader)
        {
            Stream stream = writer.BaseStream;
            // Seeks only when not already at the start; non-seekable streams must already be
            // there.
            if (stream.Position != StartPositionInFile)
            {
                if (!stream.CanSeek)
                {
                    throw new InvalidOperationException("Seeking not possible with the current stream.");
                }
                // Go to file header start direction byte
                stream.Seek(StartPositionInFile, SeekOrigin.Begin);
            }

            // Field order and types fix the 16-byte layout that the device header offset relies
            // on.
            writer.Write(fileHeader.Version);
            writer.Write(fileHeader.DeviceCount);
            writer.Write(fileHeader.TotalDataLength);
            writer.Write(fileHeader.FileCrc);
        }
    }
}
