using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Syritia.Components;
using Syritia.ObjectStore.Model;

namespace Syritia.ObjectStore.DomainObjects
{
	/// <summary>
	/// Reflection and resource helpers for domain objects.
	/// </summary>
	public static class DomainObjectsHelper
	{
		/// <summary>The resource service of the running framework; set by the store manager, null without one.</summary>
		public static ICommonResourceService2 CommonResourceService { get; set; }

		/// <summary>The string of <paramref name="resourceId"/>; the id itself when it is not found or no service is set.</summary>
		public static string GetResourceString(CultureInfo culture, string resourceId)
		{
			var service = CommonResourceService;
			return service == null ? resourceId : service.GetString(resourceId, resourceId, culture ?? CultureInfo.CurrentUICulture);
		}

		/// <summary>The string of <paramref name="resourceId"/> in the current UI culture; the id itself when it is not found or no service is set.</summary>
		public static string GetResourceString(this string resourceId)
		{
			return GetResourceString(null, resourceId);
		}

		/// <summary>The stored data properties of the object: those marked <see cref="PersistentAttribute"/> on its domain interfaces.</summary>
		public static IEnumerable<PropertyInfo> GetDataProperties(this IDomainObject domainObject)
		{
			return DomainInterfaces(domainObject.GetType())
				.SelectMany(t => t.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
				.Where(p => p.IsDefined(typeof(PersistentAttribute), true));
		}

		/// <summary>The value of the property <paramref name="name"/> of <paramref name="obj"/> (declared on its class or one of its interfaces).</summary>
		public static T GetPropertyValue<T>(object obj, string name)
		{
			var type = obj.GetType();
			var property = type.GetProperty(name, BindingFlags.Instance | BindingFlags.Public)
				?? type.GetInterfaces().Select(t => t.GetProperty(name)).FirstOrDefault(p => p != null);
			return property == null ? default(T) : (T)property.GetValue(obj, null);
		}

		/// <summary>The project or catalog root holding <paramref name="domainObject"/>.</summary>
		public static IDomainRoot GetRoot(IDomainObject domainObject)
		{
			var current = domainObject;
			while (current != null && !(current is IDomainRoot))
			{
				current = current.Parent;
			}

			return current as IDomainRoot ?? (domainObject as IObject)?.Root as IDomainRoot;
		}

		private static IEnumerable<System.Type> DomainInterfaces(System.Type type)
		{
			return type.GetInterfaces().Where(t => typeof(IDomainObject).IsAssignableFrom(t) && t != typeof(IDomainObject));
		}
	}
}
