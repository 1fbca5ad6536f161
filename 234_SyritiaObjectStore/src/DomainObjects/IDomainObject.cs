using System;
using System.Globalization;
using Syritia.ObjectStore.Model;

namespace Syritia.ObjectStore.DomainObjects
{
	/// <summary>
	/// An object of the domain model; its class declares what is stored with <see cref="PersistentAttribute"/>,
	/// <see cref="CompositionAttribute"/> and <see cref="AssociationAttribute"/>.
	/// </summary>
	public interface IDomainObject
	{
		event EventHandler<ObjectChangedEventArgs> ObjectChanged;
		event EventHandler<ObjectChangedEventArgs> ObjectChanging;

		string Name { get; set; }
		IDomainObject Parent { get; }
		Type InterfaceType { get; }
		void Remove();
		string ToString(CultureInfo culture);
		string ToString(bool fullName);
		string ToString(bool fullName, CultureInfo culture);
	}
}
