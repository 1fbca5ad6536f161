/*
 * Wraps a ChainToFlange element whose only handled content is one Frame child; the getter reads it
 * through the holder, and the setter places a new frame as the first child.
 */
using System;
using System.Xml.Linq;
using Landalia.MachineConfig.Tools;

namespace Landalia.MachineConfig.Files.ChainData
{
	public class ChainToFlange : ITypedXElement
	{
		private readonly XElementReference<XFrame> frame;

		public ChainToFlange() :
			this(new XElement("ChainToFlange"))
		{
		}

		public ChainToFlange(XElement element)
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
