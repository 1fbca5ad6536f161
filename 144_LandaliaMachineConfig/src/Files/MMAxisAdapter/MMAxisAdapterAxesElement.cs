using System.Xml.Linq;

namespace Landalia.MachineConfig.Files.MMAxisAdapter
{
	using System.Collections.Generic;
	using System.Collections.ObjectModel;

	/// <summary>
	/// Represents the &lt;Axes&gt; element in legacy xml machine adapter file
	/// </summary>
	public class MMAxisAdapterAxesElement
    {
		readonly XElement element;

		/// <summary>
		/// A cache of wrappers, built on the first read of Axis and cleared by AddAxis.
		/// </summary>
		private ReadOnlyCollection<MMAxisAdapterAxisElement> axis;

		/// <summary>
		/// Initializes a new instance of the <see cref="MMAxisAdapterAxesElement"/> class.
		/// </summary>
		/// <param name="element">The element which contains the axes definition</param>
		public MMAxisAdapterAxesElement(XElement element)
		{
			this.element = element;
		}

		/// <summary>
		/// Gets the list of all axes which have been adapted
		/// </summary>
		public ReadOnlyCollection<MMAxisAdapterAxisElement> Axis
		{
			get
			{
				if (this.axis == null)
				{
					List<MMAxisAdapterAxisElement> tmp = new List<MMAxisAdapterAxisElement>();
					// Descendants searches every depth and matches only the unqualified name
					// "Axis". Axis elements in a namespace are skipped, and nested ones are
					// included.
					foreach (XElement axisNode in this.element.Descendants("Axis"))
					{
						if (axisNode != null)
						{
							tmp.Add(new MMAxisAdapterAxisElement(axisNode));
						}
					}

					this.axis = new ReadOnlyCollection<MMAxisAdapterAxisElement>(tmp);
				}

				return this.axis;
			}
		}

		/// <summary>
		/// Returns the underlying <see cref="XElement"/>.
		/// </summary>
		public XElement ToXElement()
		{
			return this.element;
		}

		/// <summary>
		/// Adds the axis to be adapted
		/// </summary>
		/// <param name="axisToAdd">The axis node to be adapted</param>
		public void AddAxis(MMAxisAdapterAxisElement axisToAdd)
		{
			// Clearing the cache before appending makes the next read rebuild the list with the
			// new axis. Lists handed out earlier keep their old contents.
			this.axis = null;
			this.element.Add(axisToAdd.ToXElement());
		}
	}
}
