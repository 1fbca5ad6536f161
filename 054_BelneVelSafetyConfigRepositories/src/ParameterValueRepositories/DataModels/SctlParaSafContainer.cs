/*
 * Gives access to a .saf safety-parameter file by its path. ReadSafetyFileInformation opens the
 * file and has SctlParaSafDeviceHeaderReader read the device header at offset 16. It maps the
 * header's main revision to a revision through a fixed table and reports the position right after
 * the header as where the parameters start. Creating the information without a file is not
 * supported for this format.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BelneVel.SafetyConfig.Repositories.ParameterValueRepositories.DataReader.SafDataReader;

namespace BelneVel.SafetyConfig.Repositories.ParameterValueRepositories.DataModels
{
    /// <summary>
    /// Der Inhalt entspricht der *.saf-Datei (die SCTL-Doku für die Sicherheitsparameter)
    /// <para>Diese Struktur wird zweimal gefunden, eins für den Bus und einmal im HMI</para>
    /// <para>Es handelt sich um ein Format mit fester(Andern-)Stelle im Format:</para>
    /// <para>SCTL-File-Header  SCTL-Data-Header  Sicherheitsparameter-Daten </para>
    /// </summary>
    public class SctlParaSafContainer : ISafetyFileContainer
    {
        /// <summary>
        /// Keys are main revisions as read from the device header, values the revision reported for
        /// them: 720896 yields 720898, while 262144 maps to itself. A main revision not listed
        /// makes the lookup throw KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<uint, uint> versionToNewestRevision = new Dictionary<uint, uint>
        {
            {196608, 196611},
            {262144, 262144},
            {327680, 327680},
            {393216, 393220},
            {458752, 458752},
            {524288, 524288},
            {589824, 589825},
            {655360, 655360},
            {720896, 720898},
        };

        /// <summary>
        /// Only null and empty paths are rejected here; a missing file shows up when it is opened.
        /// </summary>
        public SctlParaSafContainer(string pathToBinaryFile)
        {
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
            var deviceHeaderBinaryFile = this.GetDeviceHeader();
            var version = this.versionToNewestRevision[deviceHeaderBinaryFile.MainRevision];
            // Language 0 is not one of the codes SafetyFileInformation maps, so Language ends up
            // null.
            var fileInfo = new SafetyFileInformation(
                this.PathToBinaryFile,
                version,
                deviceHeaderBinaryFile.LastBytePosition,
                deviceHeaderBinaryFile.ParameterCrc,
                headerLanguage: 0); // gibt es nicht im Bin-File für Sicherheitsparameter

            return fileInfo;
        }

        public ISafetyFileInformation ReadSafetyInformationWithoutFile(uint revision, byte langId)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Opens the file read-only for this single read; reader and stream are disposed before the
        /// header is returned.
        /// </summary>
        private SctlParaSafDeviceHeader GetDeviceHeader()
        {
            SctlParaSafDeviceHeader binFileHeader;
            using (var readFile = File.OpenRead(this.PathToBinaryFile))
            {
                using (var binaryReader = new BinaryReader(readFile))
                {
                    var reader = new SctlParaSafDeviceHeaderReader();
                    binFileHeader = reader.ReadBinary(binaryReader);
                }
            }
            return binFileHeader;
        }
    }
}
