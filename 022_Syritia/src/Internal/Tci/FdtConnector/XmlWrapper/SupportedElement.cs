namespace Syritia.Internal.Tci.FdtConnector.XmlWrapper
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Resources;
    using System.Xml;

    using Syritia.Fdt.Container;

    #endregion

    /// <summary>
    /// Class that holds information about Support Element. 
    /// </summary>
    public class SupportedElement : AbstractBaseElement
    {
        #region Instance Variables
        
        /// <summary>
        /// List of possible device module combinations.
        /// </summary>
        private readonly IList<PossibleDeviceModuleCombination> possibleDeviceModuleCombinations;

        /// <summary>
        /// The DTM name.
        /// </summary>
        private readonly string dtmName;

        /// <summary>
        /// The DTM version.
        /// </summary>
        private readonly string dtmVersion;

        /// <summary>
        /// The DTM date.
        /// </summary>
        private readonly string dtmDate;

        /// <summary>
        /// The DTM identifier.
        /// </summary>
        private readonly string dtmProgId;
        #endregion

        #region Properties

        /// <summary>
        /// Gets the possible device module combinations.
        /// </summary>
        public IList<PossibleDeviceModuleCombination> PossibleDeviceModuleCombinations
        {
            get { return this.possibleDeviceModuleCombinations; }
        }

        /// <summary>
        /// Gets the DTM name.
        /// </summary>
        public string DtmName
        {
            get { return this.dtmName; }
        }

        /// <summary>
        /// Gets the DTM version.
        /// </summary>
        public string DtmVersion
        {
            get { return this.dtmVersion; }
        }

        /// <summary>
        /// Gets the DTM date.
        /// </summary>
        public string DtmDate
        {
            get { return this.dtmDate; }
        }

        /// <summary>
        /// Gets the DTM identifier.
        /// </summary>
        public string DtmProgId
        {
            get { return this.dtmProgId; }
        }

        #endregion

        #region Construction and Destruction
        /// <summary>
        /// Initializes a new instance of the <see cref="SupportedElement"/> class.
        /// </summary>
        /// <param name="resourceManager">The resource manager of the communication with type of server connector.</param>
        /// <param name="dtmName">Name of the DTM.</param>
        /// <param name="dtmVersion">The DTM version.</param>
        /// <param name="dtmDate">The DTM date.</param>
        /// <param name="dtmProgId">The DTM identifier.</param>
        /// <param name="possibleDeviceModuleCombinations">List of possible device module combinations.</param>
        public SupportedElement(ResourceManager resourceManager, string dtmName, string dtmVersion, string dtmDate, string dtmProgId, IList<PossibleDeviceModuleCombination> possibleDeviceModuleCombinations) : base(resourceManager)
        {
            // The base constructor has already been given the resource manager; this assignment
            // sets it again.
            this.resourceManager = resourceManager;

            this.dtmName = dtmName;
            if (this.dtmName == null || this.dtmName.Length < 1)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.DtmName", System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("dtmName");
            }

            this.dtmVersion = dtmVersion;
            // Version and date may be empty strings but not null, while name and ProgId must be
            // non-empty.
            if (this.dtmVersion == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.DtmVersion", System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("dtmVersion"); 
            }

            this.dtmDate = dtmDate;
            if (this.dtmDate == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.DtmDate", System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("dtmDate");
            }

            this.dtmProgId = dtmProgId;
            if (this.dtmProgId == null || this.dtmProgId.Length < 1)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.DtmProgId", System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("dtmProgId");
            }

            // The given list is kept as is, not copied, so later changes by the caller show up in
            // this element.
            this.possibleDeviceModuleCombinations = possibleDeviceModuleCombinations;
            if (this.possibleDeviceModuleCombinations == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.PossibleDeviceModuleCombinations", System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("possibleDeviceModuleCombinations");
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SupportedElement"/> class.
        /// </summary>
        /// <param name="resourceManager">The resource manager of the communication with type of server connector.</param>
        /// <param name="xmlReader">The XML reader of the communication with type of server connector.</param>
        public SupportedElement(ResourceManager resourceManager, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        {
            this.possibleDeviceModuleCombinations = new List<PossibleDeviceModuleCombination>(5);

            this.dtmName = xmlReader.GetAttribute("dtmName");
            if (this.dtmName == null || this.dtmName.Length < 1)
            {
                throw new ArgumentNullException("dtmName");
            }

            // Version and date are not checked when read from XML and may be null here, unlike in
            // the value constructor.
            this.dtmVersion = xmlReader.GetAttribute("dtmVersion");
            this.dtmDate = xmlReader.GetAttribute("dtmDate");

            this.dtmProgId = xmlReader.GetAttribute("dtmProgId");
            if (this.dtmProgId == null || this.dtmProgId.Length < 1)
            {
                throw new ArgumentNullException("dtmProgId");
            }

            // As with SubsystemItem, the outer reader's node is tested; it moves together with the
            // subtree reader while that is open.
            XmlReader subTreeReader = xmlReader.ReadSubtree();
            while (subTreeReader.Read())
            {
                if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.LocalName == "PossibleDeviceModuleCombination")
                {
                    this.possibleDeviceModuleCombinations.Add(new PossibleDeviceModuleCombination(this.resourceManager, xmlReader));
                }
            }

            subTreeReader.Close();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SupportedElement"/> class with given supported element support.
        /// </summary>
        /// <param name="supportedElementSupport">SupportedElement to copy with.</param>
        public SupportedElement(SupportedElement supportedElementSupport)
            : base(supportedElementSupport)
        {
            this.dtmName = GetClonedString(supportedElementSupport.DtmName);
            this.dtmVersion = GetClonedString(supportedElementSupport.DtmVersion);
            this.dtmDate = GetClonedString(supportedElementSupport.DtmDate);
            this.dtmProgId = GetClonedString(supportedElementSupport.DtmProgId);
            // Each combination is cloned, so the copy can be changed without touching the source.
            this.possibleDeviceModuleCombinations = new List<PossibleDeviceModuleCombination>(supportedElementSupport.possibleDeviceModuleCombinations.Count);
            foreach (PossibleDeviceModuleCombination pdmc in supportedElementSupport.possibleDeviceModuleCombinations)
            {
                this.possibleDeviceModuleCombinations.Add(pdmc.Clone() as PossibleDeviceModuleCombination);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Writes the instance to XML.
        /// </summary>
        /// <param name="xmlWriter">XML writer object.</param>
        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            xmlWriter.WriteStartElement("SupportedElement");
            // A null version or date read from XML is written as an empty attribute value.
            xmlWriter.WriteAttributeString("dtmName", null, this.dtmName);
            xmlWriter.WriteAttributeString("dtmVersion", null, this.dtmVersion);
            xmlWriter.WriteAttributeString("dtmDate", null, this.dtmDate);
            xmlWriter.WriteAttributeString("dtmProgId", null, this.dtmProgId);
            foreach (PossibleDeviceModuleCombination possibleDeviceModuleCombination in this.possibleDeviceModuleCombinations)
            {
                possibleDeviceModuleCombination.WriteInstanceToXml(xmlWriter);
            }

            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Clone method.
        /// </summary>
        /// <returns>
        /// Cloned object.
        /// </returns>
        public override object Clone()
        {
            return new SupportedElement(this);
        }
        #endregion
    }
}
