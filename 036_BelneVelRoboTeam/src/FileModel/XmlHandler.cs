/*
 * Reads a file into a model type chosen by the caller and writes a model object back to a file.
 * Each call builds an XmlSerializer for the type it handles, so any of the file model classes can
 * be used.
 */
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using BelneVel.RoboTeam.Interfaces;

namespace BelneVel.RoboTeam.FileModel
{
    /// <summary>
    /// Reads and writes the file models with the <see cref="XmlSerializer"/>.
    /// </summary>
    public class XmlHandler : IXmlSerializer
    {
        public T LoadFile<T>(string filePath)
        {
            // Checked first so that a missing file raises a FileNotFoundException whose message is
            // the path.
            if (!File.Exists(filePath))
            {
                throw new FileNotFoundException(filePath);
            }

            using (var stream = File.OpenRead(filePath))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
            }
        }

        public void WriteFile(string filePath, object fileClass)
        {
            var namespaces = new XmlSerializerNamespaces();
            // Binds the xsi prefix so that noNamespaceSchemaLocation attributes are written as
            // xsi:noNamespaceSchemaLocation.
            namespaces.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
            using (var writer = XmlWriter.Create(filePath, new XmlWriterSettings { Indent = true }))
            {
                new XmlSerializer(fileClass.GetType()).Serialize(writer, fileClass, namespaces);
            }
        }
    }
}
