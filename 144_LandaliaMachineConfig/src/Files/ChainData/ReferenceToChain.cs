/*
 * Wraps a ReferenceToChain element, the first child of ChainV9, around one Frame child that is
 * inserted first when assigned.
 */
using System;
using System.Xml.Linq;
using Landalia.MachineConfig.Tools;

namespace Landalia.MachineConfig.Files.ChainData
{
	public class ReferenceToChain : ITypedXElement
	{
		private readonly XElementReference<XFrame> frame;

		public ReferenceToChain() : this(new XElement("ReferenceToChain"))
		{
		}

		public ReferenceToChain(XElement element)
		{
			Element = element ?? throw new ArgumentNullException("element");

			frame = new XElementReference<XFrame>(
				Element,
				"Frame",
				(x) => new XFrame(x),
				(p, e) => p.AddFirst(e));
		}

		public XElement Element { get; }

		public XFrame Frame
		{
			get { return frame.Value; }
			set { frame.Value = value; }
		}
	}
}
