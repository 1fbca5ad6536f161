/*
 * Declares the contract of one open store: the solution, the string pool, the catalog registry,
 * the managers and the message handler it exposes, plus the transaction domain in use. Events
 * report store changes as ObjectStoreChangeEventArgs and report a switch of transaction domain.
 * Services are looked up by a reference type.
 */
using System;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;

namespace Syritia.ObjectStore
{
	/// <summary>
	/// Holds one solution of domain objects with its catalogs, transactions and services.
	/// </summary>
	public interface IObjectStore : IDisposable
	{
		/// <summary>
		/// Changing and Changed share one argument type, so a handler sees the same created,
		/// changed and removed lists on both.
		/// </summary>
		event EventHandler<ObjectStoreChangeEventArgs> ObjectStoreChanged;
		event EventHandler<ObjectStoreChangeEventArgs> ObjectStoreChanging;
		event EventHandler<EventArgs> TransactionDomainChanged;

		ISolution Solution { get; }
		IGlobalStringPool GlobalStringPool { get; }
		ITransactionDomain CurrentTransactionDomain { get; set; }
		ICatalogRegistry CatalogRegistry { get; }
		ObjectStoreConfiguration Configuration { get; }
		IObjectManager ObjectManager { get; }
		IClipboardManager ClipboardManager { get; }
		IDomainObjectManager DomainObjectManager { get; }
		IMessageHandler MessageHandler { get; }

		ITransactionDomain CreateTransactionDomain();
		IDomainObject CreateDomainObject(Type type, string name);
		T GetService<T>() where T : class;
		void Validate(bool repair);
	}
}
