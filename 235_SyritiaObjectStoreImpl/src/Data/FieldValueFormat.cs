using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Syritia.Internal.ObjectStore.Data
{
	/// <summary>
	/// Turns a field value into the text stored in a solution file and back: values a type converter
	/// handles as invariant text, other serializable values as base64 of their binary form.
	/// </summary>
	internal static class FieldValueFormat
	{
		internal const string Binary = "binary";
		internal const string Text = "text";

		internal static string Format(object value, out string kind)
		{
			kind = Text;
			if (value is Enum)
			{
				// Names, flag combinations and values without a name (such as an unset 0) all read back with Enum.Parse.
				return value.ToString();
			}

			var converter = TypeDescriptor.GetConverter(value.GetType());
			if (!(value is Array) && converter.CanConvertTo(typeof(string)) && converter.CanConvertFrom(typeof(string)))
			{
				return converter.ConvertToInvariantString(value);
			}

			kind = Binary;
			using (var stream = new MemoryStream())
			{
				new BinaryFormatter().Serialize(stream, value);
				return Convert.ToBase64String(stream.ToArray());
			}
		}

		/// <summary>The name a text value's type is stored under: the full name for the framework's own types.</summary>
		internal static string TypeName(Type type)
		{
			return type.Assembly == typeof(object).Assembly ? type.FullName : type.AssemblyQualifiedName;
		}

		/// <param name="valueType">The stored type of a text value (<see cref="TypeName"/>), which a field declared as object reads back as; null for text.</param>
		internal static object Parse(string text, string kind, Type type, string valueType = null)
		{
			if (kind == Binary)
			{
				using (var stream = new MemoryStream(Convert.FromBase64String(text)))
				{
					return new BinaryFormatter().Deserialize(stream);
				}
			}

			var target = Nullable.GetUnderlyingType(type) ?? type;
			if (target == typeof(object))
			{
				target = valueType == null ? null : Type.GetType(valueType, false);
				if (target == null)
				{
					return text;
				}
			}

			return TypeDescriptor.GetConverter(target).ConvertFromString(null, CultureInfo.InvariantCulture, text);
		}
	}
}
