/*
 * Defines the XmlSerializer root CritParams, which holds one top-level MasterCRC checksum tree and
 * an xsi:noNamespaceSchemaLocation attribute that defaults to a fixed schema path.
 */
using System;
using System.Xml.Serialization;

namespace BelneVel.Contracts.CriticalParameters
{
    [Serializable]
    [XmlRoot("CritParams")]
    public class CriticalParameters
    {
        [XmlElement("MasterCRC")]
        public MasterNamedChecksum MasterNamedChecksum { get; set; }

        [XmlAttribute(AttributeName = "noNamespaceSchemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
        public string NoNamespaceSchemaLocation =
            "/Roboter/Config/System/Common/Schemes/CritParams.xsd";
    }
}
