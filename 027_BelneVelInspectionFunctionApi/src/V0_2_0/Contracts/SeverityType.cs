/*
 * Severity levels for the V0_2_0 data contract: None is 0 and Information to Fatal follow
 * implicitly as 1 to 4.
 */
namespace BelneVel.InspectionFunctionApi.V0_2_0.Contracts
{
    using System.Runtime.Serialization;

    [DataContract(Namespace = "BelneVel.InspectionFunctionApi.V0_2_0")]
    public enum SeverityType
    {
        [EnumMember]
        None = 0,

        [EnumMember]
        Information,

        [EnumMember]
        Warning,

        [EnumMember]
        Error,

        [EnumMember]
        Fatal
    }
}
