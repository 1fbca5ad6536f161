/*
 * Describes one byte-swap region of a signal as a Swap element with Offset, Length and IsInput
 * attributes. Create asks the generation context for all signals of a DTM and keeps only those
 * that swap more than one byte. For each one kept, it copies the signal's byte offset, swap length
 * and direction.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Syritia.Fdt.Container;
using Syritia.SignalConnection;
using BelneVel.SignalConnection.Common;
using BelneVel.SignalConnection.Common.KrcSpecific;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.ProfibusCP5614A2.PBDrvConfig1
{
    internal class Swap : IXmlSerializable
    {
        #region private members

        internal bool IsInput { get; set; }

        internal uint Length { get; set; }

        internal uint Offset { get; set; }

        #endregion private members

        #region IXmlSerializable interface implementation

        public XmlSchema GetSchema() { return null; }

        public void ReadXml(XmlReader reader) { throw new NotSupportedException(); }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Swap");
            writer.WriteStartAttribute("Offset");
            writer.WriteValue(Offset);
            writer.WriteEndAttribute();
            writer.WriteStartAttribute("Length");
            writer.WriteValue(Length);
            writer.WriteEndAttribute();
            writer.WriteStartAttribute("IsInput");
            writer.WriteValue(IsInput);
            writer.WriteEndAttribute();
            writer.WriteEndElement();
        }

        #endregion IXmlSerializable interface implementation

        internal static List<Swap> Create(IXmlGenerationContext context, IDtmProxy dtm)
        {
            List<Swap> list = new List<Swap>();
            foreach (IFdtSignal signal in context.GetSignalsForDtm(dtm))
            {
                // Signals with SwappedBytes of 1 or less are skipped, so only multi-byte swaps
                // reach the output.
                if (signal.SwappedBytes > 1)
                {
                    // For example, an input signal at byte offset 4 that swaps 2 bytes gives
                    // Offset="4" Length="2" IsInput="true". IsInput is false for every IO type
                    // other than Input.
                    list.Add(new Swap()
                    {
                        IsInput = signal.IOType == IOType.Input ? true : false,
                        Length = (uint)signal.SwappedBytes,
                        Offset = (uint)signal.Address.ByteOffset
                    });
                }
            }
            return list;
        }
    }
}
