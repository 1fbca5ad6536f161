/*
 * Represents a MeasureChannels element as a lazily built, cached list of channel wrappers.
 * ToXElement builds a new MeasureChannels element from that list and keeps the new element as the
 * wrapped one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace BelneVel.MadaConfiguration.Parsing
{
	public class KrcAxesMeasureChannelsElement
	{
		private XElement element;

		private IList<KrcAxesMeasureChannelElement> measurechannel;

		public KrcAxesMeasureChannelsElement(XElement element)
		{
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			this.element = element;
		}

		public IList<KrcAxesMeasureChannelElement> MeasureChannel
		{
			get
			{
				return measurechannel ?? (measurechannel = (from x in element.Elements("MeasureChannel")
					select new KrcAxesMeasureChannelElement(x)).ToList());
			}
		}

		public XElement ToXElement()
		{
			// Read before the element is replaced, so a first access still parses the original
			// children.
			IList<KrcAxesMeasureChannelElement> channels = MeasureChannel;
			// The new element drops the old element's attributes and any child not named
			// MeasureChannel. Channel elements still attached to the old element are added as
			// copies.
			element = new XElement("MeasureChannels");
			foreach (KrcAxesMeasureChannelElement item in channels)
			{
				element.Add(item.ToXElement());
			}
			return element;
		}
	}
}
