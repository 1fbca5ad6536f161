using System.Xml.Linq;
using BelneVel.CoreUtil.ExtensionMethods;

namespace BelneVel.MadaConfiguration.Parsing
{
	/// <summary>
	/// A reference to an user file.
	/// </summary>
	/// <remarks>
	/// Equivalent to a class XmlAdditionalCtrlFile of mada-configuration-tools.
	/// </remarks>
	public class AdditionalCtrlFile
	{
		/// <summary>
		/// The element.
		/// </summary>
		/// <remarks>
		/// The element is relevant for the element AddtionalCtrlFiles in the AdditionalFunctions files.
		/// </remarks>
		private readonly XElement element;

		/// <summary>
		/// Initializes a new instance of the <see cref="AdditionalCtrlFile"/> class.
		/// </summary>
		/// <param name="element">
		/// The XML element.
		/// </param>
		public AdditionalCtrlFile(XElement element)
		{
			// The wrapper reads and writes this element in place, so edits show up in the owning
			// document without copying.
			this.element = element;
		}

		/// <summary>
		/// Gets the name of the file.
		/// </summary>
		public string FileName => element.GetAttributeValue("FileName", null);

		/// <summary>
		/// Gets or sets a value indicating whether the function is enabled.
		/// </summary>
		public bool IsActive
		{
			// Reads the isActive attribute as a bool through the extension helper.
			get => element.GetAttributeValue<bool>("isActive");
			// Writes lowercase "true" or "false" rather than relying on bool.ToString, which would
			// give "True" or "False".
			set => element.SetAttributeValue("isActive", value ? "true" : "false");
		}

		/// <summary>
		/// Gets the file this file points to.
		/// </summary>
		public NGCtrlUserFile TheFile { get; internal set; }

		/// <summary>
		/// Returns the XML element.
		/// </summary>
		/// <returns>Returns the containing <see cref="XElement"/>.</returns>
		/// <remarks>
		/// The element is relevant for the element AddtionalCtrlFiles in the AdditionalFunctions file.
		/// </remarks>
		public XElement ToXElement()
		{
			// Returns the live element, not a copy, so the caller shares it with this wrapper.
			return element;
		}
	}
}
