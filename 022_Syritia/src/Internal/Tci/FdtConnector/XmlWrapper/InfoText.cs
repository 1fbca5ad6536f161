using System;
using System.Diagnostics;
using System.Resources;
using System.Xml;
using Syritia.Fdt.Container;
using Syritia.Tci.FdtConnector.XmlWrapper;

// Constants were defined because the generated code should always use the same namespace name alias.
using NamespaceConstants = Syritia.Internal.Tci.FdtConnector.XmlWrapper;

namespace Syritia.Internal.Tci.FdtConnector.XmlWrapper
{
   /// <summary>
   /// Represents a info text element of a domain configuration from the FDT connector schema namespace.
   /// This is a generated wrapper class.
   /// </summary>
   /// <remarks>
   /// XmlLang;
   /// 
   /// Element type attribute xml:lang.
   /// 
   /// EntryPointName;
   /// 
   /// Element type attribute EntryPointName.
   /// 
   /// EntryPointDescription;
   /// 
   /// Element type attribute EntryPointDescription.
   /// </remarks>
   public class InfoText : AbstractBaseElement, IInfoText
   {
      #region Fields

      private string xmlLang;
      private string entryPointName;
      private string entryPointDescription;
      #endregion //Fields

      #region Properties

      /// <summary>
      /// Gets or sets xmlLang; 
      /// Element type attribute xml:lang.
      /// </summary>
      public string XmlLang
      {
         get
         {
            return this.xmlLang;
         }
         set
         {
            this.xmlLang = value;
         }
      }

      /// <summary>
      /// Gets or sets entryPointName; 
      /// Element type attribute EntryPointName.
      /// </summary>
      public string EntryPointName
      {
         get
         {
            return this.entryPointName;
         }
         set
         {
            this.entryPointName = value;
         }
      }

      /// <summary>
      /// Gets or sets entryPointDescription; 
      /// Element type attribute EntryPointDescription.
      /// </summary>
      public string EntryPointDescription
      {
         get
         {
            return this.entryPointDescription;
         }
         set
         {
            this.entryPointDescription = value;
         }
      }
      #endregion //Properties

      #region Constructors

      /// <summary>
      /// Constructor for all required parameters.
      /// </summary>
      /// <param name="xmlLang">Element type attribute xml:lang.</param>
      /// <param name="entryPointName">Element type attribute EntryPointName.</param>
      /// <param name="entryPointDescription">Element type attribute EntryPointDescription.</param>
      /// <param name="resourceManager">The resource manager with all valid language resources of this dll.</param>
      public InfoText(ResourceManager resourceManager, string xmlLang, string entryPointName, string entryPointDescription)
         : base(resourceManager)
      {
         this.xmlLang = xmlLang;
         // The language code and the name must be non-empty; the description may be null or empty.
         if (this.xmlLang == null || this.xmlLang.Length < 1)
         {
            TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.XmlLang", TraceEventType.Error);
            throw new ArgumentNullException("xmlLang");
         }

         this.entryPointName = entryPointName;
         if (this.entryPointName == null || this.entryPointName.Length < 1)
         {
            TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.EntryPointName", TraceEventType.Error);
            throw new ArgumentNullException("entryPointName");
         }

         this.entryPointDescription = entryPointDescription;
      }

      /// <summary>
      /// Constructor for only the required parameters .
      /// </summary>
      /// <param name="xmlLang">Element type attribute xml:lang.</param>
      /// <param name="entryPointName">Element type attribute EntryPointName.</param>
      /// <param name="resourceManager">The resource manager with all valid language resources of this dll.</param>
      public InfoText(ResourceManager resourceManager, string xmlLang, string entryPointName)
         : this(resourceManager, xmlLang, entryPointName, null)
      {
      }

      /// <summary>
      /// Constructor using an XML reader.
      /// </summary>
      /// <param name="xmlReader">The XML reader pointed to an element of the FDT connector schema namespace.</param>
      /// <param name="resourceManager">The resource manager with all valid language resources of this dll.</param>
      public InfoText(ResourceManager resourceManager, XmlReader xmlReader)
         : base(resourceManager, xmlReader)
      {
         // The reader resolves the prefixed name "xml:lang" against the XML namespace, so the
         // attribute is found whatever prefix mapping the document uses.
         this.xmlLang = xmlReader.GetAttribute("xml:lang");
         if (this.xmlLang == null || this.xmlLang.Length < 1)
         {
            throw new ArgumentNullException("xmlLang");
         }
         this.entryPointName = xmlReader.GetAttribute("EntryPointName");
         if (this.entryPointName == null || this.entryPointName.Length < 1)
         {
            throw new ArgumentNullException("entryPointName");
         }
         // A missing description stays null, and the writer omits it.
         this.entryPointDescription = xmlReader.GetAttribute("EntryPointDescription");
      }

      /// <summary>
      /// Copy constructor.
      /// </summary>
      /// <param name="infoText">the content of this object will be copied.</param>
      public InfoText(InfoText infoText)
         : base(infoText)
      {
         this.xmlLang = GetClonedString(infoText.XmlLang);
         this.entryPointName = GetClonedString(infoText.EntryPointName);
         // The description may be null here, so the copy relies on GetClonedString accepting null.
         this.entryPointDescription = GetClonedString(infoText.EntryPointDescription);
      }
      #endregion //Constructors

      #region Methods

      /// <summary>
      /// Clones this object. See also copy constructor.
      /// </summary>
      /// <returns>
      /// A cloned copy of this class.
      /// </returns>
      /// <exception cref="NotSupportedException">if an unsupported subtype is encountered.</exception>
      public override object Clone()
      {
         return new InfoText(this);
      }

      /// <summary>
      /// Writes this instance to a stream. The XML reader will be set to an open element position.
      /// </summary>
      /// <param name="xmlWriter">The XML writer of the current stream.</param>
      public override void WriteInstanceToXml(XmlWriter xmlWriter)
      {
         if (xmlWriter == null)
         {
            TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.XmlWriter", TraceEventType.Error);
            throw new ArgumentNullException("xmlWriter");
         }

         xmlWriter.WriteStartElement("InfoText");

         // xml:lang
         xmlWriter.WriteAttributeString("xml", "lang", null, this.xmlLang);

         // EntryPointName
         xmlWriter.WriteAttributeString("EntryPointName", this.entryPointName);

         // EntryPointDescription
         if (this.entryPointDescription != null && this.entryPointDescription.Length > 0)
         {
            xmlWriter.WriteAttributeString("EntryPointDescription", this.entryPointDescription);
         }

         xmlWriter.WriteEndElement();
      }
      #endregion //Methods
   } //end of class definition
} //end of namespace
