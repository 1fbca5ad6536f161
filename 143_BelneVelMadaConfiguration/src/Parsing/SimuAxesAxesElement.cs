/*
 * Holds the Axis children of an Axes element as a lazily built list of wrappers; axes are added to
 * that list, and ToXElement builds a new Axes element from it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using BelneVel.CoreUtil.ExtensionMethods;

namespace BelneVel.MadaConfiguration.Parsing
{
    public class SimuAxesAxesElement
	{
        private XElement element;
        private IList<SimuAxesAxisElement> axis;

        public SimuAxesAxesElement(XElement element)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }
            this.element = element;
        }

        public IList<SimuAxesAxisElement> AxisList
		{
			get
			{
                if (axis == null)
                {
                    axis = element.Elements("Axis").Select(x => new SimuAxesAxisElement(x)).ToList();
                }
                return axis;
			}
		}

        public void Add(SimuAxesAxisElement simuAxis)
        {
            AxisList.Add(simuAxis);
        }

        public XElement ToXElement()
        {
            // The field is replaced before AxisList is read, so AxisList must already be cached;
            // otherwise it is built from this new empty element and no axes are written.
            // Attributes of the loaded element are not carried over.
            element = new XElement("Axes");

            foreach (SimuAxesAxisElement axis in AxisList)
            {
                element.Add(axis.ToXElement());
            }
            return element;
        }
    }
}
