using System.Linq;

namespace Syritia.ObjectStore.Model
{
	/// <summary>
	/// Reads the stored properties of a catalog.
	/// </summary>
	public static class CatalogExtensions
	{
		/// <summary>The value of the catalog's property <paramref name="name"/>; the default of <typeparamref name="T"/> when the catalog has no such property.</summary>
		public static T GetPropertyValue<T>(this ICatalog catalog, string name)
		{
			var property = catalog.Properties.FirstOrDefault(p => p.Name == name);
			return property?.Value is T value ? value : default(T);
		}
	}
}
