using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace BelneVel.Update.Client.Model {
    /// <summary>
    /// Type of a checksum. If set to \"None\" the checksum is always considered valid.
    /// </summary>
    [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
    internal enum ChecksumTypeEnum
    {
        /// No Signature.
        [EnumMember(Value = "None")]
        None = 0,
        /// MD5 Signature.
        [EnumMember(Value = "Md5")]
        Md5 = 1,
        /// SHA1 Signature.
        [EnumMember(Value = "Sha1")]
        Sha1 = 2
    }
}
