/*
 * Represents one submodule entry, adding a submodule reference and a system tag to the name,
 * selection flag and parameter list held by AbstractDeviceItem. The schema version passed to each
 * constructor decides whether the reference is required. Only for exactly "1.1" is it taken and
 * checked; otherwise it stays null. Instances come from arguments or an XML element, copy through
 * Clone, and write back as a SubmoduleItem element whose optional attributes appear only when set.
 */
namespace Syritia.Internal.Tci.FdtConnector.XmlWrapper
{
	using System;
	using System.Diagnostics;
	using System.Resources;
	using System.Xml;
	using Syritia.Fdt.Container;
	using Syritia.Tci.FdtConnector;
	using Syritia.Tci.FdtConnector.XmlWrapper;
	
	public class SubModuleItem : AbstractDeviceItem, ISubModuleItem
	{
		private string submoduleReference;
		
		/// <summary>
		/// No constructor but the copy constructor assigns this, and WriteInstanceToXml does not
		/// write it. It travels only through the property and Clone.
		/// </summary>
		private string systemTag;
		
		
		public string SystemTag
		{
			get
			{
				return this.systemTag;
			}
			set
			{
				this.systemTag = value;
			}
		}
		
		
		/// <summary>
		/// Gets or sets the submodule reference
		/// </summary>
		public string SubmoduleReference
		{
			get
			{
				return this.submoduleReference;
			}
			set
			{
				this.submoduleReference = value;
			}
		}

		const NodeType nodeType = NodeType.SubmoduleItem;
		
		/// <summary>
		/// Returns the same value the constant above holds.
		/// </summary>
		public override NodeType NodeType
		{
			get
			{
				return NodeType.SubmoduleItem;
			}
		}
		
		
		/// <summary>
		/// With schema "1.1", a null or empty submoduleReference raises ArgumentNullException. With
		/// any other version, for example "1.0", the argument is ignored and the field stays null.
		/// </summary>
		public SubModuleItem(ResourceManager resourceManager, 
		                     string schemaVersion, 
		                     IParameterList parameterList, 
		                     string name, 
		                     bool isSelected, 
		                     string submoduleReference) : base(resourceManager, parameterList, name, isSelected)
		{
			if (schemaVersion == "1.1")
			{
				this.submoduleReference = submoduleReference;
				if (this.submoduleReference == null
					|| this.submoduleReference.Length < 1) {
					TraceWrapper.WriteMessageToLog(
						AbstractBaseElement.traceSource, 
						this.resourceManager, 
						"ArgumentNullException.SubmoduleReference", 
						TraceEventType.Error);
					
					throw new ArgumentNullException("submoduleReference");
				}
			}

			// Checks the ParameterList property as it stands after the base constructor ran, so
			// WriteInstanceToXml can dereference it without a test.
			if (this.ParameterList == null) {
				TraceWrapper.WriteMessageToLog(
					AbstractBaseElement.traceSource, 
					this.resourceManager, 
					"ArgumentNullException.ParameterList", 
					TraceEventType.Error);
				
				throw new ArgumentNullException("ParameterList");
			}
		}
		
		/// <summary>
		/// Same version rule and parameter-list check as the constructor above, but without an
		/// isSelected argument.
		/// </summary>
		public SubModuleItem(ResourceManager resourceManager, 
		                     string schemaVersion, 
		                     IParameterList parameterList, 
		                     string name, 
		                     string submoduleReference) : base(resourceManager, parameterList, name)
		{
			if (schemaVersion == "1.1")
			{
				this.submoduleReference = submoduleReference;
				if (this.submoduleReference == null
					|| this.submoduleReference.Length < 1) {
					TraceWrapper.WriteMessageToLog(
						AbstractBaseElement.traceSource, 
						this.resourceManager, 
						"ArgumentNullException.SubmoduleReference", 
						TraceEventType.Error);
					
					throw new ArgumentNullException("submoduleReference");
				}
			}

			if (this.ParameterList == null) {
				TraceWrapper.WriteMessageToLog(
					AbstractBaseElement.traceSource, 
					this.resourceManager, 
					"ArgumentNullException.ParameterList", 
					TraceEventType.Error);
				
				throw new ArgumentNullException("ParameterList");
			}
		}
		
		
		/// <summary>
		/// Initializes a new instance of the SubModuleItem class (by reading the XML).
		/// </summary>
		/// <param name="resourceManager">
		/// The values are in language.
		/// <param name="xmlReader">
		/// XmlReader contains ONLY the SubModuleItem element.
		/// </param>
		public SubModuleItem(ResourceManager resourceManager, string schemaVersion, XmlReader xmlReader)
			: base(resourceManager, xmlReader)
		{
			// The reference comes from an attribute of the current element, so the reader must sit
			// on the SubmoduleItem start tag. Unlike the argument constructors, a missing value
			// here throws without writing a trace entry first.
			if (schemaVersion == "1.1") {
				this.submoduleReference = xmlReader.GetAttribute("SubmoduleReference");
				if (this.submoduleReference == null
					|| this.submoduleReference.Length < 1) {
					throw new ArgumentNullException("submoduleReference");
				}
			}
			XmlReader subTreeReader = xmlReader.ReadSubtree();
			while (subTreeReader.Read()) {
				if (xmlReader.NodeType == XmlNodeType.Element 
				   	&& xmlReader.LocalName == "ParameterList") 
				{
					this.ParameterList = new ParameterList(this.resourceManager, xmlReader);
				}
			}
			subTreeReader.Close();
		}
		
		/// <summary>
		/// Copies what the base copy constructor copies, plus SubmoduleReference and SystemTag.
		/// </summary>
		public SubModuleItem(SubModuleItem subModuleItem)
			: base(subModuleItem)
		{
			// Strings are immutable, so sharing them with the source still leaves the copy
			// independent.
			this.submoduleReference = subModuleItem.submoduleReference;
			this.systemTag = subModuleItem.systemTag;
		}
		
		/// <summary>
		/// Clones a SubModuleItem with a deep copy.
		/// </summary>
		/// <returns>
		/// The cloned SubModuleItem.
		/// </returns>
		public override object Clone()
		{
			return new SubModuleItem(this);
		}

		/// <summary>
		/// Writes the SubModuleItem to the specified xml writer.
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
			
			xmlWriter.WriteStartElement("SubmoduleItem");
			
			xmlWriter.WriteAttributeString("Name", this.Name);
				
			// Attribute order is Name, then IsSelected only when true (bool.ToString writes
			// "True"), then SubmoduleReference only when non-null. A selected item built for "1.0"
			// therefore carries Name and IsSelected="True" and no reference.
			if (IsSelected) {
				xmlWriter.WriteAttributeString("IsSelected", this.IsSelected.ToString());
			}
			
			if (submoduleReference != null) {
				xmlWriter.WriteAttributeString("SubmoduleReference", this.submoduleReference);
			}
			this.ParameterList.WriteInstanceToXml(xmlWriter);
			
			xmlWriter.WriteEndElement();
		}
	}
}
