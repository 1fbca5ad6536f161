/*
 * Index and Channel are unsigned 16-bit attributes, so text outside 0 to 65535 fails on read.
 */
using System.Xml.Serialization;

namespace BelneVel.MadaConfig.FileModel.CFCore
{
    public class tWaggonDriverRef
    {
        [XmlAttribute]
        public ushort Index { get; set; }

        [XmlAttribute]
        public ushort Channel { get; set; }
    }
}
