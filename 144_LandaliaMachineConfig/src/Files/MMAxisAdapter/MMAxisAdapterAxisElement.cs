using System.Xml.Linq;
using Landalia.MachineConfig.Tools;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace Landalia.MachineConfig.Files.MMAxisAdapter
{
	/// <summary>
	/// Represents an adapted axis element
	/// </summary>
	public class MMAxisAdapterAxisElement : ISlaveParent
    {
		readonly XElement element;

		private ReadOnlyCollection<SlaveElement> slaves;

		/// <summary>
		/// Creates a new instance of <see cref="MMAxisAdapterAxisElement"/> class
		/// </summary>
		/// <param name="element">The axis xml element</param>
		public MMAxisAdapterAxisElement(XElement element)
		{
			this.element = element;
		}

		/// <summary>
		/// Gets the index of the axis (0 for A1, 1 for A2...).
		/// </summary>
		public int ID
		{
			get { return this.element.GetAttributeValue<int>("ID"); }
		}

		/// <summary>
		/// Gets the slaves of the axis
		/// </summary>
		public ReadOnlyCollection<SlaveElement> Slaves
		{
			get
			{
				if (this.slaves == null)
				{
					List<SlaveElement> tmp = new List<SlaveElement>();

					// Union returns all TorqueSlave children, then all TensionSlave, then all
					// PositionSlave, not document order. Only direct children are read. XElement
					// compares by reference, so Union drops no distinct elements.
					IEnumerable<XElement> children = this.element.Elements("TorqueSlave")
						.Union(this.element.Elements("TensionSlave"))
						.Union(this.element.Elements("PositionSlave"));
					foreach (XElement child in children)
					{
						tmp.Add(new SlaveElement(child));
					}

					this.slaves = new ReadOnlyCollection<SlaveElement>(tmp);
				}

				return this.slaves;
			}
		}

		/// <summary>
		/// Finds a child slave in this parent by its ID
		/// </summary>
		/// <param name="id">The ID of searched slave</param>
		/// <returns>Returns <c>null</c> if no slave could be foound, else the found slave</returns>
		public ISlaveParent FindSlave(int id)
		{
			// Depth-first search. Each slave's own ID is checked before its subtree, and if IDs
			// repeat, the first match in Slaves order wins.
			foreach (SlaveElement slave in this.Slaves)
			{
				if (slave.ID.Equals(id))
				{
					return slave;
				}

				if (slave.Slaves.Count > 0)
				{
					ISlaveParent s = slave.FindSlave(id);
					if (s != null)
					{
						return s;
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Returns the string translation of the instance containing ID and slaves
		/// </summary>
		/// <returns>
		/// The string translation of the adapted axes
		/// </returns>
		[SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", MessageId = "System.String.Format(System.String,System.Object,System.Object,System.Object)", Justification = "String creation")]
		public override string ToString()
		{
			// Reading Slaves here builds the cache. An axis with ID 2 and three slaves gives "Axis
			// ID=2(3 Slaves)".
			return string.Format("Axis ID={0}({1} Slaves)", this.ID, this.Slaves.Count);
		}

		/// <summary>
		/// Returns the underlying <see cref="XElement"/>.
		/// </summary>
		public XElement ToXElement()
		{
			return this.element;
		}

		/// <summary>
		/// Adds the slave.
		/// </summary>
		/// <param name="slaveElement">The slave element to be added.</param>
		public void AddSlave(SlaveElement slaveElement)
		{
			// Resetting the cache makes the new slave appear on the next read. Because Slaves
			// groups children by type, it lands in its type's group, not necessarily last.
			this.slaves = null;
			this.element.Add(slaveElement.ToXElement());
		}
	}
}
