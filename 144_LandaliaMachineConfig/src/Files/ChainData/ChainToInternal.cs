/*
 * Wraps a ChainToInternal element around a single Frame child, looked up by the name Frame and
 * inserted first when a new one is assigned.
 */
using System;
using System.Xml.Linq;
using Landalia.MachineConfig.Tools;

namespace Landalia.MachineConfig.Files.ChainData
{
	public class ChainToInternal : ITypedXElement
	{
		private readonly XElementReference<XFrame> frame;

		public ChainToInternal() :
			this(new XElement("ChainToInternal"))
		{
		}

		public ChainToInternal(XElement element)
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
