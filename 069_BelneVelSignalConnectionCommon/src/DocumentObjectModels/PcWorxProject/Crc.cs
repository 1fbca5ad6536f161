/*
 * Extends ExcludableFromCrc with an unsigned 32-bit checksum written as the CRCVal attribute; the
 * UInt32 type makes the class non-CLS-compliant.
 */
using System;
using System.Xml.Serialization;

namespace BelneVel.SignalConnection.Common.DocumentObjectModels.PcWorxProject
{
    [CLSCompliant(false)]
    public class Crc : ExcludableFromCrc
    {
        [XmlAttribute("CRCVal")]
        public UInt32 CrcValue
        {
            get { return crcValue; }
            set { crcValue = value; }
        }

        private UInt32 crcValue;
    }
}
