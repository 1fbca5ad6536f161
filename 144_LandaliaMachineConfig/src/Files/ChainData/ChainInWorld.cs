/*
 * Wraps a ChainInWorld element that holds a Reference attribute and one Frame child, which is
 * inserted as the first child when set.
 */
using System;
using System.Xml.Linq;
using Landalia.MachineConfig.Tools;

namespace Landalia.MachineConfig.Files.ChainData
{
	public class ChainInWorld : ITypedXElement
	{
		private readonly XElementReference<XFrame> frame;

		public ChainInWorld() :
			this(new XElement("ChainInWorld"))
		{
		}

		public ChainInWorld(XElement element)
		{
			Element = element ?? throw new ArgumentNullException("element");

			frame = new XElementReference<XFrame>(
				Element,
				"Frame",
				(x) => new XFrame(x),
				(p, e) => p.AddFirst(e));
		}

		public XElement Element { get; }

		public string Reference
		{
			get { return this.Element.GetAttributeValue("Reference", null); }
			// Setting null removes the Reference attribute instead of writing an empty one.
			set { this.Element.SetAttributeValue("Reference", value); }
		}

		public XFrame Frame
		{
			get { return frame.Value; }
			set { frame.Value = value; }
		}
	}
}
