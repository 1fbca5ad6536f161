/*
 * Lists the byte-swap regions of one device's signals. Create scans the signals that the context
 * reports for a DTM and turns each signal with more than one swapped byte into a Swap. Each Swap
 * carries the signal's direction, length and byte offset. WriteXml emits each one as a Swap
 * element with Offset, Length and IsInput attributes.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Syritia.Fdt.Container;
using BelneVel.SignalConnection.Common;
using BelneVel.SignalConnection.Common.KrcSpecific;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Ethernetip.EipioDriver1
{
    internal class Swap : IXmlSerializable
    {
        internal bool IsInput { get; set; }

        internal uint Length { get; set; }

        internal uint Offset { get; set; }

        internal static List<Swap> Create(IXmlGenerationContext context, IDtmProxy dtmProxy, int inputOffset, int outputOffset)
        {
            var result = new List<Swap>();

            foreach (IFdtSignal signal in context.GetSignalsForDtm(dtmProxy))
            {
                // Signals with 0 or 1 swapped bytes produce no entry.
                if (signal.SwappedBytes > 1)
                {
                    // An extra offset chosen by direction is added to the signal's byte offset.
                    // Device passes 0 for both offsets, so there the result is the byte offset
                    // unchanged; for example, a signal at byte 6 that swaps 4 bytes gives Offset 6
                    // and Length 4.
                    long offset = signal.Address.ByteOffset;
                    if (signal.IOType != Syritia.SignalConnection.IOType.Input)
                    {
                        offset += inputOffset;
                    }
                    else
                    {
                        offset += outputOffset;
                    }

                    result.Add(new Swap
                    {
                        IsInput = signal.IOType == Syritia.SignalConnection.IOType.Input,
                        Length = (uint)signal.SwappedBytes,
                        Offset = (uint)offset,
                    });
                }
            }

            return result;
        }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            throw new NotSupportedException();
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Swap");
            writer.WriteStartAttribute("Offset");
            writer.WriteValue(this.Offset);
            writer.WriteEndAttribute();
            writer.WriteStartAttribute("Length");
            writer.WriteValue(this.Length);
            writer.WriteEndAttribute();
            writer.WriteStartAttribute("IsInput");
            writer.WriteValue(this.IsInput);
            writer.WriteEndAttribute();
            writer.WriteEndElement();
        }
    }
}
