using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace BelneVel.Update.Core.Converters
{
    /// <summary>
    /// Reads a package list into concrete <see cref="ProvisioningPackage" /> items, since the
    /// interface cannot be instantiated.
    /// </summary>
    internal class ProvisioningPackageListJsonConverter : JsonConverter
    {
        public override bool CanConvert(System.Type objectType)
        {
            return typeof(IEnumerable<IProvisioningPackage>).IsAssignableFrom(objectType);
        }

        public override object ReadJson(JsonReader reader, System.Type objectType, object existingValue, JsonSerializer serializer)
        {
            var packages = serializer.Deserialize<List<ProvisioningPackage>>(reader);
            return packages?.Cast<IProvisioningPackage>().ToList();
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            serializer.Serialize(writer, ((IEnumerable<IProvisioningPackage>)value).ToList());
        }
    }
}
