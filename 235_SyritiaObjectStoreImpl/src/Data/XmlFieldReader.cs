using System.Linq;
using System.Xml.Linq;

namespace Syritia.Internal.ObjectStore.Data
{
	/// <summary>
	/// Reads the Field elements written by <see cref="XmlFieldWriter"/>; a field missing from the file
	/// (written by an older version) reads as the type's default.
	/// </summary>
	internal class XmlFieldReader : IFieldReader
	{
		private readonly XElement element;

		internal XmlFieldReader(XElement element)
		{
			this.element = element;
		}

		public T ReadValue<T>(string name)
		{
			var field = this.element.Elements("Field").FirstOrDefault(f => (string)f.Attribute("Name") == name);
			if (field == null || field.Attribute("Null") != null)
			{
				return default(T);
			}

			return (T)FieldValueFormat.Parse(field.Value, (string)field.Attribute("Kind"), typeof(T), (string)field.Attribute("Type"));
		}
	}
}
