namespace BelneVel.SafetyConfig.Repositories.ParameterValueRepositories.DataModels
{
    /// <summary>
    ///     Kapselung des Headers für das SAF-File
    /// </summary>
    public class SctlParaSafFileHeader
    {
        /// <summary>
        ///     Erstellt ein Objekt des SAF-File Headers.
        /// </summary>
        public SctlParaSafFileHeader(uint version, uint deviceCount, uint totalDataLength, uint fileHeaderCrc, uint lastBytePosition)
        {
            // The file header CRC is exposed under the name FileCrc.
            this.Version = version;
            this.DeviceCount = deviceCount;
            this.TotalDataLength = totalDataLength;
            this.FileCrc = fileHeaderCrc;
            this.LastBytePosition = lastBytePosition;
        }

        /// <summary>
        ///     Ermittel die Anzahl der Sicherheitsparameter im File (ist immer 1 bisher)
        /// </summary>
        public uint DeviceCount { get; }

        /// <summary>
        ///     CRC über den Header-Anteil der Datei
        /// </summary>
        public uint FileCrc { get; }

        /// <summary>
        /// Position des letzten Bytes im File-Header in der saf-Datei.
        /// </summary>
        public uint LastBytePosition { get; }

        /// <summary>
        ///     Ermittelt die Gesamtlänge des Headers (immer gleich 16 bisher)
        /// </summary>
        public uint TotalDataLength { get; }

        /// <summary>
        ///     Ermittelt die Version des Headers (8 steht für Protokoll Safe4.5 )
        /// </summary>
        public uint Version { get; }
    }
}
