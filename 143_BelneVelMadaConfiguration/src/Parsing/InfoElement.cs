/*
 * Wraps an Info element and reads and writes its Version attribute on it. There is no null check,
 * so a null element fails only when a property is first used.
 */
using System;
using System.Xml.Linq;
using BelneVel.CoreUtil.ExtensionMethods;

namespace BelneVel.MadaConfiguration.Parsing
{
	public class InfoElement
	{
		private readonly XElement element;

		public InfoElement(XElement element)
		{
			this.element = element;
		}

		public string Version
		{
			get
			{
				return element.GetAttributeValue("Version", null);
			}
			set
			{
				element.SetAttributeValue("Version", value);
			}
		}
	}
}
