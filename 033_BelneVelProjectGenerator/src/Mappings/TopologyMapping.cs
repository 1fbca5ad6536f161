/*
 * A DTM mapping that holds the topology element list. Priority is left out of the XML when it is
 * 0.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace BelneVel.ProjectGenerator.Mappings
{
    [DataContract(Namespace = "BelneVel.ProjectGenerator")]
    public class TopologyMapping : DtmMapping
    {
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public int Priority { get; set; }

        /// <summary>
        /// The elements' TopologyMapping back link is not serialized, so it must be set after
        /// loading before GetParent can work.
        /// </summary>
        [DataMember]
        public List<TopologieElement> Topologie { get; set; }
    }
}
