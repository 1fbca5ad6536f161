/*
 * Holds an optional id and option for an operator acknowledgment. The serializer accepts either
 * value being missing.
 */
using System.Runtime.Serialization;

namespace BelneVel.ProjectGenerator.Mappings
{
    [DataContract(Name = "OperatorAcknowledgment", Namespace = "BelneVel.ProjectGenerator")]
    public class OperatorAcknowledgment
    {
        [DataMember(IsRequired = false)]
        public string Id { get; set; }

        [DataMember(IsRequired = false)]
        public string Option { get; set; }
    }
}
