namespace Syritia.Internal.Tci.FdtConnector.XmlWrapper
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.Resources;
	using System.Xml;
	using Syritia.Fdt.Container;
	using Syritia.Tci.FdtConnector;
	using Syritia.Tci.FdtConnector.XmlWrapper;
	
	
	/// <summary>
	/// Holds the submodule items of one SubmoduleList element; items are kept in the order read or
	/// given, which is the order they are written.
	/// </summary>
	public class SubModuleList : AbstractBaseElement, ISubModuleList
	{
		readonly IList<ISubModuleItem> subModuleItems;
		
		
		/// <summary>
		/// Readonly reference to the submodule items. 
		/// To change the collection use all methods and properties of List
		/// </summary>
		public IList<ISubModuleItem> SubModulItems
		{
			get
			{
				return this.subModuleItems;
			}
		}

		
		/// <summary>
		/// Uses the caller's list itself, not a copy, so later changes to that list show here. Null
		/// or an empty list is rejected with ArgumentNullException.
		/// </summary>
		public SubModuleList(ResourceManager resourceManager, IList<ISubModuleItem> deviceItems) 
			: base(resourceManager)
		{
			this.subModuleItems = deviceItems;
			if (subModuleItems == null
			    || this.subModuleItems.Count < 1) 
			{
				TraceWrapper.WriteMessageToLog(
					AbstractBaseElement.traceSource, 
					this.resourceManager, 
					"ArgumentNullException.SubModulItems", 
					TraceEventType.Error);
				
				throw new ArgumentNullException("subModuleItems");
			}
		}
		
		
		public SubModuleList(ResourceManager resourceManager, ISubModuleItem deviceItem) 
			: base(resourceManager)
		{
			// Capacity 1 because exactly one item is added below.
			this.subModuleItems = new List<ISubModuleItem>(1);
			if (deviceItem == null) {
				TraceWrapper.WriteMessageToLog(
					AbstractBaseElement.traceSource, 
					this.resourceManager, 
					"ArgumentNullException.DeviceItem", 
					TraceEventType.Error);
				
				throw new ArgumentNullException("deviceItem");
			}
			this.subModuleItems.Add(deviceItem);
		}
		
		
		/// <summary>
		/// Initializes a new instance of the SubModuleList class (by reading the XML). 
		/// </summary>
		/// <param name="resourceManager">
		/// The values are in language.
		/// <param name="xmlReader">
		/// XmlReader contains ONLY the SubModuleItem elements of a SubModuleList.
		/// </param>
		public SubModuleList(ResourceManager resourceManager, string schemaVersion, XmlReader xmlReader) 
			: base(resourceManager, xmlReader)
		{
			this.subModuleItems = new List<ISubModuleItem>(3);
			
			XmlReader subTreeReader = xmlReader.ReadSubtree();
			while (subTreeReader.Read()) {
				if (subTreeReader.NodeType != XmlNodeType.Element) {
					continue;
				}
				
				// Only elements named "SubmoduleItem" are taken; every other element is skipped.
				// Each item is read against the same schema version.
				if  (subTreeReader.LocalName == "SubmoduleItem") {
					this.subModuleItems.Add(new SubModuleItem(this.resourceManager, schemaVersion, subTreeReader));
				}
			}
			subTreeReader.Close();
		}
		
		
		public SubModuleList(SubModuleList subModuleList)
			: base(subModuleList)
		{
			if (subModuleList == null) {
				TraceWrapper.WriteMessageToLog(
					AbstractBaseElement.traceSource, 
					resourceManager, 
					"ArgumentNullException.SubModuleList", 
					TraceEventType.Error);
				
				throw new ArgumentNullException("subModuleList");
			}
			
			// Each item is cloned into a new list, so the copy shares no items with the source.
			IList<ISubModuleItem> list;
			
			list = subModuleList.SubModulItems;
			this.subModuleItems = new List<ISubModuleItem>(list.Count);
			foreach (ISubModuleItem subModuleItem in list) {
				this.subModuleItems.Add(subModuleItem.Clone() as ISubModuleItem);
			}
		}
		
		
		/// <summary>
		/// Clones a SubModuleList with a deep copy.
		/// </summary>
		/// <returns>
		/// The cloned SubModuleList.
		/// </returns>
		public override object Clone() {
			return new SubModuleList(this);
		}

		/// <summary>
		/// Writes the SubModuleList to the specified XML writer.
		/// </summary>
		/// <param name="xmlWriter">
		/// The XML writer.
		/// </param>
		public override void WriteInstanceToXml(XmlWriter xmlWriter)
		{
			if (xmlWriter == null) {
				TraceWrapper.WriteMessageToLog(
					AbstractBaseElement.traceSource, 
					resourceManager, 
					"ArgumentNullException.XmlWriter", 
					TraceEventType.Error);
				
				throw new ArgumentNullException("xmlWriter");
			}
			
			xmlWriter.WriteStartElement("SubmoduleList");

			foreach (ISubModuleItem subModuleItem in this.subModuleItems) {
				subModuleItem.WriteInstanceToXml(xmlWriter);
			}
			
			xmlWriter.WriteEndElement();
		}
	}
}
