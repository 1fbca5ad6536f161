using Syritia.Archive;
using Syritia.Components;
using Syritia.Fdt.Container;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.Xml.FDTProfinetIOParameterSchema;
using BelneVel.SignalConnection.Common;
using BelneVel.Dtms.Common.Interfaces.Profinet;
using System;
using System.Net;
using System.Xml;
using System.Xml.Serialization;
using Syritia.SignalConnection;
using BelneVel.Atoms.Device;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.ArcLink
{
    /// <summary>
    /// ArcLink devices.
    /// </summary>
    internal class ArcLinkDevice : IXmlSerializable
    {
        #region Public Methods
        /// <summary>
        /// Gets the XML schema.
        /// </summary>
        /// <returns>XML schema.</returns>
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            // no schema used, because code is generated
            return null;
        }

        /// <summary>
        /// Reads the XML.
        /// </summary>
        /// <param name="reader">Reader to read serialized object from.</param>
        /// <exception cref="NotSupportedException">always thrown because not used</exception>
        public void ReadXml(XmlReader reader)
        {
            // Not used, we just generate the XML file .
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Write XML data to given XML <paramref name="writer"/>.
        /// </summary>
        /// <param name="writer">Xml writer used for serialization</param>
        /// <remarks>No validation against schema</remarks>
        public void WriteXml(XmlWriter writer)
        {
            // The Port attribute is written from nameOfStation, the same field that Validate
            // parses as a port number.
            writer.WriteStartElement("Device");

            SerializerHelper.WriteAttribute(writer, "Name", this.DeviceName);
            SerializerHelper.WriteAttribute(writer, "IP", this.Network.ipAddress);
            SerializerHelper.WriteAttribute(writer, "Port", this.Network.nameOfStation);
            SerializerHelper.WriteAttribute(writer, "Gateway", this.Network.ipDefaultGateway);
            SerializerHelper.WriteAttribute(writer, "SubNetMask", this.Network.ipSubnetMask);

            writer.WriteEndElement();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Device name.
        /// </summary>
        internal string DeviceName { get; set; }

        /// <summary>
        /// Device network configuration.
        /// </summary>
        internal Network Network { get; set; }
        #endregion
        internal bool Validate(IXmlGenerationContext context)
        {
            if (Network == null)
            {
                context.Log("XmlGeneration.NetworkConfigurationForDeviceIsInvalid", MessageSeverity.Error, this.DeviceName);
                return false;
            }

            IPAddress address;
            // IPAddress.TryParse also accepts IPv6 and short IPv4 forms, for example "10.1"
            // becomes 10.0.0.1. Only the IPv4 any address is rejected, so "::" passes.
            if (!IPAddress.TryParse(this.Network.ipAddress, out address) || IPAddress.Any.Equals(address))
            {
                context.Log("XmlGeneration.NetworkConfigurationForDeviceIsInvalid", MessageSeverity.Error, this.DeviceName);
                return false;
            }

            int port;
            // The value must be a whole decimal number. "80" passes, while "-1" and "65536" fail
            // the range check.
            if (!int.TryParse(this.Network.nameOfStation, out port) || port < 0 || port >= 65536)
            {
                context.Log("XmlGeneration.NetworkConfigurationForDeviceIsInvalid", MessageSeverity.Error, this.DeviceName);
                return false;
            }

            return true;
        }
    }
}
