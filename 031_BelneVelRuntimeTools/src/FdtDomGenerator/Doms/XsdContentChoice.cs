/*
 * Maps each member to the qualified name of an XML Schema element through XmlEnum, so
 * XmlSerializer can record which element a choice-identified member came from; IncludeInSchema
 * false keeps the enum itself out of generated schemas.
 */
using System.Xml.Serialization;

namespace BelneVel.RuntimeTools.FdtDomGenerator.Doms
{
    /// <summary>
    /// The XML Schema element name a choice-identified content was read from (Unknown when none was read).
    /// </summary>
    [XmlType(IncludeInSchema = false)]
    public enum XsdContentChoice
    {
        /// <summary>
        /// The serializer writes and reads each member as its XmlEnum text, the schema namespace
        /// and local name joined by a colon; Unknown uses '##unknown', which names no schema
        /// element.
        /// </summary>
        [XmlEnum("##unknown")]
        Unknown,

        [XmlEnum("http://www.w3.org/2001/XMLSchema:any")]
        Any,

        [XmlEnum("http://www.w3.org/2001/XMLSchema:choice")]
        Choice,

        [XmlEnum("http://www.w3.org/2001/XMLSchema:complexContent")]
        ComplexContent,

        [XmlEnum("http://www.w3.org/2001/XMLSchema:complexType")]
        ComplexType,

        [XmlEnum("http://www.w3.org/2001/XMLSchema:element")]
        Element,

        [XmlEnum("http://www.w3.org/2001/XMLSchema:extension")]
        Extension,

        [XmlEnum("http://www.w3.org/2001/XMLSchema:group")]
        Group,

        [XmlEnum("http://www.w3.org/2001/XMLSchema:restriction")]
        Restriction,

        [XmlEnum("http://www.w3.org/2001/XMLSchema:sequence")]
        Sequence,

        [XmlEnum("http://www.w3.org/2001/XMLSchema:simpleContent")]
        SimpleContent,

        [XmlEnum("http://www.w3.org/2001/XMLSchema:simpleType")]
        SimpleType,

        [XmlEnum("http://www.w3.org/2001/XMLSchema:union")]
        Union,
    }
}
