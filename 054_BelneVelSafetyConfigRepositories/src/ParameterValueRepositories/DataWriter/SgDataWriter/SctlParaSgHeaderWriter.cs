using BelneVel.SafetyConfig.Repositories.ParameterValueRepositories.DataModels;
using System;
using System.IO;
using System.Linq;

namespace BelneVel.SafetyConfig.Repositories.ParameterValueRepositories.DataWriter.SgDataWriter
{
    /// <summary>
    /// Writes the fixed header fields, then the language code and an extra zero byte for English.
    /// </summary>
    public class SctlParaSgHeaderWriter
    {
        public void WriteBinary(BinaryWriter binaryWriter, SctlParaSgHeader header)
        {
            if (binaryWriter == null)
            {
                throw new ArgumentNullException("binaryWriter");
            }

            if (header == null)
            {
                throw new ArgumentNullException("header");
            }

            binaryWriter.Write(SctlParaSgHeader.WorksheetVersion);
            binaryWriter.Write(SctlParaSgHeader.CountDevices);
            binaryWriter.Write(SctlParaSgHeader.SafetyId);

            // search for key of 'SctlParaSgHeader.DevCrcRev' dictionary and write it to file
            uint devCrcRev = SctlParaSgHeader.DevCrcRev.FirstOrDefault(crc => crc.Value == header.Revision).Key;
            binaryWriter.Write(devCrcRev);
            binaryWriter.Write(header.LanguageId);

            // e.g. write as langague string 'ENG\0' so english is saved with terminating '\0' character
            char[] sgLanguageString = SctlParaSgHeader.LangStringDict[header.LanguageId].ToCharArray();
            // BinaryWriter.Write(char[]) encodes characters with the writer's encoding, UTF-8 by
            // default, not as fixed-width chars.
            binaryWriter.Write(sgLanguageString);
            // if english, additionally write terminating '\0' character
            if(SctlParaSgHeader.LangDict[header.LanguageId] == "EN")
            {
                binaryWriter.Write((Byte)0);
            }            
        }
    }
}
