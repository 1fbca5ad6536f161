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
   /// Represents a invocation prefix element of a domain configuration from the FDT connector schema namespace.
   /// This is a generated wrapper class.
   /// </summary>
   /// <remarks>
   /// Name;
   /// 
   /// Element type attribute Name.
   /// </remarks>
   public class InvocationPrefix : AbstractBaseElement, IInvocationPrefix
   {
      #region Fields

      /// <summary>
      /// No constructor checks the name, so it may be null or empty.
      /// </summary>
      private string name;      
      #endregion //Fields

      #region Properties

      /// <summary>
      /// Gets or sets name; 
      /// Element type attribute Name.
      /// </summary>
      public string Name
      {
         get
         {
            return this.name;
         }
         set
         {
            this.name = value;
         }
      }
      #endregion //Properties

      #region Constructors

      /// <summary>
      /// Constructor for all required parameters.
      /// </summary>
      /// <param name="name">Element type attribute Name.</param>
      /// <param name="resourceManager">The resource manager with all valid language resources of this dll.</param>
      public InvocationPrefix(ResourceManager resourceManager, string name)
         : base(resourceManager)
      {
         // Null or empty is accepted without checks, unlike the other elements.
         this.name = name;         
      }

      /// <summary>
      /// Constructor for only the required parameters .
      /// </summary>
      /// <param name="resourceManager">The resource manager with all valid language resources of this dll.</param>
      public InvocationPrefix(ResourceManager resourceManager)
         : base(resourceManager)
      { }

      /// <summary>
      /// Constructor using an XML reader.
      /// </summary>
      /// <param name="xmlReader">The XML reader pointed to an element of the FDT connector schema namespace.</param>
      /// <param name="resourceManager">The resource manager with all valid language resources of this dll.</param>
      public InvocationPrefix(ResourceManager resourceManager, XmlReader xmlReader)
         : base(resourceManager, xmlReader)
      {
         // A missing Name attribute leaves the name null.
         this.name = xmlReader.GetAttribute("Name");
      }

      /// <summary>
      /// Copy constructor.
      /// </summary>
      /// <param name="invocationPrefix">the content of this object will be copied.</param>
      public InvocationPrefix(InvocationPrefix invocationPrefix)
         : base(invocationPrefix)
      {         
         this.name = GetClonedString(invocationPrefix.Name);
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
         return new InvocationPrefix(this);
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

         xmlWriter.WriteStartElement("InvocationPrefix");

         // Name
         xmlWriter.WriteAttributeString("Name", this.name);

         xmlWriter.WriteEndElement();
      }
      #endregion //Methods
   } //end of class definition
} //end of namespace
