using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace BelneVel.Update.Client.Model {
    /// <summary>
    /// Start type of a job or an action
    /// </summary>
    [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
    internal enum StartTypeEnum
    {
        /// Every time an action is executed by iDM, the start state will change to
        /// scheduled for the next iDM call. If iDM is called the first time after
        /// schedulingMaintenanceWindow the state will go to automatic state for the
        /// initial action.
        [EnumMember(Value = "automatic")]
        Automatic = 0,
        /// Actions with type manual will be executed on manual scheduling action
        /// ManualScheduling. Each action class can provide its manual scheduling
        /// operation if this type is supported.
        [EnumMember(Value = "manual")]
        Manual = 1,
        /// Actions will be automatically executed at the provided start time
        [EnumMember(Value = "scheduled")]
        Scheduled = 2
    }
}
