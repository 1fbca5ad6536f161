/*
 * Creates, copies, moves, finds and checks the domain objects of a store, relative to a working
 * catalog, a working project and the other catalogs. Creation and copying take either the default
 * root or an explicit IDomainRoot, and they can set a name. Lookups search by type or by path, and
 * other queries classify objects and walk their descendants and children.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Syritia.ObjectStore.DomainObjects
{
	/// <summary>
	/// Creates, copies, moves and finds domain objects of a store.
	/// </summary>
	public interface IDomainObjectManager
	{
		IDomainCatalog WorkingCatalog { get; }
		IDomainProject WorkingProject { get; }
		IEnumerable<IDomainModuleType> DomainModuleTypes { get; }
		IDomainCatalog[] Catalogs { get; }

		IDomainObject CreateDomainObject(Type type);
		IDomainObject CreateDomainObject(Type type, string name);
		IDomainObject CreateDomainObject(Type type, IDomainRoot root);
		IDomainObject CreateDomainObject(Type type, IDomainRoot root, string name);
		IDomainObject AddNew(Type type, string name);
		IDomainObject Copy(IDomainObject obj);
		IDomainObject Copy(IDomainObject obj, IDomainRoot root);
		/// <summary>
		/// Move has two forms: into an object list at an index, or into a composition property of a
		/// new parent, named by reflection, with an optional index.
		/// </summary>
		void Move(IDomainObject obj, IDomainObjectList destinationList, int index);
		void Move(IDomainObject obj, IDomainObject newCompositionParent, PropertyInfo newCompositionProperty);
		void Move(IDomainObject obj, IDomainObject newCompositionParent, PropertyInfo newCompositionProperty, int index);

		/// <summary>
		/// The generic lookups return one object or an array of type T, searching everywhere, one
		/// catalog folder or one root; T must be a reference type implementing IDomainObject.
		/// </summary>
		T GetDomainObject<T>() where T : class, IDomainObject;
		T GetDomainObject<T>(IDomainCatalogFolder folder) where T : class, IDomainObject;
		T GetDomainObject<T>(IDomainRoot root) where T : class, IDomainObject;
		T[] GetDomainObjects<T>() where T : class, IDomainObject;
		T[] GetDomainObjects<T>(IDomainCatalogFolder folder) where T : class, IDomainObject;
		T[] GetDomainObjects<T>(IDomainRoot root) where T : class, IDomainObject;
		/// <summary>
		/// The path lookups and GetPath come in pairs, with and without a reference object.
		/// </summary>
		IDomainObject GetDomainObject(string path);
		IDomainObject GetDomainObject(IDomainObject reference, string path);
		string GetPath(IDomainObject obj);
		string GetPath(IDomainObject reference, IDomainObject obj);

		IDomainModuleType GetModuleType(string name);
		bool IsCatalogObject(IDomainObject obj);
		bool IsProjectObject(IDomainObject obj);
		bool IsDescendant(IDomainObject ancestor, IDomainObject obj);
		bool IsValidObject(IDomainObject obj);
		bool IsOverridden(IDomainObject obj);
		IEnumerable<IDomainObject> SelectDescendants(IDomainObject context, bool matchSelf);
		IEnumerable<IDomainObject> SelectChildren(IDomainObject context);
		IDomainObject GetSubject(IDomainObject observer);
		IDomainModule GetModuleHead(IDomainObject obj);
		/// <summary>
		/// Returns PropertyConstraintAttribute values as an array, for a candidate value of the
		/// named property.
		/// </summary>
		PropertyConstraintAttribute[] Validate(IDomainObject obj, string propertyName, object value);
	}
}
