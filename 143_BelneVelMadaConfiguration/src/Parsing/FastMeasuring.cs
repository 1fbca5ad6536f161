using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using JetBrains.Annotations;

namespace BelneVel.MadaConfiguration.Parsing
{
	/// <summary>
	/// An representation of an FastMeasuring in the NextGenDriveTech file.
	/// </summary>
	/// <remarks>
	/// Equivalent to FastMeasuring of mada-configuration-tools.
	/// </remarks>
	public class FastMeasuring
	{
		/// <summary>
		/// The Element in MADA, which this class represents.
		/// </summary>
		private readonly XElement element;

		/// <summary>
		/// The list of channels.
		/// </summary>
		private IList<Channel> channel;

		/// <summary>
		/// Initializes a new instance of the <see cref="FastMeasuring"/> class.
		/// </summary>
		/// <param name="element">
		/// The Element in MADA, which this class represents.
		/// </param>
		public FastMeasuring([NotNull] XElement element)
		{
			// A null element throws at once.
			this.element = element ?? throw new System.ArgumentNullException(nameof(element));
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FastMeasuring"/> class.
		/// </summary>
		public FastMeasuring()
		{
			// A new, empty FastMeasuring element.
			this.element = new XElement("FastMeasuring");
		}

		/// <summary>
		/// Gets the list of channels.
		/// </summary>
		public IList<Channel> Channel => this.channel ?? (this.channel =
			this.element.Elements("Channel").Select(x => new Channel(x)).ToList());

		/// <summary>
		/// Returns the XML element.
		/// </summary>
		/// <returns>
		/// Returns the containing <see cref="XElement"/>.
		/// </returns>
		public XElement ToXElement()
		{
			// All children are removed, so only the Channel list is written and other children are
			// lost.
			IList<Channel> channels = this.Channel;
			this.element.Elements().Remove();
			foreach (Channel channel in channels)
			{
				// Channels are written in list order.
				this.element.Add(channel.ToXElement());
			}

			return this.element;
		}
	}
}
