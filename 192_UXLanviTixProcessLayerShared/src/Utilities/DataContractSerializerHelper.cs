using System.IO;
using System.Linq;
using System.Xml;
using TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.Shared.Utilities
{
    /// <summary>
    /// Helper class for serializing with a data contract. Greatly simplifies instantiating objects from a saved state (or vice-versa) and modifying the saved state.
    /// <remarks>Doesn't keep the saved state unless it is needed, while a saved state can be easily produced at any time.</remarks>
    /// </summary>
    public static class DataContractSerializerHelper
    {
        /// <summary>
        /// Generates an object from the serialized string passed to the method. Result object can be null if generating the object from the string fails.
        /// </summary>
        /// <typeparam name="T">The type to generate</typeparam>
        /// <param name="result">The result object, null if in any error occurred reading the string, creating the reader or serializer, or if the type doesn't have a data contract attribute</param>
        /// <param name="serializedString">The serialized string</param>
        /// <returns>True if the operation succeeded.</returns>
        public static bool GenerateObjectFromSerializedString<T>(ref T result, string serializedString)
        {
            // Only types marked with DataContract are read, and an empty string fails right away,
            // leaving result as it was.
            if (string.IsNullOrEmpty(serializedString) || !typeof(T).GetCustomAttributes(typeof(System.Runtime.Serialization.DataContractAttribute), true).Any())
            {
                return false;
            }

            var reader = XmlReader.Create(new StringReader(serializedString));
            var dataContractSerializer = new System.Runtime.Serialization.DataContractSerializer(typeof(T));
            try
            {
                // Only a SerializationException is caught; any other exception leaves the reader
                // open and propagates to the caller.
                result = (T)dataContractSerializer.ReadObject(reader, true);
            }
            catch (System.Runtime.Serialization.SerializationException)
            {
                reader.Close();
                return false;
            }

            reader.Close();
            return true;
        }

        /// <summary>
        /// Generates serialized string representing the given object. If anything fails, the empty string is returned. Also if the object has no data contract attribute, the empty string is returned.
        /// </summary>
        /// <typeparam name="T">The type of the object</typeparam>
        /// <param name="objectToSerialize">The object to serialize</param>
        /// <returns>The serialized string</returns>
        public static string GenerateSerializedStringFromObject<T>(T objectToSerialize)
        {
            var result = string.Empty;
            // An invalid object or a type without DataContract gives an empty string, not an
            // exception.
            if (!Utils.IsNotNullAndIsValid(objectToSerialize) || !typeof(T).GetCustomAttributes(typeof(System.Runtime.Serialization.DataContractAttribute), true).Any())
            {
                return result;
            }

            // The stream is rewound after writing so the reader starts at the first byte; without
            // this ReadToEnd would return an empty string.
            System.IO.Stream memoryStream = new MemoryStream();
            var serializer = new System.Runtime.Serialization.DataContractSerializer(typeof(T));
            serializer.WriteObject(memoryStream, objectToSerialize);
            memoryStream.Position = 0;
            var streamReader = new StreamReader(memoryStream);
            result = streamReader.ReadToEnd();
            streamReader.Close();
            memoryStream.Close();
            return result;
        }
    }
}
