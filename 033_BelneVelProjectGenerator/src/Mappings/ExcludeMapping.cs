/*
 * Names an id to exclude, with an optional description. It is serialized under the contract name
 * Mapping instead of the class name.
 */
using System.Diagnostics;
using System.Runtime.Serialization;

namespace BelneVel.ProjectGenerator.Mappings
{
    [DataContract(Name = "Mapping", Namespace = "BelneVel.ProjectGenerator")]
    [DebuggerDisplay("Id = {Id}, Description = {Description}")]
    public class ExcludeMapping
    {
        [DataMember(IsRequired = false, Order = 1)]
        public string Description { get; set; }

        [DataMember(IsRequired = true, Order = 2)]
        public string Id { get; set; }
    }

}
