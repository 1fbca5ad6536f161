using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace BelneVel.Update.Client.Model {
    /// <summary>
    /// State of a job.
    /// </summary>
    [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
    internal enum JobStateInfoEnum
    {
        /// Job is initializing, no state directly available.
        [EnumMember(Value = "Initializing")]
        Initializing = 0,
        /// Actions are performing a self update.
        [EnumMember(Value = "SelfUpdate")]
        SelfUpdate = 1,
        /// Some packages are being downloaded.
        [EnumMember(Value = "Downloading")]
        Downloading = 2,
        /// Job is waiting for the system to perform required dependency checks.
        [EnumMember(Value = "DependencyCheck")]
        DependencyCheck = 3,
        /// Someone has to confirm the job.
        [EnumMember(Value = "WaitForConfirmation")]
        WaitForConfirmation = 4,
        /// Scheduled timer start is the next primary action.
        [EnumMember(Value = "Scheduled")]
        Scheduled = 5,
        /// Waiting for installation/uninstallation permission.
        [EnumMember(Value = "WaitForInstallationPermission")]
        WaitForInstallationPermission = 6,
        /// Actions are being executed.
        [EnumMember(Value = "Executing")]
        Executing = 7,
        /// Job was cancelled.
        [EnumMember(Value = "Cancelled")]
        Cancelled = 8,
        /// Job was successfully executed.
        [EnumMember(Value = "Succeeded")]
        Succeeded = 9,
        /// Job could not be executed.
        [EnumMember(Value = "Failed")]
        Failed = 10
    }
}
