/*
 * Wraps an XML element describing a slave. The element name is the slave type, and the attributes
 * hold the ID and the optional lag, reversion, tensioning and torque values. Nested TorqueSlave,
 * TensionSlave and PositionSlave children are wrapped lazily as a read-only list, and FindSlave
 * searches that tree depth first. AddSlave appends a child element and clears the cached list, so
 * the next read of Slaves rebuilds it.
 */
using Landalia.MachineConfig.Tools;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Linq;

namespace Landalia.MachineConfig.Files.MMAxisAdapter
{
	public class SlaveElement : ISlaveParent, ISlaveConfiguration
	{
		private readonly XElement element;

		/// <summary>
		/// Holds the cached child wrappers; null means they are built on the next read of Slaves.
		/// </summary>
		private ReadOnlyCollection<SlaveElement> slaves;

		public SlaveElement(string slaveType, int id)
		{
			element = new XElement(slaveType, new XAttribute("ID", id));
		}

		public SlaveElement(XElement slaveElement)
		{
			element = slaveElement;
		}

		public ReadOnlyCollection<SlaveElement> Slaves
		{
			get
			{
				if (slaves == null)
				{
					List<SlaveElement> slaveElements = new List<SlaveElement>();
					// Children are grouped by type: TorqueSlave first, then TensionSlave, then
					// PositionSlave, so mixed types are not in document order. Union compares
					// XElement instances by reference, so distinct children are never merged.
					foreach (XElement item in element.Elements("TorqueSlave").Union(element.Elements("TensionSlave")).Union(element.Elements("PositionSlave")))
					{
						slaveElements.Add(new SlaveElement(item));
					}
					slaves = new ReadOnlyCollection<SlaveElement>(slaveElements);
				}
				return slaves;
			}
		}

		/// <summary>
		/// Does a pre-order, depth-first search: each child is compared before its own children are
		/// searched, and the first match wins, so duplicate IDs resolve to the earliest. This
		/// element itself is never compared, and null means no descendant matched.
		/// </summary>
		public ISlaveParent FindSlave(int id)
		{
			foreach (SlaveElement slave in Slaves)
			{
				if (slave.ID.Equals(id))
				{
					return slave;
				}
				// Leaves are skipped, since recursing into them could only return null.
				if (slave.Slaves.Count <= 0)
				{
					continue;
				}
				ISlaveParent slaveParent = slave.FindSlave(id);
				if (slaveParent != null)
				{
					return slaveParent;
				}
			}
			return null;
		}

		public int ID
		{
			get
			{
				return element.GetAttributeValue<int>("ID");
			}
			set
			{
				element.SetAttributeValue("ID", value);
			}
		}

		public double? PositionLag
		{
			get
			{
				// A missing attribute reads as null. Setting null removes the attribute, because
				// XElement.SetAttributeValue removes it on a null value; the same holds for
				// Reversion, SpeedLag and TorqueRatio.
				if (element.Attribute("PositionLag") != null)
				{
					return element.GetAttributeValue<double>("PositionLag");
				}
				return null;
			}
			set
			{
				element.SetAttributeValue("PositionLag", value);
			}
		}

		public bool? Reversion
		{
			get
			{
				if (element.Attribute("Reversion") != null)
				{
					return element.GetAttributeValue<bool>("Reversion");
				}
				return null;
			}
			set
			{
				element.SetAttributeValue("Reversion", value);
			}
		}

		public string SlaveType
		{
			get
			{
				return element.Name.LocalName;
			}
			set
			{
				// Renaming the element changes the slave type; the string-to-XName conversion puts
				// the new name in no namespace.
				element.Name = value;
			}
		}

		public double? SpeedLag
		{
			get
			{
				if (element.Attribute("SpeedLag") != null)
				{
					return element.GetAttributeValue<double>("SpeedLag");
				}
				return null;
			}
			set
			{
				element.SetAttributeValue("SpeedLag", value);
			}
		}

		public double? Tensioning
		{
			get
			{
				if (element.Attribute("Tensioning") != null)
				{
					return element.GetAttributeValue<double>("Tensioning");
				}
				return null;
			}
			set
			{
				// Removes the attribute explicitly on null, the same result SetAttributeValue
				// gives on null in the other setters.
				if (!value.HasValue)
				{
					XAttribute xAttribute = element.Attribute("Tensioning");
					if (xAttribute != null)
					{
						xAttribute.Remove();
					}
				}
				else
				{
					element.SetAttributeValue("Tensioning", value);
				}
			}
		}

		public double? TorqueRatio
		{
			get
			{
				if (element.Attribute("TorqueRatio") != null)
				{
					return element.GetAttributeValue<double>("TorqueRatio");
				}
				return null;
			}
			set
			{
				element.SetAttributeValue("TorqueRatio", value);
			}
		}

		public void AddSlave(SlaveElement slaveElement)
		{
			// Clears the cache so that the next read of Slaves includes the new child.
			slaves = null;
			element.Add(slaveElement.ToXElement());
		}

		public override string ToString()
		{
			// Reading Slaves here builds and caches the child list, giving for example
			// "TorqueSlave ID=3(2 Slaves)".
			return $"{SlaveType} ID={ID}({Slaves.Count} Slaves)";
		}

		public XElement ToXElement()
		{
			return element;
		}
	}
}
