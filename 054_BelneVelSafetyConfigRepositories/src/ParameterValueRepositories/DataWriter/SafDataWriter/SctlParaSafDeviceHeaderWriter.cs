using BelneVel.SafetyConfig.Repositories.ParameterValueRepositories.DataModels;
using System;
using System.IO;

namespace BelneVel.SafetyConfig.Repositories.ParameterValueRepositories.DataWriter.SafDataWriter
{
    public class SctlParaSafDeviceHeaderWriter
    {
        /// <summary>
        /// The device header follows the 16-byte file header.
        /// </summary>
        private const int StartPositionInFile = 16;

        /// <summary>
        /// Write the device header binary to filestream and move the stream that the next write corresponds to its position
        /// </summary>
        /// <param name="writer">Writer to use (moved to the next write position after this call)</param>
        /// <param name="fileHeader">File header to write. Content won't be changed</param>
        public void WriteBinary(BinaryWriter writer, SctlParaSafDeviceHeader fileHeader)
        {
            Stream stream = writer.BaseStream;
            // Seeks only when not already at the header start; non-seekable streams must already
            // be positioned there.
            if (stream.Position != StartPositionInFile)
            {
                if (!stream.CanSeek)
                {
                    throw new InvalidOperationException("Seeking not possible with the current stream.");
                }
                // Go to file header start direction byte
                stream.Seek(StartPositionInFile, SeekOrigin.Begin);
            }

            // Field order and each field's declared type fix the byte layout, so neither may
            // change without changing the format.
            writer.Write(fileHeader.DeviceDataLength);
            writer.Write(fileHeader.Location);
            writer.Write(fileHeader.TimeStamp);
            writer.Write(fileHeader.ParameterCrc);
            writer.Write(fileHeader.MainRevision);
            writer.Write(fileHeader.ParameterLength);
        }
    }
}
