using Syritia.Fdt.Container;
using BelneVel.SignalConnection.Common;
using BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Ethercat.EcatmsSysX44Swap1;
using System;
using System.Xml;
using System.Xml.Serialization;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Ethercat.EcatmsSysX44Swap2
{
    /// <summary>
    /// EtherCAT ecatms_swap.xml
    /// Generates structure EcatmsSysX44Swap.xsd
    /// </summary>
    internal class EcatmsSysX44SwapRoot : IConfigurationDom, IXmlSerializable
    {
        #region Public Properties

        /// <summary>
        /// Gets or sets the LANDALIA version.
        /// </summary>
        internal int LandaliaVersion { get; set; }

        /// <summary>
        /// Gets or sets the swap list.
        /// </summary>
        internal EcatmsSysX44Swap1.SwapList SwapList { get; set; }

        internal Version Version { get; set; }

        #endregion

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
        /// Both arguments are required. target must be an IDtmProxy, otherwise the cast throws
        /// InvalidCastException. Swaps are gathered from that DTM and every DTM below it.
        /// </summary>
        public void Initialize(IXmlGenerationContext context, object target)
        {
            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }

            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            LandaliaVersion = 1;
            Version = new Version(string.Empty, string.Empty, 100); // Dummy version, will be replaced when file is written.
            var root = (IDtmProxy)target;

            // The property has the same name as its type, so SwapList.Create binds to the static
            // method on the SwapList type, not to the property.
            SwapList = SwapList.Create(context, root);
        }

        /// <summary>
        /// Reads the XML.
        /// </summary>
        /// <param name="reader">Reader to read serialized object from.</param>
        /// <exception cref="NotSupportedException">always thrown because not used</exception>
        public void ReadXml(XmlReader reader)
        {
            // Not used, we just generate the XML file .
            throw new NotSupportedException();
        }


        /// <summary>
        /// Write XML data to given XML <paramref name="writer"/>.
        /// </summary>
        /// <param name="writer">Xml writer used for serialization</param>
        /// <remarks>No validation against schema</remarks>
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("EtherCatSwap");
            writer.WriteAttributeString("xsi", "noNamespaceSchemaLocation", "http://www.w3.org/2001/XMLSchema-instance", "/Roboter/Config/System/Common/Schemes/ecatms_swap.xsd");

            writer.WriteStartAttribute("landaliaVersion");
            writer.WriteValue(this.LandaliaVersion);
            writer.WriteEndAttribute();

            // Version and SwapList are optional, and a null one is simply left out. When both are
            // present, Version comes before the swap list.
            Version?.WriteXml(writer);
            SwapList?.WriteXml(writer);

            writer.WriteEndElement();
        }
    }
}
