using Syritia.Fdt.Container;
using BelneVel.SignalConnection.Common;
using BelneVel.SignalConnection.Common.KrcSpecific;
using System;
using System.Xml;
using System.Xml.Serialization;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Ethercat.EcatmsSysX44Swap1
{
    /// <summary>
    /// Writes the same EtherCatSwap root as the class of the same name in the EcatmsSysX44Swap2
    /// namespace, but without a Version element.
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
        internal SwapList SwapList { get; set; }
        #endregion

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
        /// Both arguments are required. target must be an IDtmProxy, otherwise the cast throws
        /// InvalidCastException. The swap list covers that DTM and all DTMs below it.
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

            this.LandaliaVersion = 1;
            var root = (IDtmProxy)target;

            // The property has the same name as its type, so SwapList.Create refers to the static
            // factory on the SwapList type.
            this.SwapList = SwapList.Create(context, root);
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

            // Without a swap list, the root element is written with only its attributes.
            if (this.SwapList != null)
            {
                this.SwapList.WriteXml(writer);
            }

            writer.WriteEndElement();
        }
        #endregion
    }
}
