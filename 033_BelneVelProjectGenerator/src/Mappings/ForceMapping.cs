/*
 * Names an id to force, under the contract name Mapping. The Id is required and the Description is
 * optional.
 */
using System.Runtime.Serialization;

namespace BelneVel.ProjectGenerator.Mappings
{
    [DataContract(Name = "Mapping", Namespace = "BelneVel.ProjectGenerator")]
    public class ForceMapping
    {
        [DataMember(IsRequired = false, Order = 1)]
        public string Description { get; set; }

        [DataMember(IsRequired = true, Order = 2)]
        public string Id { get; set; }
    }
}
