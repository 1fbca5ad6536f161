/*
 * Models one node of a checksum tree for XML. Each node carries the inherited name and value,
 * nested MasterCRC nodes that have children of their own, and CRC leaf entries. The constructor
 * creates both child lists, and they are created again after deserialization if missing, so
 * callers can loop over them without null checks.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace BelneVel.Contracts.CriticalParameters
{
    [Serializable]
    [DebuggerDisplay("Name={Name}, Checksum={Checksum}, Children#={ChecksumChildren.Count}")]
    public class MasterNamedChecksum : NamedChecksum
    {
        public MasterNamedChecksum()
        {
            MasterChecksumChildren = new List<MasterNamedChecksum>();
            ChecksumChildren = new List<NamedChecksum>();
        }
 
        /// <summary>
        /// Subtypes with children
        /// </summary>
        [XmlElement("MasterCRC")]
        public List<MasterNamedChecksum> MasterChecksumChildren { get; set; }

        /// <summary>
        /// Subtypes without children
        /// </summary>
        [XmlElement("CRC")]
        public List<NamedChecksum> ChecksumChildren { get; set; }
 
        /// <summary>
        /// Serializers that honor OnDeserialized callbacks may skip the constructor, so the lists
        /// are restored here.
        /// </summary>
        [OnDeserialized]
        private void OnDeserialized(StreamingContext c)
        {
            if (ChecksumChildren == null)
            {
                ChecksumChildren = new List<NamedChecksum>();
            }
 
            if (MasterChecksumChildren == null)
            {
                MasterChecksumChildren = new List<MasterNamedChecksum>();
            }
        }
    }
}
