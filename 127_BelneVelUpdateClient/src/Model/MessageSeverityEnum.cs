using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace BelneVel.Update.Client.Model {
    /// <summary>
    /// Severity of the message. In descending order: \"error\", \"warn\", \"info\".
    /// </summary>
    [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
    internal enum MessageSeverityEnum
    {
        /// Message holds general information only.
        [EnumMember(Value = "info")]
        Info = 0,
        /// Message holds information about a potential problem.
        [EnumMember(Value = "warn")]
        Warn = 1,
        /// Message holds information on a probable error.
        [EnumMember(Value = "error")]
        Error = 2
    }
}
