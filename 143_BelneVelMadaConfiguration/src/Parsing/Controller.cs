using System.Xml.Linq;
using BelneVel.CoreUtil.ExtensionMethods;

namespace BelneVel.MadaConfiguration.Parsing
{
	/// <summary>
	/// An representation of an controller.
	/// </summary>
	/// <remarks>
	/// Equivalent to XmlController of mada-configuration-tools.
	/// </remarks>
	public class Controller
	{
		/// <summary>
		/// The Element in MADA, which this class represents.
		/// </summary>
		private readonly XElement element;

		/// <summary>
		/// Initializes a new instance of the <see cref="Controller"/> class.
		/// </summary>
		/// <param name="element">
		/// The Element in MADA, which this class represents.
		/// </param>
		public Controller(XElement element)
		{
			// Keeps a reference to the element; setting ID changes the shared XML directly.
			this.element = element;
		}

		/// <summary>
		/// Gets or sets the ID property of the embedded XElement.
		/// </summary>
		public int ID
		{
			// Reads the ID attribute as an int through the extension helper.
			get => element.GetAttributeValue<int>("ID");
			set => element.SetAttributeValue("ID", value);
		}

		/// <summary>
		/// Returns the XML element.
		/// </summary>
		/// <returns>
		/// Returns the containing <see cref="XElement"/>.
		/// </returns>
		public XElement ToXElement()
		{
			return element;
		}
	}
}
