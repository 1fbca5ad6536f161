namespace BelneVel.RoboTeam.Interfaces
{
    using System.IO;
    using System.Xml.Serialization;

    /// <summary>
    /// Interface serializer. Reads and writes objects from and into <see cref="XmlSerializer"/> Xml-files. When the IO stream is not accessible, a <see cref="FileNotFoundException"/> will be thrown.
    /// </summary>
    public interface IXmlSerializer
    {
        /// <summary>
        /// Loads given XML-File and returns deserialized <see cref="XmlSerializer"/> object.
        /// </summary>
        /// <typeparam name="T">Serialized file class.</typeparam>
        /// <param name="filePath">Path to file.</param>
        /// <returns>De-serialized file class.</returns>
        T LoadFile<T>(string filePath);

        /// <summary>
        /// Writes the serialized object into given file.
        /// </summary>
        /// <param name="filePath">Path to file.</param>
        /// <param name="fileClass">Parameter object class.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1059:MembersShouldNotExposeCertainConcreteTypes", MessageId = "BelneVel.RoboTeam.Interfaces.IXmlSerializer.WriteFile(System.String,System.Object)", Justification = "KR C II Standard.")]
        void WriteFile(string filePath, object fileClass);
    }
}
