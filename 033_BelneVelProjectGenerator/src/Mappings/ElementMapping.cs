/*
 * Adds catalog and vendor details to a mapping, and all four values may be missing from the XML.
 */
using System.Runtime.Serialization;

namespace BelneVel.ProjectGenerator.Mappings
{
    [DataContract(Namespace = "BelneVel.ProjectGenerator")]
    public class ElementMapping : Mapping
    {
        [DataMember(IsRequired = false, Order = 1)]
        public string ArticelNumber { get; set; }

        [DataMember(Order = 2)]
        public string CatalogElement { get; set; }

        [DataMember(Order = 3)]
        public string CatalogName { get; set; }

        [DataMember(IsRequired = false, Order = 4)]
        public string VendorName { get; set; }
    }
}
