/*
 * Walks a DTM tree once, at construction, to find which gateway kinds sit below the given node,
 * and writes the result as an ECatIODriver element with one boolean attribute per gateway kind.
 * The constructor calls SetGatewayInstance, which recurses through every DtmChildren entry,
 * raising the matching flag and adding one to BusInstancesCount for each node it classifies. The
 * flags and the count are set only during that walk; WriteXml just reads them.
 */
using Syritia.Fdt.Container;
using BelneVel.Dtms.Common.Interfaces.EtherCat;
using BelneVel.Dtms.Common.Interfaces.Profibus;
using BelneVel.Dtms.Common.Interfaces.Varan;
using BelneVel.Dtms.Common.Interfaces.Devicenet;
using System.Xml;
using System.Xml.Serialization;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Ethercat.EcatSysX44
{
    internal class ECatIODriver : IXmlSerializable
    {
        /// <summary>
        /// Classification runs only here, so an instance reflects the tree as it was at
        /// construction and does not see later changes to it.
        /// </summary>
        public ECatIODriver(IDtmProxy sysX44)
        {
            SetGatewayInstance(sysX44);
        }

        /// <summary>
        /// Gets the XML schema.
        /// </summary>
        /// <returns>XML schema.</returns>
        public System.Xml.Schema.XmlSchema GetSchema()
        {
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
            // Child elements are written in a fixed order: PB_Master_Gateway, VARAN_Gateway,
            // EL6692_Gateway, EL6695K_Gateway, EL6695_Gateway. WriteValue with a bool emits the
            // XML Schema form, true or false.
            writer.WriteStartElement("ECatIODriver");

            writer.WriteStartElement("PB_Master_Gateway");

            // ActivateADS and the following LogErrToFile both take their value from
            // ProfibusMasterGatewayInstance.
            writer.WriteStartAttribute("ActivateADS");
            writer.WriteValue(this.ProfibusMasterGatewayInstance);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("LogErrToFile");
            writer.WriteValue(this.ProfibusMasterGatewayInstance);
            writer.WriteEndAttribute();

            writer.WriteEndElement();

            writer.WriteStartElement("VARAN_Gateway");

            writer.WriteStartAttribute("MakeOwnBusInstance");
            writer.WriteValue(this.VaranGatewayInstance);
            writer.WriteEndAttribute();

            writer.WriteEndElement();

            writer.WriteStartElement("EL6692_Gateway");

            writer.WriteStartAttribute("MakeOwnBusInstance");
            writer.WriteValue(this.EL6692GatewayInstance);

            writer.WriteEndElement();

            writer.WriteStartElement("EL6695K_Gateway");

            writer.WriteStartAttribute("MakeOwnBusInstance");
            writer.WriteValue(this.EL6695KGatewayInstance);
            writer.WriteEndAttribute();

            writer.WriteEndElement();

            writer.WriteStartElement("EL6695_Gateway");

            writer.WriteStartAttribute("MakeOwnBusInstance");
            writer.WriteValue(this.EL6695GatewayInstance);
            writer.WriteEndAttribute();

            writer.WriteEndElement();

            writer.WriteEndElement();
        }

        #region Properties
        public bool EL6692GatewayInstance { get; private set; }

        public bool EL6695GatewayInstance { get; private set; }

        public bool EL6695KGatewayInstance { get; private set; }

        public bool ProfibusMasterGatewayInstance { get; private set; }

        public bool VaranGatewayInstance { get; private set; }

        /// <summary>
        /// Counts classified nodes, not distinct kinds: two Varan devices give 2 here while
        /// VaranGatewayInstance is just true. It is not written to XML; ECatSysX44Root compares it
        /// against its limit.
        /// </summary>
        public int BusInstancesCount { get; private set; }
        #endregion

        #region SetGatewayInstance
        private void SetGatewayInstance(IDtmProxy root)
        {
            // A node without an encapsulated object is not classified, but its children are still
            // walked below.
            var foundetherCatIODevice = root.EncapsulatedObject;
            if (foundetherCatIODevice != null)
            {
                // The else-if chain counts each node at most once, and the first matching check
                // wins: an object that is both a Profibus master gateway and an
                // IEtherCatDeviceConfig counts only as Profibus.
                if (foundetherCatIODevice is IEtherCatProfibusMasterGatewayDtm)
                {
                    this.ProfibusMasterGatewayInstance = true;
                    BusInstancesCount++;
                }
                else if (foundetherCatIODevice is IEtherCatDevicenetMasterGatewayDtm)
                {
                    // A DeviceNet master gateway raises the count but has no flag or element of
                    // its own in WriteXml.
                    BusInstancesCount++;
                }
                else if (foundetherCatIODevice is IEtherCatDeviceConfig)
                {
                    var device = (IEtherCatDeviceConfig)foundetherCatIODevice;
                    // Varan is checked first, so a Varan config never reaches the EL6692 or EL6695
                    // tests.
                    if (device is IVaranConfig)
                    {
                        this.VaranGatewayInstance = true;
                        BusInstancesCount++;
                    }
                    else if (device.IsEL6692Primary() || device.IsEL6692Secondary())
                    {
                        this.EL6692GatewayInstance = true;
                        BusInstancesCount++;
                    }
                    else if (device.IsEL6695Primary() || device.IsEL6695Secondary())
                    {                        
                        if (!device.IsLandaliaDevice)
                        {
                            this.EL6695GatewayInstance = true;
                        }
                        else
                        {
                            this.EL6695KGatewayInstance = true;
                        }
                        // Each EL6695 primary or secondary is counted once, whatever the value of
                        // IsLandaliaDevice.
                        BusInstancesCount++;
                    }
                }
            }

            // Depth-first recursion; a flag, once true, stays true. Example: a tree with one
            // Profibus gateway, one Varan device and one EL6695 secondary ends with three flags
            // true and BusInstancesCount 3.
            foreach (var child in root.DtmChildren)
            {
                this.SetGatewayInstance(child);
            }
        }
        #endregion
    }
}
