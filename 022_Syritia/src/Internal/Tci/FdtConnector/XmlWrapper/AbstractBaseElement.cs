using System;
using System.Diagnostics;
using System.Resources;
using System.Xml;
using Syritia.Fdt.Container;
using Syritia.Tci.FdtConnector.XmlWrapper;

namespace Syritia.Internal.Tci.FdtConnector.XmlWrapper
{
   /// <summary>
   /// The base of the TCI XML elements: the resources their messages are read from, the trace source they are
   /// written to, and cloning and writing back.
   /// </summary>
   public abstract class AbstractBaseElement : IAbstractBaseElement, ICloneable
   {
      #region Fields

      /// <summary>
      /// The trace source of the XML elements.
      /// </summary>
      protected internal static readonly TraceSource traceSource = new TraceSource("Syritia.Tci.FdtConnector.XmlWrapper", SourceLevels.Error);

      /// <summary>
      /// The resources the messages of the element are read from.
      /// </summary>
      protected internal ResourceManager resourceManager;
      #endregion //Fields

      #region Constructors

      /// <summary>
      /// An element built from values.
      /// </summary>
      protected AbstractBaseElement(ResourceManager resourceManager)
      {
         this.resourceManager = resourceManager;
      }

      /// <summary>
      /// An element read from <paramref name="xmlReader"/>, which stands on its start tag.
      /// </summary>
      protected AbstractBaseElement(ResourceManager resourceManager, XmlReader xmlReader)
         : this(resourceManager)
      {
         if (xmlReader == null)
         {
            TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.XmlReader", TraceEventType.Error);
            throw new ArgumentNullException("xmlReader");
         }
      }

      /// <summary>
      /// A copy of <paramref name="element"/> with its resources.
      /// </summary>
      protected AbstractBaseElement(AbstractBaseElement element)
      {
         if (element == null)
         {
            TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.Element", TraceEventType.Error);
            throw new ArgumentNullException("element");
         }

         this.resourceManager = element.resourceManager;
      }
      #endregion //Constructors

      #region Methods

      /// <summary>
      /// Clones this element with its children.
      /// </summary>
      public abstract object Clone();

      /// <summary>
      /// Writes this element to <paramref name="xmlWriter"/>.
      /// </summary>
      public abstract void WriteInstanceToXml(XmlWriter xmlWriter);

      /// <summary>
      /// A copy of <paramref name="value"/> (null stays null).
      /// </summary>
      protected internal static string GetClonedString(string value)
      {
         return value == null ? null : string.Copy(value);
      }
      #endregion //Methods
   }
}
