/*
 * Severity levels for the V1_1_0 data contract: None is 0, then Information to Fatal take 1 to 4
 * implicitly.
 */
namespace BelneVel.InspectionFunctionApi.V1_1_0.Contracts
{
    using System.Runtime.Serialization;

    [DataContract(Namespace = "BelneVel.InspectionFunctionApi.V1_1_0")]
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
        Fatal,
    }
}
