/*
 * Holds the Channel children of a FastMeasuring element as a cached wrapper list, and on
 * ToXElement builds a fresh FastMeasuring element from that list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using BelneVel.CoreUtil.ExtensionMethods;

namespace BelneVel.MadaConfiguration.Parsing
{
	public class SimuAxesFastMeasuringElement
	{
        private XElement element;
		private IList<SimuAxesChannelElement> channel;

        public SimuAxesFastMeasuringElement(XElement element)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }
            this.element = element;
        }

        public IList<SimuAxesChannelElement> Channel
		{
			get
			{
				if (channel == null)
				{
                    channel = element.Elements("Channel").Select(x => new SimuAxesChannelElement(x)).ToList();
				}
				return channel;
			}
		}

        public XElement ToXElement()
        {
            // Channel is first read after this assignment, so unless it was read earlier it is
            // built from the new empty element and the section is written without channels.
            element = new XElement("FastMeasuring");
            foreach (SimuAxesChannelElement channel in this.Channel)
            {
                element.Add(channel.ToXElement());
            }
            return element;
        }
	}
}
