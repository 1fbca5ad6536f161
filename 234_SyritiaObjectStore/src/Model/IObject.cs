using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Syritia.ObjectStore.Model
{
	/// <summary>
	/// An object of the store: named, placed under a parent, found by id and path.
	/// </summary>
	public interface IObject : INotifyPropertyChanged
	{
		long Id { get; }
		string Name { get; }
		IComposite Parent { get; }
		IRoot Root { get; }
		Type InterfaceType { get; }
		bool IsCatalogObject { get; }
		string Path { get; }
		IList<IProperty> Properties { get; }
		void Remove();
		bool IsDescendant(IObject ancestor);
		IList<IObject> GetCustomers();
		IList<IObject> GetCustomers(Type type);
	}
}
