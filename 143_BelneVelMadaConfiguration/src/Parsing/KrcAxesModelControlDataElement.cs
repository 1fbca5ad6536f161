/*
 * Wraps a model control data element that has an AxesActivated bit mask and a GainTabFile
 * attribute. IsActivated tests a single bit of the mask.
 */
using System;
using System.Collections;
using System.Xml.Linq;
using BelneVel.CoreUtil.ExtensionMethods;

namespace BelneVel.MadaConfiguration.Parsing
{
	public class KrcAxesModelControlDataElement
	{
		public static readonly string DefaultGaintabBin = "CtrlGainTab.bin";

		internal bool IsActive;

		private readonly XElement element;

		public KrcAxesModelControlDataElement(XElement element)
		{
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			this.element = element;
		}

		public int AxesActivated
		{
			get
			{
				return element.GetAttributeValue("AxesActivated", 0);
			}
			set
			{
				element.SetAttributeValue("AxesActivated", value);
			}
		}

		public string GainTabFile
		{
			get
			{
				return element.GetAttributeValue("GainTabFile");
			}
			set
			{
				element.SetAttributeValue("GainTabFile", value);
			}
		}

		public bool IsActivated(int axisIndex)
		{
			// Tests bit axisIndex of the 32-bit mask, counting from the lowest bit. A mask of 5
			// (binary 101) gives true for indexes 0 and 2. An index outside 0 to 31 throws
			// ArgumentOutOfRangeException.
			return new BitArray(new int[1] { AxesActivated })[axisIndex];
		}

		public XElement ToXElement()
		{
			return element;
		}
	}
}
