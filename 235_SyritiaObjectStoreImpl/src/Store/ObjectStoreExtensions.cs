using System;
using System.Collections.Generic;
using System.Reflection;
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
		/// <summary>The property <paramref name="name"/> marked <see cref="AssociationAttribute"/> on the type or its interfaces.</summary>
		public static PropertyInfo AssociationProperty(this Type type, string name) => RelationProperty(type, name, typeof(AssociationAttribute));

		/// <summary>The property <paramref name="name"/> marked <see cref="CompositionAttribute"/> on the type or its interfaces.</summary>
		public static PropertyInfo CompositionProperty(this Type type, string name) => RelationProperty(type, name, typeof(CompositionAttribute));

		/// <summary>The property <paramref name="name"/> declared on the type or one of its interfaces.</summary>
		public static PropertyInfo Property(this Type type, string name) => new[] { type }.Concat(type.GetInterfaces()).Select(t => t.GetProperty(name)).FirstOrDefault(p => p != null);

		public static T Attribute<T>(this PropertyInfo property) where T : Attribute => (T)System.Attribute.GetCustomAttribute(property, typeof(T), true);

		/// <summary>The objects held in the compositions of <paramref name="domainObject"/>.</summary>
		public static IEnumerable<IDomainObject> Children(this IDomainObject domainObject)
		{
			return ((domainObject as AutomationComposite)?.ChildObjects ?? Enumerable.Empty<AutomationObject>()).OfType<IDomainObject>();
		}

		/// <summary>All objects below <paramref name="domainObject"/> in its compositions, depth first.</summary>
		public static IEnumerable<IDomainObject> Descendants(this IDomainObject domainObject)
		{
			return ((domainObject as AutomationObject)?.SelfAndDescendants().Skip(1) ?? Enumerable.Empty<AutomationObject>()).OfType<IDomainObject>();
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

		/// <summary>
		/// The path of <paramref name="domainObject"/> from its root, the root's name first, separated by '/':
		/// "/Project/Cell/Robot", "/clpcat/Robot", "/Project" for a root (as 076's <c>GetRootPath</c> and the
		/// catalog name of an original catalog path read it); <c>GetDomainObject(path)</c> resolves it again.
		/// </summary>
		public static string AbsolutePath(this IDomainObject domainObject)
		{
			var automationObject = domainObject as AutomationObject;
			var relative = automationObject?.ObjectStore?.DomainObjectManager.GetPath(domainObject);
			if (relative == null || automationObject.RootObject == null)
			{
				return relative;
			}

			return ("\\" + automationObject.RootObject.Name + relative.TrimEnd('\\')).Replace('\\', '/');
		}

		public static string RelativePath(this IDomainObject domainObject, IDomainObject reference)
		{
			return (domainObject as AutomationObject)?.ObjectStore?.DomainObjectManager.GetPath(reference, domainObject);
		}

		/// <summary>The name of the composition that holds <paramref name="domainObject"/> in its parent.</summary>
		public static string CompositionName(this IDomainObject domainObject)
		{
			return (domainObject as AutomationObject)?.CompositionName;
		}

		public static string SimpleName(this IDomainObject domainObject)
		{
			return domainObject.Name;
		}

		public static bool IsProjectObject(this IDomainObject domainObject)
		{
			return (domainObject as AutomationObject)?.ObjectStore?.DomainObjectManager.IsProjectObject(domainObject) ?? false;
		}

		private static PropertyInfo RelationProperty(Type type, string name, Type attributeType)
		{
			return new[] { type }.Concat(type.GetInterfaces()).Select(t => t.GetProperty(name)).FirstOrDefault(p => p != null && p.IsDefined(attributeType, true));
		}
	}
}
