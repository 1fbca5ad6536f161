/*
 * Read-only view of a PositionSlave XML element: ID, Reversion and PositionLag come from
 * attributes, and TorqueSlave wraps each TorqueSlave element found beneath it.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using BelneVel.CoreUtil.ExtensionMethods;

namespace BelneVel.MadaConfiguration.Parsing
{
	public class PositionSlave
	{
		private readonly XElement element;
		private IList<TorqueSlave> torqueSlave;

		public PositionSlave(XElement element)
		{
			this.element = element;
		}

		public int ID
		{
			get { return element.GetAttributeValue<int>("ID"); }
		}

		public bool Reversion
		{
			get { return element.GetAttributeValue<bool>("Reversion"); }
		}

		public double PositionLag
		{
			get { return element.GetAttributeValue<double>("PositionLag"); }
		}

		public IList<TorqueSlave> TorqueSlave
		{
			get
			{
				if (torqueSlave == null)
				{
					torqueSlave = new List<TorqueSlave>();
					// Descendants searches every depth, not just direct children, so nested
					// TorqueSlave elements are included, in document order.
					foreach (var element in element.Descendants("TorqueSlave"))
					{
						if (element != null)
							torqueSlave.Add(new TorqueSlave(element));
					}
				}
				return torqueSlave;
			}
		}
	}
}
