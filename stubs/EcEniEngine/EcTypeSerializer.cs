// Stand-in for the EtherCAT configuration engine EcCore/EcEniEngine (outside code, not served): only the members this code calls.
using System.IO;
using System.Xml.Serialization;

namespace EcEniEngine
{
    /// <summary>Serializes configuration parts of the engine, e.g. to tell whether they changed.</summary>
    public static class EcTypeSerializer
    {
        /// <summary>
        /// A hash of the object's XML serialization: equal settings give equal hashes. A text is
        /// hashed as it is.
        /// </summary>
        public static string GenerateHash(object value)
        {
            if (value == null || value is string)
            {
                return EcTypeConverter.GenerateHash((string)value);
            }

            using (var writer = new StringWriter())
            {
                new XmlSerializer(value.GetType()).Serialize(writer, value);
                return EcTypeConverter.GenerateHash(writer.ToString());
            }
        }
    }
}
