using System.Runtime.Serialization;

namespace BelneVel.Contracts.Trace
{
    /// <summary>
    /// Only members marked EnumMember are serialized, so a new file type needs the attribute too.
    /// </summary>
    [DataContract(Namespace = "BelneVel.Contracts.Trace")]
    public enum TraceFileType
    {
        [EnumMember]
        TraceConfig,

        [EnumMember]
        Trace,

        TraceResult = Trace,

        // Names of the trace configuration (124): configurations and results on the controller.
        AppData = TraceConfig,

        Results = TraceResult,

        // Name of the trace analysis (016): the recorded trace results.
        FILE_TYPE_ANALYSIS_RESULT = TraceResult
    }
}
