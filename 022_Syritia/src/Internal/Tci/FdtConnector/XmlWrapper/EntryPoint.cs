using System;
using System.Collections.Generic;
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
   /// Represents an entry point element of a domain configuration from the FDT connector schema namespace.
   /// This is a generated wrapper class.
   /// </summary>
   /// <remarks>
   /// InfoTextList;
   /// 
   /// Set contains the element(s): {InfoText}.
   /// 
   /// ID;
   /// 
   /// Data type is required.
   /// </remarks>
   public class EntryPoint : AbstractBaseElement, IEntryPoint
   {
      #region Fields

      /// <summary>
      /// The list is never replaced after construction, so callers edit entries through
      /// InfoTextList rather than by assignment; the list-taking constructor keeps the caller's
      /// list itself, not a copy.
      /// </summary>
      private readonly IList<IInfoText> infoTextList;
      private string id;
      #endregion //Fields

      #region Properties

      /// <summary>
      /// Gets infoTextList; 
      /// Set contains the element(s): {InfoText}.
      /// </summary>
      public IList<IInfoText> InfoTextList
      {
         get
         {
            return this.infoTextList;
         }
      }

      /// <summary>
      /// Gets or sets id; 
      /// Element type attribute id.
      /// </summary>
      public string Id
      {
         get
         {
            return this.id;
         }
         set
         {
            this.id = value;
         }
      }
      #endregion //Properties

      #region Constructors

      /// <summary>
      /// Constructor for all required parameters.
      /// </summary>
      /// <param name="id">Element type attribute id.</param>
      /// <param name="resourceManager">The resource manager with all valid language resources of this dll.</param>
      public EntryPoint(ResourceManager resourceManager, IList<IInfoText> infoTextList, string id)
         : base(resourceManager)
      {
         this.infoTextList = infoTextList;
         // A list with no entries is rejected like a null one, so every instance built this way
         // carries at least one InfoText.
         if (this.infoTextList == null || this.infoTextList.Count < 1)
         {
            TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.InfoTextList", TraceEventType.Error);
            throw new ArgumentNullException("infoTextList");
         }

         // The id must be non-empty; an empty string fails the same way as null.
         this.id = id;
         if (this.id == null || this.id.Length < 1)
         {
            TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.Id", TraceEventType.Error);
            throw new ArgumentNullException("id");
         }
      }

      /// <summary>
      /// Constructor for all required parameters.
      /// </summary>
      /// <param name="infoText">one InfoText.</param>
      /// <param name="id">Element type attribute id.</param>
      /// <param name="resourceManager">The resource manager with all valid language resources of this dll.</param>
      public EntryPoint(ResourceManager resourceManager, IInfoText infoText, string id)
         : base(resourceManager)
      {
         // The list is created before the null check so the field is assigned on every path, as a
         // readonly field requires.
         this.infoTextList = new List<IInfoText>(1);
         if (infoText == null)
         {
            TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.InfoText", TraceEventType.Error);
            throw new ArgumentNullException("infoText");
         }
         this.infoTextList.Add(infoText);

         this.id = id;
         if (this.id == null || this.id.Length < 1)
         {
            TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.Id", TraceEventType.Error);
            throw new ArgumentNullException("id");
         }
      }

      /// <summary>
      /// Constructor using an XML reader.
      /// </summary>
      /// <param name="xmlReader">The XML reader pointed to an element of the FDT connector schema namespace.</param>
      /// <param name="resourceManager">The resource manager with all valid language resources of this dll.</param>
      public EntryPoint(ResourceManager resourceManager, XmlReader xmlReader)
         : base(resourceManager, xmlReader)
      {
         // Unlike the other constructors, this path accepts an element with no InfoText children
         // and leaves the list empty.
         this.infoTextList = new List<IInfoText>(3);

         // A missing or empty ID attribute throws without writing to the trace log, unlike the
         // parameter constructors.
         this.id = xmlReader.GetAttribute("ID");
         if (this.id == null || this.id.Length < 1)
         {
            throw new ArgumentNullException("id");
         }


         // The subtree reader confines the loop to this element, so reading stops at its end tag
         // instead of running on into siblings.
         XmlReader childNodeReader = xmlReader.ReadSubtree();
         while (childNodeReader.Read())
         {
            // The node type and name are read from the subtree reader, and the InfoText is built
            // from that same reader.
            if (childNodeReader.NodeType == XmlNodeType.Element && childNodeReader.LocalName == "InfoText")
            {
               this.infoTextList.Add(new NamespaceConstants.InfoText(this.resourceManager, childNodeReader));
            }
         }
         childNodeReader.Close();
      }

      /// <summary>
      /// Copy constructor.
      /// </summary>
      /// <param name="entryPoint">the content of this object will be copied.</param>
      /// <exception cref="NotSupportedException">if entryPoint is of an unsupported subtype.</exception>
      public EntryPoint(EntryPoint entryPoint)
         : base(entryPoint)
      {
         // Each InfoText is cloned, so the copy shares no child objects with the source and edits
         // to one do not show in the other.
         IList<IInfoText> currentInfoTextList = entryPoint.InfoTextList;
         if (currentInfoTextList == null)
         {
            TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.CurrentInfoTextList", TraceEventType.Error);
            throw new ArgumentNullException("currentInfoTextList");
         }
         this.infoTextList = new List<IInfoText>(currentInfoTextList.Count);
         foreach (IInfoText currentInfoText in currentInfoTextList)
         {
            this.infoTextList.Add((IInfoText)currentInfoText.Clone());
         }

         this.id = GetClonedString(entryPoint.Id);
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
         return new EntryPoint(this);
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

         // The ID attribute is always written, and InfoText children follow in list order; an
         // empty list gives an element with no children.
         xmlWriter.WriteStartElement("EntryPoint");

         // ID
         xmlWriter.WriteAttributeString("ID", this.id);

         foreach (IInfoText childInstance in this.infoTextList)
         {
            childInstance.WriteInstanceToXml(xmlWriter);
         }
         xmlWriter.WriteEndElement();
      }
      #endregion //Methods
   } //end of class definition
} //end of namespace
