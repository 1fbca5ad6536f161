using Syritia.Tci.FdtConnector.XmlWrapper;
using System;
using System.Xml;
using System.Resources;
using System.Collections.Generic;
using Syritia.Fdt.Container;
using Syritia.Fdt.ContainerUtil;
using System.Diagnostics;

namespace Syritia.Internal.Tci.FdtConnector.XmlWrapper
{
  /// <summary>
  /// General PID for the online representation
  /// </summary>
  public class GeneralPid : AbstractBaseElement, IGeneralPid, IAbstractBaseElement, ICloneable
  {
    /// <summary>
    /// Must hold at least one entry when built from values; the XML constructor does not enforce
    /// this.
    /// </summary>
    private readonly IList<IToolDescription> toolDescriptions;
    private IInvocationPrefix invocationPrefix;
    private string vendorName;

    /// <see cref="IGeneralPid.ToolDescriptions" />
    public IList<IToolDescription> ToolDescriptions
    {
      get { return this.toolDescriptions; }
    }

    /// <see cref="IGeneralPid.InvocationPrefix" />
    public IInvocationPrefix InvocationPrefix
    {
      get { return this.invocationPrefix; }
      set { this.invocationPrefix = value; }
    }

    /// <see cref="IGeneralPid.VendorName" />
    public string VendorName
    {
      get { return this.vendorName; }
      set { this.vendorName = value; }
    }

    /// <summary>
    /// Creates general pid for the online representation.
    /// </summary>
    /// <param name="toolDescriptions">The list of tool descriptions.</param>
    /// <param name="vendorName">Vendor name.</param>
    /// <param name="invocationPrefix">Prefix of the frame application.</param>
    public GeneralPid(ResourceManager resourceManager, IList<IToolDescription> toolDescriptions, string vendorName, IInvocationPrefix invocationPrefix) : base(resourceManager)
    {
      this.toolDescriptions = toolDescriptions;
      // The list is stored before it is checked and is not copied, so the caller's later changes
      // are visible here.
      if ((toolDescriptions == null) || (toolDescriptions.Count < 1))
      {
        TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.ToolDescriptions", TraceEventType.Error);
        throw new ArgumentNullException("toolDescriptions");
      }

      this.vendorName = vendorName;
      if ((this.vendorName == null) || (this.vendorName.Length < 1))
      {
        TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.VendorName", TraceEventType.Error);
        throw new ArgumentNullException("vendorName");
      }
      // A null prefix is allowed and only means no InvocationPrefix element is written.
      this.invocationPrefix = invocationPrefix;
    }

    /// <summary>
    /// Creates general pid for the online representation.
    /// </summary>
    /// <param name="toolDescription">The tool description.</param>
    /// <param name="vendorName">Vendor name.</param>
    /// <param name="invocationPrefix">Prefix of the frame application.</param>
    public GeneralPid(ResourceManager resourceManager, IToolDescription toolDescription, string vendorName, IInvocationPrefix invocationPrefix) : base(resourceManager)
    {
      this.toolDescriptions = new List<IToolDescription>(1);
      if (toolDescription == null)
      {
        TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.ToolDescription", TraceEventType.Error);
        throw new ArgumentNullException("toolDescription");
      }
      this.toolDescriptions.Add(toolDescription);

      this.vendorName = vendorName;
      if ((this.vendorName == null) || (this.vendorName.Length < 1))
      {
        TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.VendorName", TraceEventType.Error);
        throw new ArgumentNullException("vendorName");
      }
      this.invocationPrefix = invocationPrefix;
    }

    /// <summary>
    /// Creates general pid for the online representation.
    /// </summary>
    /// <param name="toolDescriptions">The list of tool descriptions.</param>
    /// <param name="vendorName">Vendor name.</param>
    public GeneralPid(ResourceManager resourceManager, IList<IToolDescription> toolDescriptions, string vendorName) : this(resourceManager, toolDescriptions, vendorName, null)
    {}

