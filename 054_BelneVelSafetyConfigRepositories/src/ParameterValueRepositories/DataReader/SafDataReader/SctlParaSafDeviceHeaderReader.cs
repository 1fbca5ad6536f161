/*
 * Reads the device header of a .saf file from offset 16, seeking there if needed, and returns its
 * fields with the position after them.
 */
using System;
using System.IO;
using BelneVel.SafetyConfig.Repositories.ParameterValueRepositories.DataModels;

namespace BelneVel.SafetyConfig.Repositories.ParameterValueRepositories.DataReader.SafDataReader
{
    /// <summary>
    /// Einlesen des 16 Bytes langen DeviceHeaders einer *.saf Datei 
    /// </summary>
    public class SctlParaSafDeviceHeaderReader
    {
        private const int StartPositionInFile = 16;
        
        public SctlParaSafDeviceHeader ReadBinary(BinaryReader reader)
        {
            var stream = reader.BaseStream;
            // A stream already at 16 is read even if it cannot seek; only an unseekable stream
            // positioned elsewhere throws.
            if (stream.Position != StartPositionInFile)
            {
                if (!stream.CanSeek)
                {
                    throw new InvalidOperationException("Seeking not possible with the current stream.");
                }
                stream.Seek(StartPositionInFile, SeekOrigin.Begin);
            }
            // BinaryReader reads little-endian: 4+4+8+4+4+4 bytes make 28, so reading from 16 ends
            // at position 44.
            var deviceDataLength = reader.ReadUInt32();
            var location = reader.ReadUInt32();
            var timeStamp = reader.ReadUInt64();
            var parameterCrc = reader.ReadUInt32();
            var mainRevision = reader.ReadUInt32();
            // These four bytes go through BitConverter, which follows the machine's byte order
            // instead of BinaryReader's fixed little-endian; on little-endian machines both agree.
            var parameterLength = BitConverter.ToUInt32(reader.ReadBytes(4), 0);
            var lastBytePosition = (uint)stream.Position;
            return new SctlParaSafDeviceHeader(deviceDataLength, location, timeStamp, parameterCrc, mainRevision, parameterLength, lastBytePosition);
        }
    }
}
