/*
 * Extension methods that turn objects into XML strings with XmlSerializer and read them back.
 * Serializing uses the object's runtime type, while deserializing uses the requested T, so both
 * sides must agree for a round trip.
 */
using System.IO;
using System.Xml.Serialization;

namespace BelneVel.AtomsServices.Interfaces.FileHistoryManager
{
	/// <summary>
	/// serializes a given object into a string type.
	/// </summary>
	public static class XmlObjectToStringSerializer
	{
		public static T DeserializeToObject<T>(this string serializedObject)
		{
			var result = (T)XmlDeserializeFromString(serializedObject, typeof(T));
			return result;
		}

		public static string SerializeObject<T>(this T toSerialize)
		{
			// Uses the runtime type, so a derived instance is written as its actual type. A null
			// argument throws here.
			XmlSerializer xmlSerializer = new XmlSerializer(toSerialize.GetType());
			StringWriter textWriter = new StringWriter();

			xmlSerializer.Serialize(textWriter, toSerialize);
			return textWriter.ToString();
		}

		private static object XmlDeserializeFromString(this string objectData, System.Type type)
		{
			var serializer = new XmlSerializer(type);
			object result;

			// The reader is disposed once deserialization finishes, even if it throws.
			using (TextReader reader = new StringReader(objectData))
			{
				result = serializer.Deserialize(reader);
			}

			return result;
		}
	}
}
