/*
 * Keeps a Guid but reads and writes it as decimal element text, converting through
 * UnsignedLongInteger in both directions.
 */
using System;
using System.Diagnostics;
using System.Xml.Serialization;

namespace BelneVel.SignalConnection.Common.DocumentObjectModels.PcWorxProject
{
    public class Uuid : ExcludableFromCrc
    {
        private Guid value;

        [XmlText]
        public string Value
        {
            [DebuggerStepThrough]
            get
            {
                // The Guid's 16 bytes are read with the first byte as most significant and printed
                // in base 10.
                UnsignedLongInteger ready = new UnsignedLongInteger(this.value);
                return ready.ToString();
            }

            [DebuggerStepThrough]
            set
            {
                // Parse throws on empty text or on any non-digit character.
                UnsignedLongInteger eightBytes = UnsignedLongInteger.Parse(128, value);
                this.value = eightBytes.ToGuid();
            }
        }
    }
}
