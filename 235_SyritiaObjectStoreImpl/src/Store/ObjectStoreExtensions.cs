using System.Collections.Generic;
using System.Linq;
using Syritia.Internal.ObjectStore.Model;
using Syritia.ObjectStore.DomainObjects;

namespace Syritia.ObjectStore
{
	/// <summary>
	/// Navigation and naming helpers for domain objects.
	/// </summary>
	public static class ObjectStoreExtensions
	{
		/// <summary>The objects held in the compositions of <paramref name="domainObject"/>.</summary>
		public static IEnumerable<IDomainObject> Children(this IDomainObject domainObject)
		{
			return ((domainObject as AutomationComposite)?.ChildObjects ?? Enumerable.Empty<AutomationObject>()).OfType<IDomainObject>();
		}

		/// <summary>The root (project or catalog) the object belongs to.</summary>
		public static IDomainRoot Root(this IDomainObject domainObject)
		{
			return (domainObject as AutomationObject)?.RootObject as IDomainRoot;
		}

		public static string DefaultName(this IDomainObject domainObject)
		{
			return DefaultNameAttribute.GetValue(domainObject);
		}

		public static void SetDefaultName(this IDomainObject domainObject, string name)
		{
			DefaultNameAttribute.SetValue(domainObject, name);
		}

		public static string AbsolutePath(this IDomainObject domainObject)
		{
			return (domainObject as AutomationObject)?.ObjectStore?.DomainObjectManager.GetPath(domainObject);
		}

		public static string RelativePath(this IDomainObject domainObject, IDomainObject reference)
		{
			return (domainObject as AutomationObject)?.ObjectStore?.DomainObjectManager.GetPath(reference, domainObject);
		}

		public static string SimpleName(this IDomainObject domainObject)
		{
			return domainObject.Name;
		}

		public static bool IsProjectObject(this IDomainObject domainObject)
		{
			return (domainObject as AutomationObject)?.ObjectStore?.DomainObjectManager.IsProjectObject(domainObject) ?? false;
		}
	}
}
