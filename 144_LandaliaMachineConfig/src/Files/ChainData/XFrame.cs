/*
 * Wraps a Frame element whose six lowercase attributes, a, b, c, x, y and z, are read and written
 * as doubles. Every XFrame holder in this folder looks the child up by the name Frame, which the
 * parameterless constructor also uses.
 */
using System;
using System.Xml.Linq;
using Landalia.MachineConfig.Tools;

namespace Landalia.MachineConfig.Files.ChainData
{
	public class XFrame : ITypedXElement
	{
		public XFrame() :
			this(new XElement("Frame"))
		{
		}

		public XFrame(XElement element)
		{
			Element = element ?? throw new ArgumentNullException("element");
		}

		public XElement Element { get; }

		/// <summary>
		/// All six properties are virtual, so a subclass can change how a single component is read
		/// or stored.
		/// </summary>
		public virtual double A
		{
			get { return this.Element.GetAttributeValue<double>("a"); }
			set { this.Element.SetAttributeValue("a", value); }
		}

		public virtual double B
		{
			get { return this.Element.GetAttributeValue<double>("b"); }
			set { this.Element.SetAttributeValue("b", value); }
		}

		public virtual double C
		{
			get { return this.Element.GetAttributeValue<double>("c"); }
			set { this.Element.SetAttributeValue("c", value); }
		}

		public virtual double X
		{
			get { return this.Element.GetAttributeValue<double>("x"); }
			set { this.Element.SetAttributeValue("x", value); }
		}

		public virtual double Y
		{
			get { return this.Element.GetAttributeValue<double>("y"); }
			set { this.Element.SetAttributeValue("y", value); }
		}

		public virtual double Z
		{
			get { return this.Element.GetAttributeValue<double>("z"); }
			set { this.Element.SetAttributeValue("z", value); }
		}
	}
}
