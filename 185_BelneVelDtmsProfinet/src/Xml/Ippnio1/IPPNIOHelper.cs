namespace BelneVel.Dtms.Profinet.Xml.Ippnio1
{
    using System.Net;
    using System.Net.NetworkInformation;
    using System.Xml;
    using BelneVel.Dtms.Common;

    /// <summary>
    /// Provides several functions for writing data to Xml as used in IPPNIO Config Broker.
    /// </summary>
    internal static class IppnioHelper
    {
        /// <summary>
        /// Writes an array.
        /// </summary>
        /// <typeparam name="T">Type of the objects to write.</typeparam>
        /// <param name="writer">The <see cref="XmlWriter"/> instance.</param>
        /// <param name="name">The xml name of the array.</param>
        /// <param name="content">Objects to write as array.</param>
        /// <param name="countAttributeName">The xml name of the count.</param>
        public static void WriteArray<T>(this XmlWriter writer, string name, T[] content, string countAttributeName)
            where T : IXmlWritable
        {
            writer.WriteStartElement(name);

            // The count always equals the array length. A null array throws before any child is
            // written, leaving an element that is started but not finished.
            writer.WriteAttribute(countAttributeName, content.Length);

            foreach (T t in content)
            {
                t.WriteXml(writer);
            }

            writer.WriteEndElement();
        }

        /// <summary>
        /// Writes an array.
        /// </summary>
        /// <typeparam name="T">Type of the objects to write.</typeparam>
        /// <param name="writer">The <see cref="XmlWriter"/> instance.</param>
        /// <param name="name">The xml name of the array.</param>
        /// <param name="content">Objects to write as array.</param>
        /// <param name="countAttributeName">The xml name of the count.</param>
        /// <param name="blockVersion">The block version.</param>
        public static void WriteArray<T>(this XmlWriter writer, string name, T[] content, string countAttributeName, ushort blockVersion)
            where T : IXmlWritable
        {
            writer.WriteStartElement(name);

            // BlVers is written before the count attribute. Both must come before the children,
            // because attributes are only allowed while the start tag is open.
            writer.WriteAttribute("BlVers", blockVersion);

            writer.WriteAttribute(countAttributeName, content.Length);

            foreach (T t in content)
            {
                t.WriteXml(writer);
            }

            writer.WriteEndElement();
        }

        /// <summary>
        /// Writes a boolean attribute so that it can be read by the IPPNIOConfigBroker.
        /// </summary>
        /// <param name="writer">The <see cref="XmlWriter"/> instance.</param>
        /// <param name="name">The name of the attribute.</param>
        /// <param name="value">The value to be written</param>
        public static void WriteAttributeBoolAsByte(this XmlWriter writer, string name, bool value)
        {
            // A true value is written as 1 and false as 0. Compare WriteBoolAttribute, which
            // writes "true" or "false".
            writer.WriteAttribute(name, value ? 1 : 0);
        }

        /// <summary>
        /// Writes a boolean attribute so that it can be read by the IPPNIOConfigBroker.
        /// </summary>
        /// <param name="writer">The <see cref="XmlWriter"/> instance.</param>
        /// <param name="name">The name of the attribute.</param>
        /// <param name="value">The value to be written</param>
        public static void WriteBoolAttribute(this XmlWriter writer, string name, bool value)
        {
            writer.WriteAttributeString(name, value ? "true" : "false");
        }

        /// <summary>
        /// Writes an element so that it can be read by the IPPNIOConfigBroker.
        /// </summary>
        /// <param name="writer">The <see cref="XmlWriter"/> instance.</param>
        /// <param name="name">The name of the element.</param>
        /// <param name="value">The value to be written</param>
        public static void WriteElement(this XmlWriter writer, string name, IPAddress value)
        {
            byte[] address = value.GetAddressBytes();
            writer.WriteStartElement(name);
            writer.WriteAttribute("d1", address[0]);
            writer.WriteAttribute("d2", address[1]);
            writer.WriteAttribute("d3", address[2]);
            writer.WriteAttribute("d4", address[3]);
            writer.WriteAttributeBoolAsByte("ExCRC", false);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Writes an element so that it can be read by the IPPNIOConfigBroker.
        /// </summary>
        /// <param name="writer">The <see cref="XmlWriter"/> instance.</param>
        /// <param name="name">The name of the element.</param>
        /// <param name="value">The value to be written</param>
        public static void WriteElement(this XmlWriter writer, string name, System.Guid guid)
        {
            writer.WriteStartElement(name);

            byte[] bytes = guid.ToByteArray();
            // Guid.ToByteArray stores the first three fields little-endian. d1 is rebuilt from
            // bytes 3,2,1,0 so that it matches the Guid's first field. The masks keep sign
            // extension out of the shifted values.
            uint dataValue = (uint)((bytes[3] << 24) | (bytes[2] << 16 & 0x00ff0000) | (bytes[1] << 8 & 0x0000ff00) | bytes[0] & 0x000000ff);
            // d2 takes bytes 4 and 5 in stored order, with byte 4 as the high byte. That is
            // big-endian order, which differs from the reversal used for d1.
            ushort data2 = (ushort)((bytes[4] << 8 & 0xff00) | bytes[5] & 0x00FF);
            ushort data3 = (ushort)((bytes[6] << 8 & 0xff00) | bytes[7] & 0x00FF);
            writer.WriteAttribute("d1", dataValue);
            writer.WriteAttribute("d2", data2);
            writer.WriteAttribute("d3", data3);
            // Bytes 8 to 15 are already stored in display order, so each one is written as a
            // separate decimal attribute.
            writer.WriteAttribute("d4", bytes[8]);
            writer.WriteAttribute("d5", bytes[9]);
            writer.WriteAttribute("d6", bytes[10]);
            writer.WriteAttribute("d7", bytes[11]);
            writer.WriteAttribute("d8", bytes[12]);
            writer.WriteAttribute("d9", bytes[13]);
            writer.WriteAttribute("d10", bytes[14]);
            writer.WriteAttribute("d11", bytes[15]);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Writes an element so that it can be read by the IPPNIOConfigBroker.
        /// </summary>
        /// <param name="writer">The <see cref="XmlWriter"/> instance.</param>
        /// <param name="name">The name of the element.</param>
        /// <param name="address">The value to be written</param>
        public static void WriteElement(this XmlWriter writer, string name, PhysicalAddress address)
        {
            writer.WriteStartElement(name);
            // At least six bytes are needed, or indexing throws. Any bytes beyond the sixth are
            // ignored.
            byte[] value = address.GetAddressBytes();
            writer.WriteAttribute("d1", value[0]);
            writer.WriteAttribute("d2", value[1]);
            writer.WriteAttribute("d3", value[2]);
            writer.WriteAttribute("d4", value[3]);
            writer.WriteAttribute("d5", value[4]);
            writer.WriteAttribute("d6", value[5]);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Writes an element so that it can be read by the IPPNIOConfigBroker.
        /// </summary>
        /// <param name="writer">The <see cref="XmlWriter"/> instance.</param>
        /// <param name="name">The name of the element.</param>
        /// <param name="value">The value to be written</param>
        public static void WriteIpElement(this XmlWriter writer, string name, IPAddress value)
        {
            // Same as WriteElement for IPAddress, but without the ExCRC attribute.
            byte[] address = value.GetAddressBytes();
            writer.WriteStartElement(name);
            writer.WriteAttribute("d1", address[0]);
            writer.WriteAttribute("d2", address[1]);
            writer.WriteAttribute("d3", address[2]);
            writer.WriteAttribute("d4", address[3]);
            writer.WriteEndElement();
        }
    }
}
