using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace BelneVel.Update.Client.Model {
    /// <summary>
    /// Action to perform in case of an error in the job.
    /// </summary>
    [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
    internal enum ErrorBehaviourEnum
    {
        /// Stop currently running job, and do not start new package downloads for a
        /// subsequently defined update jobs.  the job will result in a error state.
        [EnumMember(Value = "stopExecuting")]
        StopExecuting = 0,
        /// Do not interfere with the job. This error behaviour will log the action as
        /// error state but continue with the job.
        [EnumMember(Value = "continueExecuting")]
        ContinueExecuting = 1,
        /// Stop the job and roll back what it has installed; the job will result in an error state.
        [EnumMember(Value = "rollBack")]
        RollBack = 2
    }
}
