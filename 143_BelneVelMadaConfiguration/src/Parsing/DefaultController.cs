using System.Xml.Linq;
using BelneVel.CoreUtil.ExtensionMethods;

namespace BelneVel.MadaConfiguration.Parsing
{
	/// <summary>
	/// An representation of an controller.
	/// </summary>
	/// <remarks>
	/// Equivalent to XmlDefaultController of mada-configuration-tools.
	/// </remarks>
	public class DefaultController
	{
		/// <summary>
		/// The Element in MADA, which this class represents.
		/// </summary>
		private readonly XElement element;

		/// <summary>
		/// Initializes a new instance of the <see cref="DefaultController"/> class.
		/// </summary>
		/// <param name="element">
		/// The Element in MADA, which this class represents.
		/// </param>
		public DefaultController(XElement element)
		{
			// Holds the element by reference; all properties below are read-only views of its
			// attributes.
			this.element = element;
		}

		/// <summary>
		/// Gets the PosGain property of the embedded XElement.
		/// </summary>
		public double PosGain => element.GetAttributeValue("PosGain", 0.0);

		/// <summary>
		/// Gets the PosIntTime property of the embedded XElement.
		/// </summary>
		public double PosIntTime => element.GetAttributeValue("PosIntTime", 0.0);

		/// <summary>
		/// Gets the VelGain property of the embedded XElement.
		/// </summary>
		public double VelGain => element.GetAttributeValue<double>("VelGain");

		/// <summary>
		/// Gets the VelIntTime property of the embedded XElement.
		/// </summary>
		public double VelIntTime => element.GetAttributeValue<double>("VelIntTime");
	}
}
