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
   /// Represents an entry points element of a domain configuration from the FDT connector schema namespace.
   /// This is a generated wrapper class.
   /// </summary>
   /// <remarks>
   /// EntryPointList;
   /// 
   /// Set contains the element(s): {EntryPoint}.
   /// </remarks>
   public class EntryPoints : AbstractBaseElement, IEntryPoints
   {
      #region Fields

      /// <summary>
      /// The list-taking constructor keeps the caller's list, so later changes to that list show
      /// here.
      /// </summary>
      private readonly IList<IEntryPoint> entryPointList;
      #endregion //Fields

      #region Properties

      /// <summary>
      /// Gets entryPointList; 
      /// Set contains the element(s): {EntryPoint}.
      /// </summary>
      public IList<IEntryPoint> EntryPointList
      {
         get
         {
            return this.entryPointList;
         }
      }
      #endregion //Properties

      #region Constructors

      /// <summary>
      /// Constructor for all required parameters.
      /// </summary>
      /// <param name="resourceManager">The resource manager with all valid language resources of this dll.</param>
      public EntryPoints(ResourceManager resourceManager, IList<IEntryPoint> entryPointList)
         : base(resourceManager)
      {
         this.entryPointList = entryPointList;
         // Null and an empty list both fail, so a directly built instance holds at least one entry
         // point.
         if (this.entryPointList == null || this.entryPointList.Count < 1)
         {
            TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.EntryPointList", TraceEventType.Error);
            throw new ArgumentNullException("entryPointList");
         }
      }

      /// <summary>
      /// Constructor for all required parameters.
      /// </summary>
      /// <param name="resourceManager">The resource manager with all valid language resources of this dll.</param>
      public EntryPoints(ResourceManager resourceManager, IEntryPoint entryPoint)
         : base(resourceManager)
      {
         this.entryPointList = new List<IEntryPoint>(1);
         if (entryPoint == null)
         {
            TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.EntryPoint", TraceEventType.Error);
            throw new ArgumentNullException("entryPoint");
         }
         this.entryPointList.Add(entryPoint);
      }

      /// <summary>
      /// Constructor using an XML reader.
      /// </summary>
      /// <param name="xmlReader">The XML reader pointed to an element of the FDT connector schema namespace.</param>
      /// <param name="resourceManager">The resource manager with all valid language resources of this dll.</param>
      public EntryPoints(ResourceManager resourceManager, XmlReader xmlReader)
         : base(resourceManager, xmlReader)
      {
         // An element with no EntryPoint children gives an empty list here, which the parameter
         // constructors would refuse.
         this.entryPointList = new List<IEntryPoint>(3);


         // The subtree reader limits the scan to this element; each matched child is handed the
         // subtree reader itself, and the child's own reading moves it forward.
         XmlReader childNodeReader = xmlReader.ReadSubtree();
         while (childNodeReader.Read())
         {
            if (childNodeReader.NodeType == XmlNodeType.Element && childNodeReader.LocalName == "EntryPoint")
            {
               this.entryPointList.Add(new NamespaceConstants.EntryPoint(this.resourceManager, childNodeReader));
            }
         }
         childNodeReader.Close();
      }

      /// <summary>
      /// Copy constructor.
      /// </summary>
      /// <param name="entryPoints">the content of this object will be copied.</param>
      /// <exception cref="NotSupportedException">if entryPoints is of an unsupported subtype.</exception>
      public EntryPoints(EntryPoints entryPoints)
         : base(entryPoints)
      {
         // This check runs after the base constructor has already been given the argument, so it
         // only catches null if the base copy accepts it.
         if (entryPoints == null)
         {
            TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.EntryPoints", TraceEventType.Error);
            throw new ArgumentNullException("entryPoints");
         }

         IList<IEntryPoint> currentEntryPointList = entryPoints.EntryPointList;
         if (currentEntryPointList == null)
         {
            TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.CurrentEntryPointList", TraceEventType.Error);
            throw new ArgumentNullException("currentEntryPointList");
         }
         this.entryPointList = new List<IEntryPoint>(currentEntryPointList.Count);
         foreach (IEntryPoint currentEntryPoint in currentEntryPointList)
         {
            // Entry points are deep-copied through Clone, which in turn clones their InfoText
            // entries.
            this.entryPointList.Add((IEntryPoint)currentEntryPoint.Clone());
         }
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
         return new EntryPoints(this);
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

         // Children are written in list order inside one EntryPoints element.
         xmlWriter.WriteStartElement("EntryPoints");

         foreach (IEntryPoint childInstance in this.entryPointList)
         {
            childInstance.WriteInstanceToXml(xmlWriter);
         }
         xmlWriter.WriteEndElement();
      }
      #endregion //Methods
   } //end of class definition
} //end of namespace
