namespace Syritia.Internal.Tci.FdtConnector.XmlWrapper
{
    #region Using Directives

    using System;
    using System.Resources;
    using System.Xml;

    using Syritia.Fdt.Container;
    using Syritia.Tci.FdtConnector.XmlWrapper;

    #endregion

    /// <summary>
    /// Class that holds information about ToolDescription. 
    /// </summary>
    public class ToolDescription : AbstractBaseElement, IToolDescription
    {
        #region Instance Variables

        /// <summary>
        /// The language code.
        /// </summary>
        private string xmlLang;

        /// <summary>
        /// The tool name.
        /// </summary>
        private string toolName;

        /// <summary>
        /// The tool description value.
        /// </summary>
        private string toolDescriptionValue;
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the XmlLang (language code).
        /// </summary>
        public string XmlLang
        {
            get { return this.xmlLang; }
            set { this.xmlLang = value; }
        }

        /// <summary>
        /// Gets or sets the tool name.
        /// </summary>
        public string ToolName
        {
            get { return this.toolName; }
            set { this.toolName = value; }
        }

        /// <summary>
        /// Gets or sets the tool description value.
        /// </summary>
        public string ToolDescriptionValue
        {
            get { return this.toolDescriptionValue; }
            set { this.toolDescriptionValue = value; }
        }
        #endregion

        #region Construction and Destruction

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolDescription"/> class.
        /// </summary>
        /// <param name="resourceManager">The resource manager of the communication with type of server connector.</param>
        /// <param name="xmlLang">The language code.</param>
        /// <param name="toolName">The tool name.</param>
        /// <param name="toolDescriptionValue">The tool description.</param>
        public ToolDescription(ResourceManager resourceManager, string xmlLang, string toolName, string toolDescriptionValue)
            : base(resourceManager)
        {
            this.xmlLang = xmlLang;
            // Language and tool name must be non-empty; the description may be null or empty and
            // is then left out of the XML.
            if (this.xmlLang == null || this.xmlLang.Length < 1)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.XmlLang", System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("xmlLang");
            }

            this.toolName = toolName;
            if (this.toolName == null || this.toolName.Length < 1)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.ToolName", System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("toolName");
            }            

            this.toolDescriptionValue = toolDescriptionValue;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolDescription"/> class.
        /// </summary>
        /// <param name="resourceManager">The resource manager of the communication with type of server connector.</param>
        /// <param name="xmlLang">The language code.</param>
        /// <param name="toolName">The tool name.</param>
        public ToolDescription(ResourceManager resourceManager, string xmlLang, string toolName)
            : this(resourceManager, xmlLang, toolName, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolDescription"/> class.
        /// </summary>
        /// <param name="resourceManager">The resource manager of the communication with type of server connector.</param>
        /// <param name="xmlReader">The XML reader of the communication with type of server connector.</param>
        public ToolDescription(ResourceManager resourceManager, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        {
            // The lookup uses the qualified name "xml:lang", which matches the attribute as
            // written by WriteInstanceToXml.
            this.xmlLang = xmlReader.GetAttribute("xml:lang");
            if (this.xmlLang == null || this.xmlLang.Length < 1)
            {
                throw new ArgumentNullException("xmlLang");
            }

            this.toolName = xmlReader.GetAttribute("ToolName");
            if (this.toolName == null || this.toolName.Length < 1)
            {
                throw new ArgumentNullException("toolName");
            }            

            this.toolDescriptionValue = xmlReader.GetAttribute("ToolDescription");
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolDescription"/> class with given tool description.
        /// </summary>
        /// <param name="toolDescription">ToolDescription to copy with.</param>
        public ToolDescription(ToolDescription toolDescription)
            : base(toolDescription)
        {
            this.xmlLang = GetClonedString(toolDescription.XmlLang);
            this.toolName = GetClonedString(toolDescription.ToolName);
            // All three strings are copied, including a null description.
            this.toolDescriptionValue = GetClonedString(toolDescription.ToolDescriptionValue);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Clone method.
        /// </summary>
        /// <returns>
        /// Cloned object.
        /// </returns>
        public override object Clone()
        {
            return new ToolDescription(this);
        }

        /// <summary>
        /// Writes the instance to XML.
        /// </summary>
        /// <param name="xmlWriter">XML writer object.</param>
        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            if (xmlWriter == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.XmlWriter", System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("xmlWriter");
            }

            xmlWriter.WriteStartElement("ToolDescription");
            // The "xml" prefix is bound to the XML namespace by definition, so a null namespace is
            // enough and the attribute comes out as xml:lang.
            xmlWriter.WriteAttributeString("xml", "lang", null, this.xmlLang);
            xmlWriter.WriteAttributeString("ToolName", this.toolName);
            // An empty description is treated like null and omitted, so reading it back gives
            // null, not an empty string.
            if (this.toolDescriptionValue != null && this.toolDescriptionValue.Length > 0)
            {
                xmlWriter.WriteAttributeString("ToolDescription", this.toolDescriptionValue);
            }

            xmlWriter.WriteEndElement();
        }
        #endregion
    }
}
