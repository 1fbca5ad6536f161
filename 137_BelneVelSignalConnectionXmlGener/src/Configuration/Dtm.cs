/*
 * Identifies a DTM by class id and name. An empty GUID or empty name leaves that criterion open
 * during matching.
 */
using System;
using System.Xml.Serialization;

namespace BelneVel.SignalConnection.XmlGeneration.Configuration
{
    public class Dtm
    {
        [XmlAttribute("classId")]
        public Guid ClassId { get; set; }
        [XmlAttribute("name")]
        public string OriginalName { get; set; }
    }
}
