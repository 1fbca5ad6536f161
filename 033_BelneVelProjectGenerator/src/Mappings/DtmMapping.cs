/*
 * Adds the bus name and type to a mapping, and they are written after the base members. BusGuid
 * has no DataMember, so it is never saved.
 */
using System;
using System.Runtime.Serialization;

namespace BelneVel.ProjectGenerator.Mappings
{
    [DataContract(Namespace = "BelneVel.ProjectGenerator")]
    public class DtmMapping : Mapping
    {
        public Guid BusGuid { get; set; }

        [DataMember(Order = 1)]
        public string BusName { get; set; }

        [DataMember(Order = 2)]
        public string BusType { get; set; }
    }
}
