/*
 * Wraps one Link element of a chain: an AxisID attribute, a Frame child inserted first and a
 * DeltaData child appended last. Chain and ChainV9 create these through their Link sequences.
 */
using System;
using System.Xml.Linq;
using Landalia.MachineConfig.Tools;

namespace Landalia.MachineConfig.Files.ChainData
{
	public class Link : ITypedXElement
	{
		private readonly XElementReference<DeltaData> deltadata;
		private readonly XElementReference<XFrame> frame;

		public Link() :
			this(new XElement("Link"))
		{
		}

		public Link(XElement element)
		{
			Element = element ?? throw new ArgumentNullException("element");

			frame = new XElementReference<XFrame>(
				Element,
				"Frame",
				(x) => new XFrame(x),
				(p, e) => p.AddFirst(e));

			deltadata = new XElementReference<DeltaData>(
				Element,
				"DeltaData",
				(x) => new DeltaData(x),
				(p, e) => p.AddLast(e));
		}

		public XElement Element { get; }

		public int AxisId
		{
			// The XML attribute is named AxisID, with a capital D, while the property is AxisId.
			get { return this.Element.GetAttributeValue<int>("AxisID"); }
			set { this.Element.SetAttributeValue("AxisID", value); }
		}

		public DeltaData DeltaData
		{
			get { return deltadata.Value; }
			set { deltadata.Value = value; }
		}

		public XFrame Frame
		{
			get { return frame.Value; }
			set { frame.Value = value; }
		}
	}
}
