using System.Xml.Linq;

namespace Syritia.Internal.ObjectStore.Data
{
	/// <summary>
	/// Writes the fields of one object as Field elements of its XML element.
	/// </summary>
	internal class XmlFieldWriter : IFieldWriter
	{
		private readonly XElement element;

		internal XmlFieldWriter(XElement element)
		{
			this.element = element;
		}

		public void Write(string name, object value)
		{
			var field = new XElement("Field", new XAttribute("Name", name));
			if (value == null)
			{
				field.Add(new XAttribute("Null", true));
			}
			else
			{
				field.Add(new XAttribute("Kind", "x"));
				field.Value = FieldValueFormat.Format(value, out var kind);
				field.Attribute("Kind").Value = kind;
				if (kind == FieldValueFormat.Text && !(value is string))
				{
					// A field declared as object (e.g. a property's value) reads back as this type, not as text.
					field.Add(new XAttribute("Type", FieldValueFormat.TypeName(value.GetType())));
				}
			}

			this.element.Add(field);
		}
	}
}
