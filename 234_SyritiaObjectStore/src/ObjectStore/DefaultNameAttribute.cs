/*
 * Reads and writes an object's display name through reflection. The first property marked with
 * this attribute, found on the object's type or on one of its interfaces, supplies the name. A
 * missing, empty or non-string value falls back to the domain object's Name. The lookup runs again
 * on every call, because nothing is cached.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Syritia.ObjectStore.DomainObjects;

namespace Syritia.ObjectStore
{
	/// <summary>
	/// Marks the property that holds an object's default (display) name; without one the object's name is used.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public sealed class DefaultNameAttribute : Attribute
	{
		public static string GetValue(object domainObject)
		{
			return GetValue(domainObject, CultureInfo.CurrentUICulture);
		}

		public static string GetValue(object domainObject, CultureInfo culture)
		{
			// A null object has no name. Without this check, GetType would throw.
			if (domainObject == null)
			{
				return null;
			}

			var property = FindProperty(domainObject.GetType());
			if (property != null)
			{
				// A marked property whose value is not a string reads as null here, so it takes
				// the Name fallback below.
				var value = property.GetValue(domainObject, null) as string;
				if (!string.IsNullOrEmpty(value))
				{
					return value;
				}
			}

			// Objects that are not IDomainObject and have no usable marked property give null.
			return (domainObject as IDomainObject)?.Name;
		}

		public static void SetValue(object domainObject, string value)
		{
			// With a null object, no marked property or a read-only property, the call does
			// nothing and reports nothing.
			var property = domainObject == null ? null : FindProperty(domainObject.GetType());
			if (property != null && property.CanWrite)
			{
				property.SetValue(domainObject, value, null);
			}
		}

		private static PropertyInfo FindProperty(Type type)
		{
			// The class comes first, then its interfaces in the order the runtime reports them.
			// The first type that has a marked property wins.
			foreach (var candidate in new[] { type }.Concat(type.GetInterfaces()))
			{
				var property = candidate.GetProperties().FirstOrDefault(p => p.IsDefined(typeof(DefaultNameAttribute), true));
				if (property != null)
				{
					// An attribute found on an interface is mapped to the class's public property
					// of the same name. When there is none, for instance with an explicit
					// implementation, the interface's PropertyInfo is used, and it still reads
					// from the object.
					return type.GetProperty(property.Name) ?? property;
				}
			}

			return null;
		}
	}
}
