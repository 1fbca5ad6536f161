using System;
using BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories.DevUserSettings;

namespace BelneVel.SafetyConfig.Repositories.ParameterValueRepositories.DataModels
{
    public class SafetyFileInformation : ISafetyFileInformation
    {
        /// <param name="parameterStartPosition">Die Position wo die Werte in der Datei anfangen</param>
        /// <param name="parameterCrc">CRC32-Prüfsumme über alle Parameterwerte, beginnend immmer beim ersten Wert (nicht vom Gruppennamen) und endend mit dem letzten Wert. Null wenn nicht existent.</param>
        public SafetyFileInformation(string pathToBinaryFile, uint revision, long parameterStartPosition, uint? parameterCrc, byte headerLanguage)
        {
            if (pathToBinaryFile == null)
            {
                throw new ArgumentNullException(nameof(pathToBinaryFile));
            }

            this.PathToBinaryFile = pathToBinaryFile;
            this.Revision = revision;
            this.ParameterStartPosition = parameterStartPosition;
            this.ParameterCrc = parameterCrc;

            // Only 7 and 20 are mapped; every other id, including 0 passed for SAF files, gives a
            // null Language.
            switch (headerLanguage)
            {
                case 7:
                    this.Language = "de-DE";
                    break;
                case 20:
                    this.Language = "en-US";
                    break;
                default:
                    this.Language = null;
                    break;
            }
        }

        public string Language { get; }
        public uint? ParameterCrc { get; }
        public long ParameterStartPosition { get; }
        public string PathToBinaryFile { get; }
        public uint Revision { get; }
    }
}
