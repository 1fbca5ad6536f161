using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using JetBrains.Annotations;

namespace BelneVel.MadaConfiguration.Parsing
{
	/// <summary>
	/// An representation of an AxisConfig in the NextGenDriveTech file.
	/// </summary>
	/// <remarks>
	/// Equivalent to AxisConfig of mada-configuration-tools.
	/// </remarks>
	public class AxisConfig
	{
		/// <summary>
		/// The Element in MADA, which this class represents.
		/// </summary>
		private readonly XElement element;

		/// <summary>
		/// The list of the axis.
		/// </summary>
		private List<NextGenAxisElement> axis;

		/// <summary>
		/// Initializes a new instance of the <see cref="AxisConfig"/> class.
		/// </summary>
		/// <param name="element">
		/// The Element in MADA, which this class represents.
		/// </param>
		public AxisConfig([NotNull] XElement element)
		{
			// A null element throws immediately; the lazy getters in the file rely on this.
			this.element = element ?? throw new System.ArgumentNullException(nameof(element));
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="AxisConfig"/> class.
		/// </summary>
		public AxisConfig()
		{
			// A new, empty AxisConfig with no Axis children.
			this.element = new XElement("AxisConfig");
		}

		/// <summary>
		/// Gets the axis in MADA, this class represents.
		/// </summary>
		public IList<NextGenAxisElement> Axis =>
			this.axis ?? (this.axis =
				this.element.Elements("Axis").Select(x => new NextGenAxisElement(x)).ToList());

		/// <summary>
		/// Returns the XML element.
		/// </summary>
		/// <returns>
		/// Returns the containing <see cref="XElement"/>.
		/// </returns>
		[NotNull]
		public XElement ToXElement()
		{
			// Children are cleared and rewritten from the list, so added or removed axes show up
			// in the output.
			IList<NextGenAxisElement> axes = this.Axis;
			this.element.Elements().Remove();
			foreach (NextGenAxisElement axis in axes)
			{
				// Only the axes are written back; any other child of AxisConfig is dropped.
				this.element.Add(axis.ToXElement());
			}

			return this.element;
		}
	}
}
