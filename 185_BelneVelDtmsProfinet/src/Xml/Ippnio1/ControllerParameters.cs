namespace BelneVel.Dtms.Profinet.Xml.Ippnio1
{
    using System;
    using System.Net;
    using BelneVel.Dtms.Base.HelperClasses;
    using BelneVel.Dtms.Common;

    /// <summary>
    /// Represents the ControllerParameters element.
    /// </summary>
    public class ControllerParameters : IXmlWritable
    {
        /// <summary>
        /// Current version of the controller.
        /// </summary>
        private readonly Version controllerVersion;

        /// <summary>
        /// Initializes a new instance of the <see cref="ControllerParameters"/> class.
        /// </summary>
        /// <param name="multipleInterfaceSupported">States whether this instance of fdt supports multiple interfaces.</param>
        /// <param name="controllerVersion">Current version of the controller.</param>
        public ControllerParameters(bool multipleInterfaceSupported, Version controllerVersion)
        {
            // The version is kept so that WriteXml can choose the same branch this constructor
            // chose; a null version throws on the call just below.
            this.controllerVersion = controllerVersion;
            this.MultipleInterfaceMode = multipleInterfaceSupported;

            // only used if version < 8.5
            if (controllerVersion.IsHigherThanOrEqualTo85() == false)
            {
                // These defaults exist only for controllers below 8.5. On 8.5 and later the
                // properties stay null, and WriteXml never reads them on that path.
                this.StationName = string.Empty;
                // The controller address fields start as IPAddress.Any, which is 0.0.0.0. All
                // three are marked Include so that they count toward the CRC.
                this.IP = new ControllerIp { Value = IPAddress.Any, ExCRC = ExCRC.Include };
                this.Mask = new ControllerMask { Value = IPAddress.Any, ExCRC = ExCRC.Include };
                this.Gateway = new ControllerGate { Value = IPAddress.Any, ExCRC = ExCRC.Include };
                // The Station, DevName and ModEquId markers are set to Excclude, so they are
                // written as "1" and kept out of the CRC.
                this.Station = new Station { ExCRC = ExCRC.Excclude };
                this.DeviceName = new DevName { ExCRC = ExCRC.Excclude };
                this.ModuleEquId = new ModEquId { ExCRC = ExCRC.Excclude };
                this.FdcmlFile = string.Empty;
                this.CeId = string.Empty;
            }
        }

        /// <summary>
        /// Gets or sets the CEID.
        /// </summary>
        public string CeId { get; set; }

        /// <summary>
        /// Gets or sets the DeviceName.
        /// </summary>
        public DevName DeviceName { get; set; }

        /// <summary>
        /// Gets or sets the filename of the FDCML file.
        /// </summary>
        public string FdcmlFile { get; set; }

        /// <summary>
        /// Gets or sets the Gateway.
        /// </summary>
        public ControllerGate Gateway { get; set; }

        /// <summary>
        /// Gets or sets the IP address.
        /// </summary>
        public ControllerIp IP { get; set; }

        /// <summary>
        /// Gets or sets the Network mask.
        /// </summary>
        public ControllerMask Mask { get; set; }

        /// <summary>
        /// Gets or sets the ModuleEquId.
        /// </summary>
        public ModEquId ModuleEquId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance supports multiple interfaces.
        /// </summary>
        public bool MultipleInterfaceMode { get; set; }

        /// <summary>
        /// Gets or sets the Station.
        /// </summary>
        public Station Station { get; set; }

        /// <summary>
        /// Gets or sets the StationName.
        /// </summary>
        public string StationName { get; set; }

        /// <summary>
        /// Generates an Xml tag for writing in a Xml Serializing file stream.
        /// </summary>
        /// <param name="writer">The stream writer for the Xml file</param>
        public void WriteXml(System.Xml.XmlWriter writer)
        {
            // On 8.5 and later, the element is left out completely unless multiple interfaces are
            // used. In that case nothing is written, not even an empty CtlrParas.
            if (this.MultipleInterfaceMode == false && this.controllerVersion.IsHigherThanOrEqualTo85())
            {
                return;
            }

            writer.WriteStartElement("CtlrParas");

            // The MultipleInterfaceMode attribute is only written from 8.3.6 on. It has to be
            // written before any child element, because XmlWriter accepts attributes only while
            // the start tag is still open.
            if (this.MultipleInterfaceMode && this.controllerVersion.IsHigherThanOrEqualTo836())
            {
                writer.WriteBoolAttribute("MultipleInterfaceMode", this.MultipleInterfaceMode);
            }

            // only used if version < 8.5
            if (this.controllerVersion.IsHigherThanOrEqualTo85() == false)
            {
                // The child elements follow a fixed order: IP, Mask, Gate, StatN, Station,
                // DevName, ModEquId, FDCMLFile, CEId. Any property that was set to null after
                // construction throws here.
                this.IP.WriteXml(writer);
                this.Mask.WriteXml(writer);
                this.Gateway.WriteXml(writer);
                writer.WriteElement("StatN", this.StationName);
                this.Station.WriteXml(writer);
                this.DeviceName.WriteXml(writer);
                this.ModuleEquId.WriteXml(writer);
                writer.WriteElement("FDCMLFile", this.FdcmlFile);
                writer.WriteElement("CEId", this.CeId);
            }

            writer.WriteEndElement();
        }
    }
}
