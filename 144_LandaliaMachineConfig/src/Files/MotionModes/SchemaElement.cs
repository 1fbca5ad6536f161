using System.Xml.Linq;
 using Landalia.MachineConfig.Tools;
using System;

namespace Landalia.MachineConfig.Files.MotionModes
{
	/// <summary>
	/// Wraps the Schema element inside a Version block. Its one attribute is an integer Version.
	/// </summary>
	public class SchemaElement : XElementBase
    {
        private readonly XAttributeTypedValueReference<int> version;

		#region Constructors

		/// <summary>
		/// Creates a new SchemaElement
		/// </summary>
		public SchemaElement() : this(MotionModesDocument.DefaultNamespace + "Schema")
		{
		}

		/// <summary>
		/// Creates a new SchemaElement with a specific XName
		/// </summary>
		/// <param name="name">The XName of the XElement</param>
		public SchemaElement(XName name) : this(new XElement(name))
		{
		}

		/// <summary>
		/// Creates a new SchemaElement from an XElement
		/// </summary>
		/// <param name="element">Underlying element</param>
		public SchemaElement(XElement element) : base(element)
		{
			// This Version attribute is not the Version element that VersionElement wraps; that
			// element contains this Schema element.
			this.version = new XAttributeTypedValueReference<int>(this.Element, "Version");
		}

		///	<summary>
		/// Schema version
		///	</summary>
		///	<value type="System.Int32">This attribute has no documentation.</value>
		///	<required>This attribute is required</required>
		public int? Version
		{
			get
			{
				return this.version.Value;
			}

			set
			{
				this.version.Value = value;
			}
		}
		#endregion

		#region Create methods
		#endregion
	}
}
