/*
 * Exposes the Version attribute of a given XML element; setting it writes into that element, and
 * null removes the attribute.
 */
using System;
using System.Xml.Linq;
using BelneVel.CoreUtil.ExtensionMethods;

namespace BelneVel.MadaConfiguration.Parsing
{
	public class Schema
	{
		private readonly XElement element;

		public Schema(XElement element)
		{
			this.element = element;
		}

		public string Version
		{
			get { return element.GetAttributeValue("Version",null); }
			set { element.SetAttributeValue("Version", value); }
		}

	}
}
