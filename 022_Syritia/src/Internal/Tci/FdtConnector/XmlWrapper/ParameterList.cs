/*
 * Holds a parameter list as an ordered list of items plus a dictionary that groups every item
 * value under its name, and writes the list back out as a ParameterList XML element. Each
 * constructor fills both collections in the same pass, so the dictionary reflects the items
 * present when the object was built; neither collection is rebuilt later by this class. Copies go
 * through the copy constructor, which clones each item and rebuilds the dictionary from the
 * clones. Writing uses only the item list, in its stored order.
 */
using Syritia.Tci.FdtConnector.XmlWrapper;
using System;
using System.Xml;
using System.Resources;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using Syritia.Fdt.Container;
using Syritia.Fdt.ContainerUtil;

namespace Syritia.Internal.Tci.FdtConnector.XmlWrapper
{
  /// <summary>
  /// This class represents a parameter list.
  /// </summary>
  public class ParameterList : AbstractBaseElement, IParameterList, IAbstractBaseElement, ICloneable
  {
    /// <summary>
    /// Kept in the order given or read, and this order is the order of output in
    /// WriteInstanceToXml.
    /// </summary>
    private readonly IList<IParameterItem> parameterItems;
    /// <summary>
    /// Values are grouped per name in the order the items appear; for example items (A,"1"),
    /// (B,"2"), (A,"3") give A mapped to "1","3" and B mapped to "2".
    /// </summary>
    private readonly IDictionary<string, StringCollection> parameterHashTable;

    /// <see cref="IParameterList.ParameterItems"/>
    public IList<IParameterItem> ParameterItems => this.parameterItems;

    /// <summary>
    /// Returns the same dictionary instance, so changes made through it stay here but are not
    /// reflected in ParameterItems or in the XML output.
    /// </summary>
    public IDictionary<string, StringCollection> ParameterHashTable => this.parameterHashTable;

    /// <summary>
    /// Creates a instance of a parameter list.
    /// </summary>
    /// <param name="parameterItems">A list of parameterItems.</param>
    public ParameterList(ResourceManager resourceManager, IList<IParameterItem> parameterItems) : base(resourceManager)
    {
      this.parameterHashTable = new Dictionary<string, StringCollection>(15);
      // The caller's list is stored as given, not copied, so items added to it after construction
      // do not reach the dictionary; a null or empty list is rejected.
      this.parameterItems = parameterItems;
      if ((this.parameterItems == null) || (this.parameterItems.Count < 1))
      {
        TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.ParameterItems", TraceEventType.Error);
        throw new ArgumentNullException("parameterItems");
      }
      foreach (IParameterItem parameterItem in this.parameterItems)
      {
        // A duplicate name reuses the existing collection so every value is kept; a null Name
        // would make the dictionary throw ArgumentNullException.
        if (!this.parameterHashTable.ContainsKey(parameterItem.Name))
        {
          this.parameterHashTable.Add(parameterItem.Name, new StringCollection());
        }
        this.parameterHashTable[parameterItem.Name].Add(parameterItem.Value);
      }
    }

    /// <summary>
    /// Creates a instance of a parameter list.
    /// </summary>
    /// <param name="parameterItem">A parameterItem of the parameter list.</param>
    public ParameterList(ResourceManager resourceManager, IParameterItem parameterItem) : base(resourceManager)
    {
      this.parameterHashTable = new Dictionary<string, StringCollection>(1);
      this.parameterItems = new List<IParameterItem>(1);

      if (parameterItem == null)
      {
        TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.ParameterItem", TraceEventType.Error);
        throw new ArgumentNullException("parameterItem");
      }

      this.parameterItems.Add(parameterItem);

      if (!this.parameterHashTable.ContainsKey(parameterItem.Name))
      {
        this.parameterHashTable.Add(parameterItem.Name, new StringCollection());
      }
      this.parameterHashTable[parameterItem.Name].Add(parameterItem.Value);
    }

    /// <summary>
    /// Creates a instance of a parameter from an XmlReader.
    /// </summary>
    /// <param name="xmlReader">The XmlReader that contains the parameter list.</param>
    public ParameterList(ResourceManager resourceManager, XmlReader xmlReader) : base(resourceManager, xmlReader)
    {
      this.parameterHashTable = new Dictionary<string, StringCollection>(3);
      this.parameterItems = new List<IParameterItem>(3);

      // Unlike the list constructor, an element with no ParameterItem children yields an empty
      // list rather than an exception.
      XmlReader subtreeReader = xmlReader.ReadSubtree();

      while (subtreeReader.Read())
      {
        // Only ParameterItem elements are taken; any other element or node in the subtree is
        // ignored.
        if (subtreeReader.NodeType == XmlNodeType.Element && subtreeReader.LocalName == "ParameterItem")
        {
          IParameterItem parameterItem = new ParameterItem(resourceManager, subtreeReader);
          this.parameterItems.Add(parameterItem);

          if (!this.parameterHashTable.ContainsKey(parameterItem.Name))
          {
            this.parameterHashTable.Add(parameterItem.Name, new StringCollection());
          }
          this.parameterHashTable[parameterItem.Name].Add(parameterItem.Value);
        }
      }
      // Closing the subtree reader leaves the outer reader on the end node of the ParameterList
      // element, so the caller can continue reading from there.
      subtreeReader.Close();
    }

    /// <summary>
    /// Copy constructor.
    /// </summary>
    /// <param name="parameterList">The parameterList that has to be cloned.</param>
    public ParameterList(ParameterList parameterList) : base(parameterList)
    {
      if (parameterList == null)
      {
        TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.ParameterList", TraceEventType.Error);
        throw new ArgumentNullException("parameterList");
      }

      IList<IParameterItem> currentParameterItems = parameterList.ParameterItems;
      this.parameterHashTable = new Dictionary<string, StringCollection>(currentParameterItems.Count);
      this.parameterItems = new List<IParameterItem>(currentParameterItems.Count);

      foreach (IParameterItem parameterItem in currentParameterItems)
      {
        // An item whose Clone result is not an IParameterItem is left out of both the list and the
        // dictionary.
        IParameterItem clonedElement = parameterItem.Clone() as IParameterItem;
        if (clonedElement != null)
        {
          this.parameterItems.Add(clonedElement);

          if (!this.parameterHashTable.ContainsKey(clonedElement.Name))
          {
            this.parameterHashTable.Add(clonedElement.Name, new StringCollection());
          }
          this.parameterHashTable[clonedElement.Name].Add(clonedElement.Value);
        }
      }
    }

    /// <see cref="ICloneable.Clone" />
    public override object Clone()
    {
      return new ParameterList(this);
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

      // Only the item list is serialized; the dictionary is derived data and is rebuilt when the
      // element is read back.
      xmlWriter.WriteStartElement("ParameterList");

      foreach (IParameterItem parameterItem in this.parameterItems)
      {
        parameterItem.WriteInstanceToXml(xmlWriter);
      }

      xmlWriter.WriteEndElement();
    }
  }
}
