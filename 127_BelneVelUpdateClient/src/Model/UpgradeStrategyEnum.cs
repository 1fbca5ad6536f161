using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace BelneVel.Update.Client.Model {
    /// <summary>
    /// Define the handling of data during an upgrade.
    /// </summary>
    [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
    internal enum UpgradeStrategyEnum
    {
        /// The existing user data of the software compoment will be kept.  this must be
        /// supported by the software to be effective.
        [EnumMember(Value = "keepExistingData")]
        KeepExistingData = 0,
        /// The existing user data of the software compoment will be cleared.  this must
        /// be supported by the software to be effective.
        [EnumMember(Value = "cleanInstall")]
        CleanInstall = 1
    }
}
