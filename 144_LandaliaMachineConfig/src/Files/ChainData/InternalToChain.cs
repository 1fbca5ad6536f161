/*
 * Wraps an InternalToChain element around one Frame child, found by name and added as the first
 * child when a new frame is assigned.
 */
using System;
using System.Xml.Linq;
using Landalia.MachineConfig.Tools;

namespace Landalia.MachineConfig.Files.ChainData
{
	public class InternalToChain : ITypedXElement
	{
		private readonly XElementReference<XFrame> frame;

		public InternalToChain() :
			this(new XElement("InternalToChain"))
		{
		}

		public InternalToChain(XElement element)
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
