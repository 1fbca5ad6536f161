/*
 * Wraps a Shank element holding one double in its lowercase l attribute, which ChainDataExtension
 * maps to and from Model.DeltaData.ShankLength.
 */
using System;
using System.Xml.Linq;
using Landalia.MachineConfig.Tools;

namespace Landalia.MachineConfig.Files.ChainData
{
	public class Shank : ITypedXElement
	{
		public Shank() : this(new XElement("Shank"))
		{
		}

		public Shank(XElement element)
		{
			Element = element ?? throw new ArgumentNullException("element");
		}

		public XElement Element { get; }

		public double L
		{
			get { return this.Element.GetAttributeValue<double>("l"); }
			set { this.Element.SetAttributeValue("l", value); }
		}
	}
}
