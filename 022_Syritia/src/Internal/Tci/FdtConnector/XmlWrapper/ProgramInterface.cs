/*
 * Models a program interface description as a tree of document info, general data, a conformance
 * class and optional entry points. The tree can be built from arguments, read from XML,
 * deep-copied and written back to XML. The argument constructors check their inputs, log a
 * resource key through TraceWrapper before each ArgumentNullException, and create child objects
 * with the same ResourceManager. The XML constructor hands the reader, positioned on each known
 * child element, to that child's own reading constructor. Clone goes through the copy constructor,
 * and WriteInstanceToXml emits the children in a fixed order inside one ProgramInterface element.
 */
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
	
	public class ProgramInterface : AbstractBaseElement, IProgramInterface
	{
		readonly IDocumentInfo documentInfo;
		readonly IGeneralPid general;
		readonly IConformanceClass conformanceClass;
		/// <summary>
		/// This is the only field that is not readonly, and it may legitimately be null: the
		/// five-argument constructor accepts null, the four-child constructor passes null, the
		/// raw-values constructor without entry points never sets it, and the setter accepts any
		/// value.
		/// </summary>
		IEntryPoints entryPoints;
		
		public IDocumentInfo DocumentInfo
		{
			get
			{
				return documentInfo;
			}
		}
		
		public IGeneralPid General
		{
			get
			{
				return general;
			}
		}
		
		public IConformanceClass ConformanceClass
		{
			get
			{
				return conformanceClass;
			}
		}
		
		public IEntryPoints EntryPoints
		{
			get
			{
				return entryPoints;
			}
			set
			{
				entryPoints = value;
			}
		}
		
		
		/// <summary>
		/// Takes ready-made children. The first three are checked in the order documentInfo,
		/// general, conformanceClass, so only the first missing one is logged and reported.
		/// entryPoints is stored as given, null included.
		/// </summary>
		public ProgramInterface(System.Resources.ResourceManager resourceManager, 
		                        IDocumentInfo documentInfo, 
		                        IGeneralPid general, 
		                        IConformanceClass conformanceClass, 
		                        IEntryPoints entryPoints) 
			: base(resourceManager)
		{
			this.documentInfo = documentInfo;
			if (this.documentInfo == null) {
				TraceWrapper.WriteMessageToLog(
					AbstractBaseElement.traceSource, 
					this.resourceManager, 
					"ArgumentNullException.DocumentInfo", 
					TraceEventType.Error);
				
				throw new ArgumentNullException("documentInfo");
			}
			
			this.general = general;
			if (this.general == null) {
				TraceWrapper.WriteMessageToLog(
					AbstractBaseElement.traceSource, 
					this.resourceManager, 
					"ArgumentNullException.General", 
					TraceEventType.Error);
				
				throw new ArgumentNullException("general");
			}
			
			this.conformanceClass = conformanceClass;
			if (this.conformanceClass == null) {
				TraceWrapper.WriteMessageToLog(
					AbstractBaseElement.traceSource, 
					this.resourceManager, 
					"ArgumentNullException.ConformanceClass", 
					TraceEventType.Error);
				
				throw new ArgumentNullException("conformanceClass");
			}
			
			this.entryPoints = entryPoints;
			
		}
		
		
		/// <summary>
		/// Builds an instance without entry points, which WriteInstanceToXml then leaves out of the
		/// output.
		/// </summary>
		public ProgramInterface(System.Resources.ResourceManager resourceManager, 
		                        IDocumentInfo documentInfo, 
		                        IGeneralPid general, 
		                        IConformanceClass conformanceClass) 
			: this(resourceManager, 
			       documentInfo, 
			       general, 
			       conformanceClass,
			       null)
		{ }
		
		
		/// <summary>
		/// Builds every child from raw values. The conformance class is fixed to "C3" and the
		/// document info to "1.0". All three lists must be non-null, but empty lists pass.
		/// </summary>
		public ProgramInterface(System.Resources.ResourceManager resourceManager, 
		                        string vendorName, 
		                        IList<IToolDescription> toolDescriptions, 
		                        string invocationPrefixName, 
		                        IList<IOptionalFeature> optionalFeatures, 
		                        IList<IEntryPoint> entryPoints) 
			: base(resourceManager)
		{
			// Null and the empty string are treated alike: both raise ArgumentNullException, not
			// ArgumentException.
			if (vendorName == null 
			    || vendorName.Length < 1) 
			{
				TraceWrapper.WriteMessageToLog(
					AbstractBaseElement.traceSource, 
					this.resourceManager, 
					"ArgumentNullException.VendorName", 
					TraceEventType.Error);
				
				throw new ArgumentNullException("vendorName");
			}
			
			if (invocationPrefixName == null
			    || invocationPrefixName.Length < 1) 
			{
				TraceWrapper.WriteMessageToLog(
					AbstractBaseElement.traceSource, 
					this.resourceManager, 
					"ArgumentNullException.InvocationPrefixName", 
					TraceEventType.Error);
				
				throw new ArgumentNullException("invocationPrefixName");
			}
			
			if (toolDescriptions == null) {
				TraceWrapper.WriteMessageToLog(
					AbstractBaseElement.traceSource, 
					this.resourceManager, 
					"ArgumentNullException.ToolDescriptions", 
					TraceEventType.Error);
				
				throw new ArgumentNullException("toolDescriptions");
			}
			
			
			
			// The general part is created before optionalFeatures and entryPoints are checked, so
			// a later throw discards it together with the half-built instance.
			this.general = new GeneralPid(
				resourceManager, 
				toolDescriptions, 
				vendorName, 
				new InvocationPrefix(resourceManager, invocationPrefixName));
			
			if (optionalFeatures == null) {
				TraceWrapper.WriteMessageToLog(
					AbstractBaseElement.traceSource, 
					this.resourceManager, 
					"ArgumentNullException.OptionalFeatures", 
					TraceEventType.Error);
				
				throw new ArgumentNullException("optionalFeatures");
			}
			//create ConformanceClass
			this.conformanceClass = new ConformanceClass(resourceManager, "C3", optionalFeatures);
			
			//create entrypoints
			if (entryPoints == null) {
				TraceWrapper.WriteMessageToLog(
					AbstractBaseElement.traceSource, 
					this.resourceManager, 
					"ArgumentNullException.EntryPoints", 
					TraceEventType.Error);
				
				throw new ArgumentNullException("entryPoints");
			}
			
			// The list passed in goes to EntryPoints, so an empty list passes the null check above
			// and yields an entry-point section with no items.
			this.entryPoints = new EntryPoints(resourceManager, entryPoints);
			this.documentInfo = new DocumentInfo(resourceManager, "1.0");
			
		}
		
		
		/// <summary>
		/// Same checks and fixed values as the list overload, but it wraps a single entry point. A
		/// null entry point is rejected instead of leaving the entry points unset.
		/// </summary>
		public ProgramInterface(System.Resources.ResourceManager resourceManager, 
		                        string vendorName, 
		                        IList<IToolDescription> toolDescriptions, 
		                        string invocationPrefixName, 
		                        IList<IOptionalFeature> optionalFeatures, 
		                        IEntryPoint entryPoint) 
			: base(resourceManager)
		{
			if (vendorName == null 
			    || vendorName.Length < 1) 
			{
				TraceWrapper.WriteMessageToLog(
					AbstractBaseElement.traceSource, 
					this.resourceManager, 
					"ArgumentNullException.VendorName", 
					TraceEventType.Error);
				
				throw new ArgumentNullException("vendorName");
			}
			
			if (invocationPrefixName == null
			    || invocationPrefixName.Length < 1) 
			{
				TraceWrapper.WriteMessageToLog(
					AbstractBaseElement.traceSource, 
					this.resourceManager, 
					"ArgumentNullException.InvocationPrefixName", 
					TraceEventType.Error);
				
				throw new ArgumentNullException("invocationPrefixName");
			}
			
			if (toolDescriptions == null) {
				TraceWrapper.WriteMessageToLog(
					AbstractBaseElement.traceSource, 
					this.resourceManager, 
					"ArgumentNullException.ToolDescriptions", 
					TraceEventType.Error);
				
				throw new ArgumentNullException("toolDescriptions");
			}
			
			
			
			this.general = new GeneralPid(
				resourceManager, 
				toolDescriptions, 
				vendorName, 
				new InvocationPrefix(resourceManager, invocationPrefixName));
			
			if (optionalFeatures == null) {
				TraceWrapper.WriteMessageToLog(
					AbstractBaseElement.traceSource, 
					this.resourceManager, 
					"ArgumentNullException.OptionalFeatures", 
					TraceEventType.Error);
				
				throw new ArgumentNullException("optionalFeatures");
			}
			//create ConformanceClass
			this.conformanceClass = new ConformanceClass(resourceManager, "C3", optionalFeatures);
			
			//create entrypoints
			if (entryPoint == null) {
				TraceWrapper.WriteMessageToLog(
					AbstractBaseElement.traceSource, 
					this.resourceManager, 
					"ArgumentNullException.EntryPoint", 
					TraceEventType.Error);
				
				throw new ArgumentNullException("entryPoint");
			}
			
			this.entryPoints = new EntryPoints(resourceManager, entryPoint);
			this.documentInfo = new DocumentInfo(resourceManager, "1.0");
			
		}
		
		
		/// <summary>
		/// Builds an instance with no entry points and a fixed feature set. toolDescriptions may be
		/// empty but not null, and the two names must be non-empty.
		/// </summary>
		public ProgramInterface(System.Resources.ResourceManager resourceManager, 
		                        string vendorName, 
		                        IList<IToolDescription> toolDescriptions, 
		                        string invocationPrefixName)
						: base(resourceManager)
		{
			if (vendorName == null 
			    || vendorName.Length < 1) 
			{
				TraceWrapper.WriteMessageToLog(
					AbstractBaseElement.traceSource, 
					this.resourceManager, 
					"ArgumentNullException.VendorName", 
					TraceEventType.Error);
				
				throw new ArgumentNullException("vendorName");
			}
			
			if (invocationPrefixName == null
			    || invocationPrefixName.Length < 1) 
			{
				TraceWrapper.WriteMessageToLog(
					AbstractBaseElement.traceSource, 
					this.resourceManager, 
					"ArgumentNullException.InvocationPrefixName", 
					TraceEventType.Error);
				
				throw new ArgumentNullException("invocationPrefixName");
			}
			
			if (toolDescriptions == null) {
				TraceWrapper.WriteMessageToLog(
					AbstractBaseElement.traceSource, 
					this.resourceManager, 
					"ArgumentNullException.ToolDescriptions", 
					TraceEventType.Error);
				
				throw new ArgumentNullException("toolDescriptions");
			}
			
			//create ConformanceClass
			this.conformanceClass = new ConformanceClass(resourceManager, "C3");
			this.conformanceClass.OptionalFeatures.Add(new OptionalFeature(resourceManager, "UsesMultipleDeviceInformation"));
			this.conformanceClass.OptionalFeatures.Add(new OptionalFeature(resourceManager, "SupportsObjectDeletion"));
			this.documentInfo = new DocumentInfo(resourceManager, "1.0");
			
			this.general = new GeneralPid(
				resourceManager, 
				toolDescriptions, 
				vendorName, 
				new InvocationPrefix(resourceManager, invocationPrefixName));
		}
		
		//Initializes a new instance of the ProgramInterface class (by reading the XML).
		public ProgramInterface(System.Resources.ResourceManager resourceManager, XmlReader xmlReader)
			: base(resourceManager, xmlReader)
		{
			// ReadSubtree limits reading to this element and its descendants, so the loop ends at
			// its end tag. After Close the outer reader sits on that end tag.
			XmlReader subTreeReader = xmlReader.ReadSubtree();
			while (subTreeReader.Read()) {
				// Text, whitespace, comments and end tags are skipped; only start elements are
				// dispatched by name.
				if (subTreeReader.NodeType != XmlNodeType.Element) {
					continue;
				}
				
				// The first Read returns the ProgramInterface element itself, which matches no
				// case, as does any unknown child. A repeated child name overwrites the earlier
				// object, and an absent child leaves its field null.
				switch (subTreeReader.LocalName) {
					case "DocumentInfo":
						this.documentInfo = new DocumentInfo(this.resourceManager, subTreeReader);
						break;
					
					case "General":
						this.general = new GeneralPid(this.resourceManager, subTreeReader);
						break;
					
					case "ConformanceClass":
						this.conformanceClass = new ConformanceClass(this.resourceManager, subTreeReader);
						break;
					
					case "EntryPoints":
						this.entryPoints = new EntryPoints(this.resourceManager, subTreeReader);
						break;
				}
			}
			subTreeReader.Close();
		}
		
		
		/// <summary>
		/// Deep copy: each child is cloned rather than shared, so editing the copy's children
		/// leaves the source untouched. Entry points are cloned only when present; otherwise the
		/// copy keeps null too.
		/// </summary>
		public ProgramInterface(ProgramInterface programInterface)
			: base(programInterface)
		{
			if (programInterface == null) {
				TraceWrapper.WriteMessageToLog(
					AbstractBaseElement.traceSource, 
					resourceManager, 
					"ArgumentNullException.ProgramInterface", 
					TraceEventType.Error);
				
				throw new ArgumentNullException("programInterface");
			}
			
			this.documentInfo = programInterface.DocumentInfo.Clone() as IDocumentInfo;
			this.general = programInterface.General.Clone() as IGeneralPid;
			this.conformanceClass = programInterface.ConformanceClass.Clone() as IConformanceClass;
			
			if (programInterface.EntryPoints != null) {
				this.entryPoints = programInterface.EntryPoints.Clone() as IEntryPoints;
			}
		}
		
		
		public override object Clone()
		{
			return new ProgramInterface(this);
		}
		
		
		/// <summary>
		/// Writes documentInfo, general and conformanceClass unconditionally, then entry points
		/// only if set, all inside one ProgramInterface element.
		/// </summary>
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
			
			xmlWriter.WriteStartElement("ProgramInterface");
			// Declares the xsi and prim namespace prefixes on the root element and adds an
			// xsi:schemaLocation pairing the PID namespace with a relative XSD path.
			xmlWriter.WriteAttributeString("xmlns", "xsi", null, "http://www.w3.org/2001/XMLSchema-instance");
			xmlWriter.WriteAttributeString("xmlns", "prim", null, "http://www.profibus.com/TCI/2006/03/Primitives");
			xmlWriter.WriteAttributeString("xsi", "schemaLocation", null, @"http://www.profibus.com/TCI/2006/03/PID ..\XSD\TCI-PID-V1.0.xsd");

			// The child order written here, document info, general, conformance class, entry
			// points, is the order the writer emits regardless of how the instance was built.
			this.documentInfo.WriteInstanceToXml(xmlWriter);
			
			this.general.WriteInstanceToXml(xmlWriter);
			this.conformanceClass.WriteInstanceToXml(xmlWriter);
			
			if (this.entryPoints != null) {
				this.entryPoints.WriteInstanceToXml(xmlWriter);
			}
			
			xmlWriter.WriteEndElement();
		}
		
	}
	
}
