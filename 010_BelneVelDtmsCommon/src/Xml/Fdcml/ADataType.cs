/*
 * Abstract base for the typed value elements: Boolean derives from it, and Change, Const and the
 * other wrappers hold one in Value and call its ReadXml.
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
		public abstract class ADataType : IXmlSerializable, IXmlReadable, IXmlWritable
		{




			public abstract System.Xml.Schema.XmlSchema GetSchema();
			public abstract void ReadXml(XmlReader reader);
			public abstract void WriteXml(XmlWriter writer);
		}


}
