using System.Xml.Linq;
 using Landalia.MachineConfig.Tools;
using System;

namespace Landalia.MachineConfig.Files.MotionModes
{
	/// <summary>
	/// Wraps a Version element: a string Label attribute, an Info child and a Schema child that
	/// holds the integer schema version.
	/// </summary>
	public class VersionElement : XElementBase
    {
        private readonly XAttributeValueReference label;
        private readonly XElementReference<InfoElement> info;
        private readonly XElementReference<SchemaElement> schema;

		#region Constructors

		/// <summary>
		/// Creates a new VersionElement
		/// </summary>
		public VersionElement() : this(MotionModesDocument.DefaultNamespace + "Version")
		{
		}

		/// <summary>
		/// Creates a new VersionElement with a specific XName
		/// </summary>
		/// <param name="name">The XName of the XElement</param>
		public VersionElement(XName name) : this(new XElement(name))
		{
		}

		/// <summary>
		/// Creates a new VersionElement from an XElement
		/// </summary>
		/// <param name="element">Underlying element</param>
		public VersionElement(XElement element) : base(element)
		{
			// Label uses the untyped reference, so it stays a string and is never parsed as a
			// number, unlike Schema's Version.
			this.label = new XAttributeValueReference(this.Element, "Label");
			var infoElementName = Namespace + "Info";
			this.info = new XElementReference<InfoElement>(this.Element, infoElementName, (x) => new InfoElement(x), (p, e) => p.AddFirst(e));
			var schemaElementName = Namespace + "Schema";
			// Schema is anchored on Info. Info is not marked required, so a Schema may be created
			// while no Info exists to anchor on.
			this.schema = new XElementReference<SchemaElement>(this.Element, schemaElementName, (x) => new SchemaElement(x), (p, e) => p.AddAfter(e, infoElementName));
		}

		///	<summary>
		/// Version label
		///	</summary>
		///	<value type="String">This attribute has no documentation.</value>
		///	<required>This attribute is required</required>
		public string Label
		{
			get
			{
				return this.label.Value;
			}

			set
			{
				this.label.Value = value;
			}
		}

		///	<value type="InfoElement">This element has no documentation.</value>
		public InfoElement Info
		{
			get
			{
				return this.info.Value;
			}

			set
			{
				this.info.Value = value;
			}
		}

		///	<value type="SchemaElement">This element has no documentation.</value>
		///	<required>This element is required</required>
		public SchemaElement Schema
		{
			get
			{
				return this.schema.Value;
			}

			set
			{
				this.schema.Value = value;
			}
		}
		#endregion

		#region Create methods
		/// <summary>
		/// Creates new and empty child elements of type Info
		/// </summary>
		public InfoElement CreateInfo()
		{
			return this.info.Create();
		}

		/// <summary>
		/// Creates new and empty child elements of type Schema
		/// </summary>
		public SchemaElement CreateSchema()
		{
			return this.schema.Create();
		}
		#endregion
	}
}
