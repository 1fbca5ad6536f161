/*
 * Reads the four uint fields of the .saf file header from the very start of the stream and records
 * the position after them.
 */
using System;
using System.IO;
using BelneVel.SafetyConfig.Repositories.ParameterValueRepositories.DataModels;

namespace BelneVel.SafetyConfig.Repositories.ParameterValueRepositories.DataReader.SafDataReader
{
    public class SctlParaSafFileHeaderReader
    {
        private const int StartPositionInFile = 0;

        public SctlParaSafFileHeader ReadBinary(BinaryReader reader)
        {
            var stream = reader.BaseStream;
            // Only an unseekable stream that is not at position 0 throws
            // InvalidOperationException.
            if (stream.Position != StartPositionInFile)
            {
                if (!stream.CanSeek)
                {
                    throw new InvalidOperationException("Seeking not possible with the current stream.");
                }
                stream.Seek(StartPositionInFile, SeekOrigin.Begin);
            }

            var version = reader.ReadUInt32();
            var deviceCount = reader.ReadUInt32();
            var totalDataLength = reader.ReadUInt32();
            var fileHeaderCrc = reader.ReadUInt32();
            
            // Four 4-byte fields put the position at 16, which is where
            // SctlParaSafDeviceHeaderReader starts.
            return new SctlParaSafFileHeader(version, deviceCount, totalDataLength, fileHeaderCrc, (uint)stream.Position);
        }
    }
}
