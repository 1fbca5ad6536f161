/*
 * Wraps a LinkToShank element whose x, y and z attributes are read and written as doubles;
 * ChainDataExtension copies them into and out of a Model Frame.
 */
using System;
using System.Xml.Linq;
using Landalia.MachineConfig.Tools;

namespace Landalia.MachineConfig.Files.ChainData
{
	public class LinkToShank : ITypedXElement
	{
		public LinkToShank() : this(new XElement("LinkToShank"))
		{
		}

		public LinkToShank(XElement element)
		{
			Element = element ?? throw new ArgumentNullException("Element");
		}

		public XElement Element { get; }

		public double X
		{
			// Attribute names are lowercase x, y and z.
			get { return this.Element.GetAttributeValue<double>("x"); }
			set { this.Element.SetAttributeValue("x", value); }
		}

		public double Y
		{
			get { return this.Element.GetAttributeValue<double>("y"); }
			set { this.Element.SetAttributeValue("y", value); }
		}

		public double Z
		{
			get { return this.Element.GetAttributeValue<double>("z"); }
			set { this.Element.SetAttributeValue("z", value); }
		}
	}
}
