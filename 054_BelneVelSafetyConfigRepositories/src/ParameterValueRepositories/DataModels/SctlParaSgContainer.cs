/*
 * Gives access to a .sg safety-group file by its path, in both directions.
 * ReadSafetyFileInformation parses the existing header with SctlParaSgHeaderReader and reports its
 * revision, language and end position. ReadSafetyInformationWithoutFile builds a header from a
 * revision and language id, writes it to the path and reports that header. The CRC is null in both
 * cases.
 */
using System;
using System.IO;
using BelneVel.SafetyConfig.Repositories.ParameterValueRepositories.DataReader.SgDataReader;
using BelneVel.SafetyConfig.Repositories.ParameterValueRepositories.DataWriter.SgDataWriter;

namespace BelneVel.SafetyConfig.Repositories.ParameterValueRepositories.DataModels
{
    /// <summary>
    ///     Dieser Container entspricht einer Datei *.sg / eine Safegroupe-Datei
    /// </summary>
    public class SctlParaSgContainer : ISafetyFileContainer
    {
        /// <param name="pathToBinaryFile">
        ///     Pfadangabe zur korrespondierende *.sg Datei.
        /// </param>
        public SctlParaSgContainer(string pathToBinaryFile)
        {
            // Only null and empty paths are rejected; the file itself is touched only by the read
            // and write methods.
            if (pathToBinaryFile == null)
            {
                throw new ArgumentNullException(nameof(pathToBinaryFile));;
            }
            if (pathToBinaryFile == string.Empty)
            {
                throw new ArgumentException("Path 'pathToBinaryFile' must not be empty!");
            }
            this.PathToBinaryFile = pathToBinaryFile;
        }

        public string PathToBinaryFile { get; }

        public ISafetyFileInformation ReadSafetyFileInformation()
        {
            var header = this.GetHeader();
            
            return new SafetyFileInformation(
                this.PathToBinaryFile,
                header.Revision,
                header.LastBytePosition,
                parameterCrc: null,      // Die SG-Datei hat keine CRC, somit null 
                headerLanguage: header.LanguageId);
        }

        public ISafetyFileInformation ReadSafetyInformationWithoutFile(uint revision, byte langId)
        {
            // The header constructor throws ParameterValueFailedException for a language id
            // missing from LangDict, before anything is written.
            var header = new SctlParaSgHeader(revision, langId, 0); // Hier muss '0' als Wert rein, dies wird nicht weiterverwendet aber muss für den Header gesetzt werden.
            using (var stream = new MemoryStream())
            {
                using (var writer = new BinaryWriter(stream))
                {
                    var fileWriter = new SctlParaSgHeaderWriter();
                    fileWriter.WriteBinary(writer, header);

                    // File.OpenWrite creates the file if needed but does not truncate an existing
                    // one, so only the leading bytes are replaced by the header and any longer
                    // content stays.
                    using (var fileStream = File.OpenWrite(this.PathToBinaryFile))
                    {
                        stream.WriteTo(fileStream);
                    }
                }
            }

            return new SafetyFileInformation(
                this.PathToBinaryFile,
                header.Revision,
                header.LastBytePosition,
                parameterCrc: null,      // Die SG-Datei hat keine CRC, somit null 
                headerLanguage: langId);
        }

        /// <summary>
        /// Returns the whole parsed header, including Description and Language. The file is opened
        /// read-only and closed again, and failed header checks propagate as
        /// ParameterValueFailedException.
        /// </summary>
        public SctlParaSgHeader GetHeader()
        {
            SctlParaSgHeader binFileHeader = null;
            using (var readFile = File.OpenRead(this.PathToBinaryFile))
            {
                using (var binaryReader = new BinaryReader(readFile))
                {
                    var headerReader = new SctlParaSgHeaderReader();
                    binFileHeader = headerReader.ReadBinary(binaryReader);
                }
            }
            return binFileHeader;
        }
    }
}
