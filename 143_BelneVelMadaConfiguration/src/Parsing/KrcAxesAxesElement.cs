using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace BelneVel.MadaConfiguration.Parsing
{
	public class KrcAxesAxesElement
	{
		private XElement element;

		private IList<KrcAxesAxisElement> axisList;

		public KrcAxesAxesElement(XElement element)
		{
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			this.element = element;
		}

		public IList<KrcAxesAxisElement> AxisList
		{
			get
			{
				// Built once from the Axis children; later additions through Add live only in this
				// list until ToXElement.
				return axisList ?? (axisList = (from x in element.Elements("Axis")
					select new KrcAxesAxisElement(x)).ToList());
			}
		}

		public void Add(KrcAxesAxisElement axis)
		{
			AxisList.Add(axis);
		}

		public XElement ToXElement()
		{
			// Replaces the field with a new Axes element, so the element passed in is no longer
			// updated.
			IList<KrcAxesAxisElement> axes = AxisList;
			element = new XElement("Axes");
			foreach (KrcAxesAxisElement axis in axes)
			{
				XElement xElement = axis.ToXElement();
				// StandAlone is appended at write time, replacing any StandAlone child the axis
				// element already holds. It is read first, since its getter looks for that child.
				KrcAxesStandAloneElement standAlone = axis.StandAlone;
				xElement.Elements("StandAlone").Remove();
				xElement.Add(standAlone.ToXElement());
				element.Add(xElement);
			}
			return element;
		}
	}
}
