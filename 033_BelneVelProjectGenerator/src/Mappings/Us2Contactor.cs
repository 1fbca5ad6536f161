/*
 * Reads optional check mapping, id and option strings from XML. UseUS2ContactorOption has no
 * DataMember, so it is set only in memory and never saved.
 */
using System.Runtime.Serialization;

namespace BelneVel.ProjectGenerator.Mappings
{
    [DataContract(Name = "Us2Contactor", Namespace = "BelneVel.ProjectGenerator")]
    public class Us2Contactor
    {
        [DataMember(IsRequired = false)]
        public string CheckMapping { get; set; }

        [DataMember(IsRequired = false)]
        public string Id { get; set; }

        [DataMember(IsRequired = false)]
        public string Option { get; set; }

        public bool UseUS2ContactorOption { get; set; }
    }
}
