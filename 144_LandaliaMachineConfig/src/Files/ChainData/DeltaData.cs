/*
 * Wraps a DeltaData element with three optional children, LinkToShank, Shank and ShankInPlatform.
 * Each child is reached through a holder that looks it up by name and inserts it in that order
 * when set. ChainDataExtension converts it to and from Model.DeltaData, and Link holds one as its
 * last child.
 */
using System;
using System.Xml.Linq;
using Landalia.MachineConfig.Tools;

namespace Landalia.MachineConfig.Files.ChainData
{
	public class DeltaData : ITypedXElement
	{
		private readonly XElementReference<LinkToShank> linkToShank;
		private readonly XElementReference<Shank> shank;
		private readonly XElementReference<ShankInPlatform> shankInPlatform;

		public DeltaData() :
			this(new XElement("DeltaData"))
		{
		}

		public DeltaData(XElement element)
		{
			Element = element ?? throw new ArgumentNullException("element");

			linkToShank = new XElementReference<LinkToShank>(
				Element,
				"LinkToShank",
				x => new LinkToShank(x),
				(p, e) => p.AddFirst(e));

			shank = new XElementReference<Shank>(
				Element,
				"Shank",
				x => new Shank(x),
				(p, e) => p.AddAfter(e, "LinkToShank"));

			// Appended last, so it follows LinkToShank and Shank.
			shankInPlatform = new XElementReference<ShankInPlatform>(
				Element,
				"ShankInPlatform",
				x => new ShankInPlatform(x),
				(p, e) => p.AddLast(e));
		}

		public XElement Element { get; }

		public LinkToShank LinkToShank
		{
			get { return linkToShank.Value; }
			set { linkToShank.Value = value; }
		}

		public Shank Shank
		{
			get { return shank.Value; }
			set { shank.Value = value; }
		}

		public ShankInPlatform ShankInPlatform
		{
			get { return shankInPlatform.Value; }
			set { shankInPlatform.Value = value; }
		}
	}
}
