using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace BelneVel.Update.Client.Model {
    /// <summary>
    /// Desired action of a package
    /// </summary>
    [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
    internal enum DesiredActionEnum
    {
        /// Install a package.
        [EnumMember(Value = "install")]
        Install = 0,
        /// Uninstall a package.
        [EnumMember(Value = "uninstall")]
        Uninstall = 1,
        /// Enable an installed package.
        [EnumMember(Value = "enable")]
        Enable = 2
    }
}
