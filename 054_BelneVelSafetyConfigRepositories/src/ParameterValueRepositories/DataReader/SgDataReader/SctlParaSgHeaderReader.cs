/*
 * Parses a .sg header field by field from the reader's current position, throwing
 * ParameterValueFailedException at the first field that does not match SctlParaSgHeader's expected
 * constants or tables. It checks worksheet version, device count and safety id, then maps the
 * device CRC to a revision through DevCrcRev. Finally it checks the language byte, the matching
 * description text and, for EN, a trailing zero byte.
 */
using System;
using System.IO;
using BelneVel.SafetyConfig.Repositories.ParameterValueRepositories.DataModels;

namespace BelneVel.SafetyConfig.Repositories.ParameterValueRepositories.DataReader.SgDataReader
{
    public class SctlParaSgHeaderReader
    {
        /// <summary>
        /// Ließt den Header aus der binären Datei.
        /// </summary>
        /// <param name="binaryReader">
        /// BinaryReader
        /// </param>
        public SctlParaSgHeader ReadBinary(BinaryReader binaryReader)
        {
            if (binaryReader == null)
            {
                throw new ArgumentNullException(nameof(binaryReader));
            }

            var worksheetVersion = BinaryDataReader.ReadData<uint>(binaryReader);
            if (worksheetVersion != SctlParaSgHeader.WorksheetVersion)
            {
                throw new ParameterValueFailedException(string.Format("WorkSheet-Version not ok: {0}!", worksheetVersion));
            }

            var countDevices = BinaryDataReader.ReadData<uint>(binaryReader);
            if (countDevices != SctlParaSgHeader.CountDevices)
            {
                throw new ParameterValueFailedException(string.Format("CountDevices not ok: {0}!", countDevices));
            }

            var safetyId = BinaryDataReader.ReadData<uint>(binaryReader);
            if (safetyId != SctlParaSgHeader.SafetyId)
            {
                throw new ParameterValueFailedException(string.Format("SafetyId not ok: {0}!", safetyId));
            }

            var deviceCrc = BinaryDataReader.ReadData<uint>(binaryReader);
            uint devRev;
            // TryGetValue leaves devRev at 0 for an unknown CRC, and no revision in DevCrcRev is
            // 0, so 0 marks an unknown CRC.
            SctlParaSgHeader.DevCrcRev.TryGetValue(deviceCrc, out devRev);
            if (devRev == 0)
            {
                throw new ParameterValueFailedException(string.Format("Device-Crc not ok: {0}!", deviceCrc));
            }

            var langMainId = BinaryDataReader.ReadData<byte>(binaryReader);
            if (!SctlParaSgHeader.LangDict.ContainsKey(langMainId))
            {
                throw new ParameterValueFailedException(string.Format("unknown language: {0}!", langMainId));
            }

            var currentDescriptionString = SctlParaSgHeader.LangStringDict[langMainId];
            // Both expected texts are ASCII, so under UTF-8 or ASCII each character takes one
            // byte: SafePLC consumes 7.
            var descriptionString = new string(binaryReader.ReadChars(currentDescriptionString.Length));
            if (!descriptionString.Equals(currentDescriptionString))
            {
                throw new ParameterValueFailedException("Lang-String not ok: '" + descriptionString + "'!");
            }

            // Only the language whose LangDict entry is EN, id 7 as the table stands, is followed
            // by an extra zero byte.
            if (SctlParaSgHeader.LangDict[langMainId] == "EN")
            {
                var stopTag = binaryReader.ReadByte();
                if (stopTag != 0)
                {
                    throw new ParameterValueFailedException(string.Format("Additional stop tag not OK: {0}", stopTag));
                }
            }

            // For id 7, 16 bytes of uint fields, 1 language byte, 7 text bytes and the stop byte
            // end at position 25 when reading began at 0.
            return new SctlParaSgHeader(devRev, langMainId, binaryReader.BaseStream.Position);
        }
    }
}
