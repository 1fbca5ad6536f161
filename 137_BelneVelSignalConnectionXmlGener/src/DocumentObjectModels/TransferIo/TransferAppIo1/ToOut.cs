/*
 * Describes one destination of a transfer mapping: a driver name, a bus output name and a bit
 * offset. It is written as an empty ToOut element inside its Mapping. ToOutComparer orders
 * destinations by driver, then output, then offset, so each mapping's destination list is written
 * in a stable order.
 */
using System;
using System.Collections.Generic;
using System.Xml.Schema;
using System.Xml.Serialization;

using BelneVel.SignalConnection.Common;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.TransferIo.TransferAppIo1
{
    /// <summary>
    /// Holds no bit length; every destination uses the length of its enclosing Mapping.
    /// </summary>
    internal class ToOut : IXmlSerializable
    {
        public string Driver { get; set; }

        public string ToBusOutput { get; set; }

        public uint ToBitOffset { get; set; }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader)
        {
            throw new NotSupportedException();
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("ToOut");

            writer.WriteStartAttribute("Driver");
            writer.WriteValue(this.Driver);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("ToBusOutput");
            writer.WriteValue(this.ToBusOutput);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("ToBitOffset");
            writer.WriteValue(this.ToBitOffset);
            writer.WriteEndAttribute();

            writer.WriteEndElement();
        }
    }

    internal class ToOutComparer : IComparer<ToOut>
    {
        public int Compare(ToOut x, ToOut y)
        {
            // Culture-invariant comparison keeps the order independent of the machine's current
            // culture.
            var result = string.Compare(x.Driver, y.Driver, StringComparison.InvariantCulture);
            if (result != 0) return result;
            result = string.Compare(x.ToBusOutput, y.ToBusOutput, StringComparison.InvariantCulture);
            if (result != 0) return result;
            result = x.ToBitOffset.CompareTo(y.ToBitOffset);
            return result;
        }

    }
}
