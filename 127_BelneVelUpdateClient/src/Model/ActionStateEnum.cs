using System;
using System.Linq;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace BelneVel.Update.Client.Model {
    /// <summary>
    /// Current state of the action. To avoid combinatorial explanations on possible
    /// action states, state definitions follow the logic from top to bottom, first
    /// matching condition wins.
    /// </summary>
    [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
    internal enum ActionStateEnum
    {
        /// Action is initializing, no state directly available.
        [EnumMember(Value = "Initializing")]
        Initializing = 0,
        /// Action is waiting for Package Download permission.
        [EnumMember(Value = "WaitForDownload")]
        WaitForDownload = 1,
        /// Action is waiting for encrypted Package to be sent by first appointed server.
        [EnumMember(Value = "WaitForMissingPackage")]
        WaitForMissingPackage = 2,
        /// Package is being downloaded.
        [EnumMember(Value = "Downloading")]
        Downloading = 3,
        /// Package is being uploaded.
        [EnumMember(Value = "Uploading")]
        Uploading = 4,
        /// Package is downloaded, signature and checksums are verified, this state
        /// waits for installation permission and (if required) signature and
        /// further validation beyond the client
        [EnumMember(Value = "WaitForExecution")]
        WaitForExecution = 5,
        /// Action is being executed.
        [EnumMember(Value = "Executing")]
        Executing = 6,
        /// Action was cancelled.
        [EnumMember(Value = "Cancelled")]
        Cancelled = 7,
        /// Action was successfully executed.
        [EnumMember(Value = "Succeeded")]
        Succeeded = 8,
        /// Action could not be executed.
        [EnumMember(Value = "Failed")]
        Failed = 9
    }
}