    /// <summary>
    /// Creates general pid for the online representation.
    /// </summary>
    /// <param name="toolDescription">The tool description.</param>
    /// <param name="vendorName">Vendor name.</param>
    public GeneralPid(ResourceManager resourceManager, IToolDescription toolDescription, string vendorName) : this(resourceManager, toolDescription, vendorName, null)
    {}

    /// <summary>
    /// Creates general pid for the online representation from an XmlReader.
    /// </summary>
    /// <param name="xmlReader">The XmlReader that contains the device information.</param>
    public GeneralPid(ResourceManager resourceManager, XmlReader xmlReader) : base(resourceManager, xmlReader)
    {
      this.toolDescriptions = new List<IToolDescription>();
      this.vendorName = xmlReader.GetAttribute("VendorName");
      // Unlike the other constructors, this failure throws without logging a message.
      if ((this.vendorName == null) || (this.vendorName.Length < 1))
      {
        throw new ArgumentNullException("vendorName");
      }
      XmlReader subtreeReader = xmlReader.ReadSubtree();

      while (subtreeReader.Read())
      {
        // Tests the outer reader, not the subtree reader; this works because the subtree reader
        // moves the same underlying position.
        if (xmlReader.NodeType == XmlNodeType.Element)
        {
          switch (xmlReader.LocalName)
          {
            case "ToolDescription":
              // The child constructors read from the outer reader at its current element; if
              // several InvocationPrefix elements occur, the last one wins.
              this.toolDescriptions.Add(new ToolDescription(resourceManager, xmlReader));
              break;
            case "InvocationPrefix":
              this.invocationPrefix = new InvocationPrefix(resourceManager, xmlReader);
              break;
          }
        }
      }
      subtreeReader.Close();
    }

    /// <summary>
    /// Creates a clone of the given general.
    /// </summary>
    /// <param name="generalPid">The GeneralPid that has to be cloned.</param>
    public GeneralPid(GeneralPid generalPid) : base(generalPid)
    {
      IList<IToolDescription> currentToolDescriptions = generalPid.ToolDescriptions;
      // Null is rejected here, but an empty list is copied without complaint.
      if (currentToolDescriptions == null)
      {
        TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.CurrentToolDescriptions", TraceEventType.Error);
        throw new ArgumentNullException("currentToolDescriptions");
      }

      this.toolDescriptions = new List<IToolDescription>(currentToolDescriptions.Count);

      foreach (IToolDescription toolDescription in currentToolDescriptions)
      {
        // The cast throws InvalidCastException if a description's Clone returns a different type.
        this.toolDescriptions.Add( (IToolDescription) toolDescription.Clone());
      }

      this.vendorName   = AbstractBaseElement.GetClonedString(generalPid.VendorName);
      if (generalPid.InvocationPrefix != null)
      {
        // A clone of the wrong type becomes null here rather than throwing.
        this.invocationPrefix = generalPid.InvocationPrefix.Clone() as IInvocationPrefix;
      }
    }

    /// <see cref="ICloneable.Clone" />
    public override object Clone()
    {
      return new GeneralPid(this);
    }


    /// <summary>
    /// Write the element to an XmlWriter.
    /// </summary>
    /// <param name="xmlWriter">The XmlWriter to write to.</param>
    public override void WriteInstanceToXml(XmlWriter xmlWriter)
    {
      if (xmlWriter == null)
      {
        TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.XmlWriter", TraceEventType.Error);
        throw new ArgumentNullException("xmlWriter");
      }

      xmlWriter.WriteStartElement("General");
      // Written as an attribute before any child element, as XmlWriter requires attributes to come
      // before content.
      xmlWriter.WriteAttributeString("VendorName", this.vendorName);

      foreach (IToolDescription toolDescription in this.toolDescriptions)
      {
        toolDescription.WriteInstanceToXml(xmlWriter);
      }

      if (this.invocationPrefix != null)
      {
        this.invocationPrefix.WriteInstanceToXml(xmlWriter);
      }

      xmlWriter.WriteEndElement();
    }
  }
}
