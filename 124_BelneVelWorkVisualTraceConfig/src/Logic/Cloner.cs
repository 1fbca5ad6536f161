using System.IO;
using System.Xml.Serialization;
using BelneVel.WorkVisual.Trace.Config.Logic.OperationContracts;

namespace BelneVel.WorkVisual.Trace.Config.Logic
{
    /// <summary>
    /// Copies objects by writing them through the XML serializer and reading them back, so only
    /// their serialized state (public read/write properties without [XmlIgnore]) is copied.
    /// </summary>
    public class Cloner : ICloner
    {
        /// <inheritdoc />
        public T Clone<T>(T source)
        {
            if (source == null)
            {
                return default(T);
            }

            var serializer = new XmlSerializer(source.GetType());
            using (var stream = new MemoryStream())
            {
                serializer.Serialize(stream, source);
                stream.Position = 0;
                return (T)serializer.Deserialize(stream);
            }
        }
    }
}
