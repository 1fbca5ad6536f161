/*
 * Maps IUpdatePackage onto the concrete UpdatePackage so Newtonsoft.Json can read and write the
 * interface type, which it cannot instantiate itself.
 */
using Newtonsoft.Json;

namespace BelneVel.Update.Core.Converters
{
    internal class UpdatePackageJsonConverter : JsonConverter
    {
        public override bool CanConvert(System.Type objectType)
        {
            return objectType == typeof (UpdatePackage) || objectType == typeof (IUpdatePackage);
        }

        public override object ReadJson(JsonReader reader, System.Type objectType, object existingValue,
            JsonSerializer serializer)
        {
            // Reads a new UpdatePackage and ignores existingValue, so any object already in the
            // target is replaced rather than filled.
            return serializer.Deserialize<UpdatePackage>(reader);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            serializer.Serialize(writer, value, typeof(UpdatePackage));
        }
    }
}
