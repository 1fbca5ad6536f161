/*
 * Marks a byte range whose order is swapped, giving the offset, length and direction of one
 * signal. Create scans the signals the generation context reports for a DTM and keeps one Swap per
 * signal that swaps more than one byte; Slave and SlaveData call it and write the results as Swap
 * child elements.
 */
using Syritia.Fdt.Container;
using Syritia.SignalConnection;
using BelneVel.SignalConnection.Common;
using BelneVel.SignalConnection.Common.KrcSpecific;
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.ProfibusCP5614.PBDrvConfig1
{
    internal class Swap : IXmlSerializable
    {
        #region Externals

        [XmlAttribute(DataType = "boolean")]
        internal bool IsInput { get; set; }

        [XmlAttribute(DataType = "unsignedInt")]
        internal uint Length { get; set; }

        [XmlAttribute(DataType = "unsignedInt")]
        internal uint Offset { get; set; }
        #endregion

        #region IXmlSerializableMembers

        public XmlSchema GetSchema() { return null; }

        public void ReadXml(XmlReader reader) { throw new NotSupportedException(); }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Swap");

            #region Attributes

            writer.WriteStartAttribute("Offset");
            writer.WriteValue(Offset);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("Length");
            writer.WriteValue(Length);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("IsInput");
            writer.WriteValue(IsInput);
            writer.WriteEndAttribute();
            #endregion

            writer.WriteEndElement();
        }
        #endregion

        internal static List<Swap> Create(IXmlGenerationContext context, IDtmProxy dtm)
        {
            var swaps = new List<Swap>();

            foreach (IFdtSignal signal in context.GetSignalsForDtm(dtm))
            {
                // Signals with SwappedBytes of 0 or 1 need no swap and are skipped. Example: an
                // input signal at byte offset 10 with SwappedBytes 4 gives Offset 10, Length 4,
                // IsInput true.
                if (signal.SwappedBytes > 1)
                {
                    // Any IO type other than Input, outputs included, gives IsInput false; entries
                    // keep the order in which GetSignalsForDtm returns the signals.
                    swaps.Add(new Swap
                    {
                        IsInput = (signal.IOType == IOType.Input),
                        Length = (uint)signal.SwappedBytes,
                        Offset = (uint)signal.Address.ByteOffset
                    });
                }
            }

            return swaps;
        }
    }
}
