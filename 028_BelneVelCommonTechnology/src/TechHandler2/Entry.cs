/*
 * XML-serialized configuration list item holding one Key and Value pair as attributes; ToString
 * shows them as "Entry (Key:Value)".
 */
using Syritia.Components;
using System.Xml.Serialization;

namespace BelneVel.Common.Technology.TechHandler2
{
	public class Entry : SyritiaComponentConfigurationListItem
	{
		[XmlAttribute]
		public string Key { get; set; }

		[XmlAttribute]
		public string Value { get; set; }

		public override string ToString()
		{
			return string.Format("Entry ({0}:{1})", Key, Value);
		}
	}
}
