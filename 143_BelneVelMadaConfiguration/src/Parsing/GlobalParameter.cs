using System.Xml.Linq;
using BelneVel.CoreUtil.ExtensionMethods;

namespace BelneVel.MadaConfiguration.Parsing
{
	/// <summary>
	/// An representation of a global parameter.
	/// </summary>
	/// <remarks>
	/// Equivalent to a class in XmlGlobalParemter in mada-configuration-tools.
	/// </remarks>
	public class GlobalParameter
	{
		/// <summary>
		/// The Element in MADA, which this class represents.
		/// </summary>
		private readonly XElement element;

		/// <summary>
		/// Initializes a new instance of the <see cref="GlobalParameter"/> class.
		/// </summary>
		public GlobalParameter()
		{
			// A new parameter starts as an empty GlobalParameter element that the setters fill in.
			this.element = new XElement("GlobalParameter");
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="GlobalParameter"/> class.
		/// </summary>
		/// <param name="element">
		/// The Element in MADA, which this class represents.
		/// </param>
		public GlobalParameter(XElement element)
		{
			// Wraps the element in place, so setters edit the document it belongs to.
			this.element = element;
		}

		/// <summary>
		/// Gets or sets the Access property of the embedded XElement.
		/// </summary>
		public string Access
		{
			// Missing attributes read as null for every string property of this class.
			get => element.GetAttributeValue("Access", null);
			// SetAttributeValue removes the attribute when value is null, so assigning null
			// deletes it.
			set => element.SetAttributeValue("Access", value);
		}

		/// <summary>
		/// Gets or sets the EvalBoundary property of the embedded XElement.
		/// </summary>
		public string EvalBoundary
		{
			// Kept as a string; nothing here parses the boundary.
			get => element.GetAttributeValue("EvalBoundary", null);
			set => element.SetAttributeValue("EvalBoundary", value);
		}

		/// <summary>
		/// Gets or sets the Index property of the embedded XElement.
		/// </summary>
		public uint Index
		{
			// Read as an unsigned integer through the extension helper.
			get => element.GetAttributeValue<uint>("Index");
			set => element.SetAttributeValue("Index", value);
		}

		/// <summary>
		/// Gets or sets the MaxValue property of the embedded XElement.
		/// </summary>
		public string MaxValue
		{
			// Stored as a string, so MaxValue and MinValue are compared by nothing in this class.
			get => element.GetAttributeValue("MaxValue", null);
			set => element.SetAttributeValue("MaxValue", value);
		}

		/// <summary>
		/// Gets or sets the MinValue property of the embedded XElement.
		/// </summary>
		public string MinValue
		{
			get => element.GetAttributeValue("MinValue", null);
			set => element.SetAttributeValue("MinValue", value);
		}

		/// <summary>
		/// Gets or sets the Name property of the embedded XElement.
		/// </summary>
		public string Name
		{
			get => element.GetAttributeValue("Name", null);
			set => element.SetAttributeValue("Name", value);
		}

		/// <summary>
		/// Gets or sets the Type property of the embedded XElement.
		/// </summary>
		public string Type
		{
			get => element.GetAttributeValue("Type", null);
			set => element.SetAttributeValue("Type", value);
		}

		/// <summary>
		/// Gets or sets the Value property of the embedded XElement.
		/// </summary>
		public string Value
		{
			// Value stays a string whatever Type says; no conversion happens here.
			get => element.GetAttributeValue("Value", null);
			set => element.SetAttributeValue("Value", value);
		}

		/// <summary>
		/// Returns the XML element.
		/// </summary>
		/// <returns>
		/// Returns the containing <see cref="XElement"/>.
		/// </returns>
		public XElement ToXElement()
		{
			// Returns the live element, so the document writer adds the same instance the setters
			// changed.
			return element;
		}
	}
}
