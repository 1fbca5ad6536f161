/*
 * Computes the byte window that one direction of I/O occupies under a communication DTM and writes
 * it as offset and size attributes. The constructor walks the signals of every child DTM, keeps
 * those whose IO type matches, and tracks the lowest start bit and the highest end bit. Subclasses
 * choose the direction and wrap the attributes in their own element. Reading XML is not supported,
 * so the class is write-only.
 */
using System;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Syritia.Fdt.Container;
using Syritia.SignalConnection;
using BelneVel.SignalConnection.Common;
using BelneVel.SignalConnection.Common.KrcSpecific;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.DevIo.DevIoDriver1
{
    internal abstract class AInputOutput : IXmlSerializable
    {
        internal AInputOutput(IXmlGenerationContext context, IDtmProxy communicationDtm, IOType ioType)
        {
            // note: we cannot start the offsets with 0 because this would cause a sequence of 0s until the offset of the first signal.
            long startBitOffset = long.MaxValue;
            long endBitOffset = 0;

            foreach (IDtmProxy template in communicationDtm.DtmChildren)
            {
                foreach (IFdtSignal signal in context.GetSignalsForDtm(template))
                {
                    // The cast throws InvalidCastException for a signal that does not implement
                    // IIOSignal.
                    var temp = (IIOSignal)signal;
                    if (temp.IOType == ioType)
                    {
                        startBitOffset = Math.Min(startBitOffset, signal.Address.TotalBitOffset);
                        endBitOffset = Math.Max(
                            endBitOffset,
                            signal.Address.TotalBitOffset + ConnectionHelper.GetBitWidth(temp));
                    }
                }
            }

            // With no matching signal the end stays 0, so Offset and Size keep their default of 0.
            if (endBitOffset != 0)
            {
                this.Offset = (uint)(startBitOffset >> 3);
                // Addition binds tighter than the shift, so this rounds the end up to a whole
                // byte. Example: signals at bit 12 with width 8 and at bit 30 with width 1 give
                // start 12 and end 31, so Offset is 1 and Size is (38>>3) - 1 = 3.
                this.Size = (uint)((endBitOffset + 7 >> 3) - this.Offset);
            }
        }

        internal uint Offset { get; set; }

        internal uint Size { get; set; }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Writes only attributes, so the caller must already have opened the element and must not
        /// yet have written any child content.
        /// </summary>
        public virtual void WriteXml(XmlWriter writer)
        {
            writer.WriteStartAttribute("offset");
            writer.WriteValue(this.Offset);
            writer.WriteEndAttribute();
            writer.WriteStartAttribute("size");
            writer.WriteValue(this.Size);
            writer.WriteEndAttribute();
        }
    }
}
