using System;
using System.Diagnostics;
using System.Xml.Serialization;

namespace BelneVel.Contracts.CriticalParameters
{
    /// <summary>
    /// Checksum keeps the Value attribute as text. It is never parsed or compared here.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("Name={Name}, Checksum={Checksum}")]
    public class NamedChecksum
    {
        /// <summary>
        /// Name of the subtype
        /// </summary>
        [XmlAttribute("Name")]
        public string Name { get; set; }

        /// <summary>
        /// Checksum of the subtype
        /// </summary>
        [XmlAttribute("Value")]
        public string Checksum { get; set; }
    }
}
