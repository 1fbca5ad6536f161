/*
 * Reads a boolean element into a string. Namespace declarations are the only attributes accepted
 * without a report. The element's text is kept exactly as read, without conversion to bool, and
 * WriteXml throws NotSupportedException.
 */
using System;
using System.CodeDom;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using BelneVel.CoreUtil;



namespace BelneVel.Dtms.Common.Xml.Fdcml
{
		[CLSCompliant(false)]
		[System.Runtime.InteropServices.ComVisible(false)]
		public class Boolean : ADataType
		{
			public System.String Value
			{
				get;
				set;
			}


			public override System.Xml.Schema.XmlSchema GetSchema()
			{
				return null;
			}



			public override void ReadXml(XmlReader reader)
			{
				SerializerHelper.Expect(reader, XmlNodeType.Element, "boolean");

				for (int attrIdx = reader.AttributeCount - 1; attrIdx >= 0; attrIdx--)
				{
					reader.MoveToAttribute(attrIdx);

					// Both the default xmlns and prefixed xmlns:p declarations pass; any other
					// attribute goes to SerializerHelper.UnexpectedAttribute.
					if (System.String.Intern(reader.Name) != "xmlns" && reader.Prefix != "xmlns") SerializerHelper.UnexpectedAttribute(reader);
				}

				Value = reader.ReadString();
			}


			public override void WriteXml(XmlWriter writer)
			{
				throw new NotSupportedException();
			}
		}


}
