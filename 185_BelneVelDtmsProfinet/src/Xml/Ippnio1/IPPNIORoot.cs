namespace BelneVel.Dtms.Profinet.Xml.Ippnio1
{
    using System;
    using System.IO;
    using System.Xml;
    using BelneVel.Dtms.Common;
    using BelneVel.Dtms.Profinet.Xml.Interfaces;

    /// <summary>
    /// Represents the IPPNIO element - the root of the IPPNIOConfig XML-File
    /// </summary>
    public class IppnioRoot : IIppnioRoot
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="IppnioRoot"/> class.
        /// </summary>
        public IppnioRoot()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IppnioRoot"/> class.
        /// </summary>
        /// <param name="controllerParameters">contains all parameters needed for describing a robot as an ProfinetIO controller.</param>
        /// <param name="applicationRelations">a list of devices (using the enveloping ApplicationRelations class) that the robot control describes the relation to (as far as configuration is concerned).</param>
        /// <param name="version">the package's version</param>
        public IppnioRoot(ControllerParameters controllerParameters, IApplicationRelation[] applicationRelations, IIppnioVersion version)
        {
            // All three parts are dereferenced in WriteXml, so null is rejected here. The
            // parameterless constructor skips these checks.
            if (controllerParameters == null)
            {
                throw new ArgumentNullException(nameof(controllerParameters));
            }

            if (applicationRelations == null)
            {
                throw new ArgumentNullException(nameof(applicationRelations));
            }

            if (version == null)
            {
                throw new ArgumentNullException(nameof(version));
            }

            this.ControllerParameters = controllerParameters;
            this.ApplicationRelations = applicationRelations;
            this.Version = version;
        }

        /// <summary>
        /// Gets or sets the array of ApplicationRelations.
        /// </summary>
        public IApplicationRelation[] ApplicationRelations { get; set; }

        /// <summary>
        /// Gets or sets the Version.
        /// </summary>
        public IIppnioVersion Version { get; set; }

        /// <summary>
        /// Gets or sets the controller parameters.
        /// </summary>
        /// <value>
        /// The controller parameters.
        /// </value>
        public ControllerParameters ControllerParameters { get; set; }

        /// <summary>
        /// Generates an Xml tag for writing in a Xml Serializing file stream.
        /// </summary>
        /// <param name="writer">The stream writer for the Xml file</param>
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("IPPNIO");
            // The xsi and xsd prefixes are declared on the root so that the schema-location
            // attribute below can use the xsi prefix.
            writer.WriteAttributeString("xmlns", "xsi", null, "http://www.w3.org/2001/XMLSchema-instance");
            writer.WriteAttributeString("xmlns", "xsd", null, "http://www.w3.org/2001/XMLSchema");

            // making sure that the IPPNIOConfigBroker can find its scheme, even when installed on a different device.
            writer.WriteAttributeString("xsi", "noNamespaceSchemaLocation", null, "/Roboter/Config/System/Common/Schemes/IPPNIO.xsd");
            // The root's children are written in the order Version, CtlrParas, ARs. CtlrParas may
            // be missing entirely on controller versions 8.5 and later.
            this.Version.WriteXml(writer);
            this.ControllerParameters.WriteXml(writer);
            // This overload takes no count attribute name. A null ApplicationRelations array set
            // after construction throws.
            writer.WriteArray("ARs", this.ApplicationRelations);
            writer.WriteEndElement();
        }
    }
}
