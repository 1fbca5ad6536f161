using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace BelneVel.Update.Client.Model {
    /// <summary>
    /// Type of the update job
    /// </summary>
    [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
    internal enum UpdateTypeEnum
    {
        /// Regular Update Job, allows for custom actions
        [EnumMember(Value = "Update")]
        Update = 0,
        /// Deprecated, Job Type that only allows provisioning Actions with Packages in an
        /// active Production Environment.
        [EnumMember(Value = "PackageProvisioning")]
        PackageProvisioning = 1
    }
}
