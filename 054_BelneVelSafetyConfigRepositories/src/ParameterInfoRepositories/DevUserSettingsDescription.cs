using System;
using System.Linq;
using System.Text;

namespace BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories
{
    /// <summary>
    /// Container für die Dokumentation eines DevUserSettings-XML-Files
    /// </summary>
    public class DevUserSettingsDescription : IDevUserSettingsDescription
    {
        /// <summary>
        /// Erstellt eine Instanz der Klasse <see cref="DevUserSettingsDescription"/>
        /// </summary>
        /// <param name="revision">Die Revision als uint Wert, zum Beispiel "720898"</param>
        /// <param name="fileName">Die XML-Datei.</param>
        /// <param name="resourceFileName">XML-Datei in der Assembly-eingebetteten Ressource, wird verwendet um eine Zwischenspeicherdatei zu erzeugen.</param>
        /// <exception cref="ArgumentNullException">Falls <paramref name="fileName"/> null oder leer ist.</exception>
        public DevUserSettingsDescription(uint revision, string fileName, string resourceFileName)
        {
            // Throws ArgumentNullException for an empty string as well as for null.
            if (string.IsNullOrEmpty(fileName)) 
                throw new ArgumentNullException("fileName");                    
            this.Revision = revision;
            this.FileName = fileName;
            this.ResourceFileName = resourceFileName;

            var bytes = BitConverter.GetBytes(revision);
            // GetBytes gives host order; reversing on little-endian yields big-endian text, so
            // 720898 becomes "0x000B0002".
            Array.Reverse(bytes);
            this.RevisionAsHexString = ConvertToHexString(bytes);
        }

        /// <summary>
        /// Ermittelt die Revision.
        /// </summary>
        public uint Revision { get; private set; }

        /// <summary>
        /// Ermittelt die Revision als Hex-String
        /// </summary>
        /// <returns>Die Revision als Hex-String, zum Beispiel 0x000B0002</returns>
        public string RevisionAsHexString { get; private set; }

        /// <summary>
        /// Ermittelt die Ressource als String in der Assembly angegeben werden.
        /// </summary>
        public string ResourceFileName { get; private set; }

        /// <summary>
        /// Ermittelt die Datei auf der Festplatte.
        /// </summary>
        public string FileName { get; private set; }

        private static string ConvertToHexString(byte[] byteArray)
        {
            if (byteArray == null) 
                throw new ArgumentNullException("byteArray");
            if (byteArray.Length == 0) 
                throw new ArgumentException("Argument 'byteArray' must have at least one element!");

            var sb = new StringBuilder(byteArray.Length * 2);
            foreach (var b in byteArray)
            {
                // Two lowercase digits per byte, made uppercase below.
                sb.AppendFormat("{0:x2}", b);
            }
            return "0x" + sb.ToString().ToUpperInvariant();
        }
    }
}
