using System.Globalization;
using Syritia.Internal.ObjectStore.DomainObjects;

namespace Syritia.Internal.ObjectStore.Model
{
	/// <summary>
	/// Strings of the former global string pool, kept on the object as dynamic properties under their name.
	/// </summary>
	public static class GlobalString
	{
		/// <summary>The string <paramref name="name"/> of <paramref name="obj"/>; null when it holds none.</summary>
		public static string GetStatic(AutomationObject obj, string name, CultureInfo culture)
		{
			return (obj as DomainObject)?.GetVirtualProperty<string>(name);
		}
	}
}
