/*
 * Wraps a ShankInPlatform element with x, y and z attributes read and written as doubles, the same
 * layout as LinkToShank; ChainDataExtension copies them into the ShankInPlatform frame of
 * Model.DeltaData and back.
 */
using System;
using System.Xml.Linq;
using Landalia.MachineConfig.Tools;

namespace Landalia.MachineConfig.Files.ChainData
{
	public class ShankInPlatform : ITypedXElement
	{
		public ShankInPlatform() : this(new XElement("ShankInPlatform"))
		{
		}

		public ShankInPlatform(XElement element)
		{
			Element = element ?? throw new ArgumentNullException("element");
		}

		public XElement Element { get; }

		public double X
		{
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
