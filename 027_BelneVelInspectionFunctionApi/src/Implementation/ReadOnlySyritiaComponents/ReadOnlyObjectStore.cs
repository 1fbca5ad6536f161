using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml.XPath;
using Syritia.Archive;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;

using BelneVel.InspectionFunctionApi.Contracts.ReadOnlySyritiaComponents;

namespace BelneVel.InspectionFunctionApi.Implementation.ReadOnlySyritiaComponents
{
	/// <summary>
	/// <para lang="de">Nur Lese-Zugriff auf ein <see cref="ObjectStore"/>.</para>
	/// <para lang="en">Read-Only access on an <see cref="ObjectStore"/>.</para>
	/// </summary>
	public class ReadOnlyObjectStore : ReadOnlyArchiveFolder, IReadOnlyObjectStore
	{
		/// <summary>
		/// All five fields refer to the wrapped store or to objects built from it at construction.
		/// Being readonly, none changes for the life of the wrapper.
		/// </summary>
		private readonly IObjectStore objectStore;
		private readonly IDomainObjectManager domainObjectManager;
		private readonly IObjectManager objectManager;
		private readonly ISolution readonlySolution;
		private readonly IXPathNavigable pathNavigable;

		/// <summary>
		/// <para lang="en">Creates a new <see cref="ReadOnlyObjectStore"/> object that wraps an existing <paramref name="objectStore"/>.</para>
		/// <para lang="de">Hüllt ein bestehendes <paramref name="objectStore"/> in ein schreibgeschütztes <see cref="ReadOnlyObjectStore"/>.</para>
		/// </summary>
		/// <param name="objectStore">
		/// <para lang="en">An existing <see cref="IObjectStore"/> that shall be read only.</para>
		/// <para lang="de">Ein bestehendes <see cref="IObjectStore"/>, welches nur mehr lesbar sein soll.</para>
		/// </param>
		public ReadOnlyObjectStore(IObjectStore objectStore)
			: base(objectStore as IArchiveFolder)
		{
			// Kept as the full IObjectStore for the store-level members: Solution,
			// GlobalStringPool, CatalogRegistry, Configuration, MessageHandler, GetService,
			// Validate and Dispose. The three fields set below are the same object seen through
			// other interfaces.
			this.objectStore = objectStore;
			// Solution is wrapped once, so the Solution property hands out this same
			// ReadOnlySolution on every read. It receives this wrapper as its store, not the raw
			// one. This is the first dereference of objectStore in the constructor body, so a null
			// store fails here with NullReferenceException.
			this.readonlySolution = new ReadOnlySolution(this.objectStore.Solution, this);
			// The as casts give null when the store does not implement that interface, and nothing
			// checks for it here. Every method that forwards through the resulting field then
			// throws NullReferenceException on first use, not at construction. For example, a
			// store without IXPathNavigable constructs fine and fails only in CreateNavigator.
			this.domainObjectManager = objectStore as IDomainObjectManager;
			this.objectManager = objectStore as IObjectManager;
			this.pathNavigable = objectStore as IXPathNavigable;
		}

		/// <summary>
		/// <para lang="en"><see cref="IROAdapter.CreatingDomainObject">See interface <see cref="IROAdapter"/></see>.</para>
		/// <para lang="de"><see cref="IROAdapter.CreatingDomainObject">Siehe Interface <see cref="IROAdapter"/></see>.</para>
		/// </summary>
		public event EventHandler<CreatingDomainObjectEventArgs> CreatingDomainObject;
		/// <summary>
		/// <para lang="en"><see cref="IROAdapter.ObjectStoreChanged">See interface <see cref="IROAdapter"/></see>.</para>
		/// <para lang="de"><see cref="IROAdapter.ObjectStoreChanged">Siehe Interface <see cref="IROAdapter"/></see>.</para>
		/// </summary>
		public event EventHandler<ObjectStoreChangeEventArgs> ObjectStoreChanged;
		/// <summary>
		/// <para lang="en"><see cref="IROAdapter.ObjectStoreChanging">See interface <see cref="IROAdapter"/></see>.</para>
		/// <para lang="de"><see cref="IROAdapter.ObjectStoreChanging">Siehe Interface <see cref="IROAdapter"/></see>.</para>
		/// </summary>
		public event EventHandler<ObjectStoreChangeEventArgs> ObjectStoreChanging;
		/// <summary>
		/// <para lang="en"><see cref="ObjectStore.TransactionDomainChanged">See class <see cref="ObjectStore"/></see>.</para>
		/// <para lang="de"><see cref="ObjectStore.TransactionDomainChanged">Siehe Klasse <see cref="ObjectStore"/></see>.</para>
		/// </summary>
		public event EventHandler<EventArgs> TransactionDomainChanged;

		/// <summary>
		/// <para lang="en"><see cref="IDisposable.Dispose">See interface <see cref="IDisposable"/></see>.</para>
		/// <para lang="de"><see cref="IDisposable.Dispose">Siehe Interface <see cref="IDisposable"/></see>.</para>
		/// </summary>
		public void Dispose()
		{
			// Disposes the wrapped store itself, not only this wrapper. Every other holder of the
			// same IObjectStore sees it disposed afterwards, so only the party that owns the
			// store's lifetime should dispose this wrapper.
			this.objectStore.Dispose();
		}

		/// <summary>
		/// <para lang="en">Transactions are not allowed on readonly <see cref="ObjectStore"/>.</para>
		/// <para lang="de">Transaktionen sind nicht auf einem schreibgeschützten <see cref="ObjectStore"/> möglich.</para>
		/// </summary>
		/// <returns><para lang="en">Nothing (not allowed).</para><para lang="de">Nichts (nicht möglich).</para></returns>
		public ITransactionDomain CreateTransactionDomain()
		{
			// Refused outright, whatever state the wrapped store is in, so no transaction can be
			// opened through this wrapper. Callers that group reads inside a transaction have to
			// read without one.
			throw new NotSupportedException("Transactions are not supported on readonly ObjectStore");
		}

		/// <summary>
		/// <para lang="en"><see cref="ObjectStore.GetService{TService}">See class <see cref="ObjectStore"/></see>.</para>
		/// <para lang="de"><see cref="ObjectStore.GetService{TService}">Siehe Klasse <see cref="ObjectStore"/></see>.</para>
		/// </summary>
		public T GetService<T>() where T : class
		{
			return this.objectStore.GetService<T>();
		}

		/// <summary>
		/// <para lang="en"><see cref="ObjectStore.Validate">See class <see cref="ObjectStore"/></see>.</para>
		/// <para lang="de"><see cref="ObjectStore.Validate">Siehe Klasse <see cref="ObjectStore"/></see>.</para>
		/// </summary>
		public void Validate(bool repair)
		{
			// Repairing would change the wrapped store, so it is refused; validating alone passes
			// through.
			if (repair)
			{
				throw new NotSupportedException("not supported on readonly ObjectStore");
			}

			this.objectStore.Validate(repair);
		}

		/// <summary>
		/// <para lang="en"><see cref="ObjectStore.Solution">See class <see cref="ObjectStore"/></see>.</para>
		/// <para lang="de"><see cref="ObjectStore.Solution">Siehe Klasse <see cref="ObjectStore"/></see>.</para>
		/// </summary>
		public ISolution Solution { get { return this.readonlySolution; } }

		/// <summary>
		/// <para lang="en"><see cref="ObjectStore.GlobalStringPool">See class <see cref="ObjectStore"/></see>.</para>
		/// <para lang="de"><see cref="ObjectStore.GlobalStringPool">Siehe Klasse <see cref="ObjectStore"/></see>.</para>
		/// </summary>
		public IGlobalStringPool GlobalStringPool { get { return this.objectStore.GlobalStringPool; } }

		/// <summary>
		/// <para lang="en"><see cref="ObjectStore.CurrentTransactionDomain">See class <see cref="ObjectStore"/></see>.</para>
		/// <para lang="de"><see cref="ObjectStore.CurrentTransactionDomain">Siehe Klasse <see cref="ObjectStore"/></see>.</para>
		/// </summary>
		public ITransactionDomain CurrentTransactionDomain
		{
			get
			{
				// Even reading the current transaction throws, unlike the pass-through getters
				// around it. Code that only checks whether a transaction is open must expect
				// NotSupportedException here rather than a null result.
				throw new NotSupportedException("Transactions are not supported on readonly ObjectStore");
			}

			set
			{
				// Installing a transaction domain from outside is refused as well, so the wrapped
				// store's current transaction cannot be replaced through this wrapper.
				throw new NotSupportedException("Transactions are not supported on readonly ObjectStore");
			}
		}

		/// <summary>
		/// <para lang="en"><see cref="ObjectStore.CatalogRegistry">See class <see cref="ObjectStore"/></see>.</para>
		/// <para lang="de"><see cref="ObjectStore.CatalogRegistry">Siehe Klasse <see cref="ObjectStore"/></see>.</para>
		/// </summary>
		public ICatalogRegistry CatalogRegistry { get { return this.objectStore.CatalogRegistry; } }

		/// <summary>
		/// <para lang="en"><see cref="ObjectStore.Configuration">See class <see cref="ObjectStore"/></see>.</para>
		/// <para lang="de"><see cref="ObjectStore.Configuration">Siehe Klasse <see cref="ObjectStore"/></see>.</para>
		/// </summary>
		public ObjectStoreConfiguration Configuration { get { return this.objectStore.Configuration; } }

		/// <summary>
		/// <para lang="en">Assumingly <see cref="IObjectManager"/>.</para>
		/// <para lang="de">Vermutlich <see cref="IObjectManager"/>.</para>
		/// </summary>
		public IObjectManager ObjectManager { get { return this; } }

		/// <summary>
		/// <para lang="en">Always null.</para>
		/// <para lang="de">Immer null.</para>
		/// </summary>
		public IClipboardManager ClipboardManager { get { return null; } }

		/// <summary>
		/// <para lang="en"><see cref="ObjectStore.DomainObjectManager">See class <see cref="ObjectStore"/></see>.</para>
		/// <para lang="de"><see cref="ObjectStore.DomainObjectManager">Siehe Klasse <see cref="ObjectStore"/></see>.</para>
		/// </summary>
		public IDomainObjectManager DomainObjectManager { get { return this; } }

		/// <summary>
		/// <para lang="en"><see cref="IROAdapter.MessageHandler">See interface <see cref="IROAdapter"/></see>.</para>
		/// <para lang="de"><see cref="IROAdapter.MessageHandler">Siehe Interface <see cref="IROAdapter"/></see>.</para>
		/// </summary>
		public IMessageHandler MessageHandler { get { return this.objectStore.MessageHandler; } }

		/// <summary>
		/// <para lang="en"><see cref="ObjectStore.Recorder">See class <see cref="ObjectStore"/></see>.</para>
		/// <para lang="de"><see cref="ObjectStore.Recorder">Siehe Klasse <see cref="ObjectStore"/></see>.</para>
		/// </summary>
		public IRecorder Recorder
		{
			get
			{
				// Reading the recorder throws too, so inspection code gets no recorder handle from
				// this store, not even null. Callers that probe for a recorder must catch
				// NotSupportedException.
				throw new NotSupportedException("Recorder are not supported on readonly ObjectStore");
			}
		}

		/// <summary>
		/// <para lang="en"><see cref="IObjectManager.CreateObject(System.Type)">See interface <see cref="IObjectManager"/></see>.</para>
		/// <para lang="de"><see cref="IObjectManager.CreateObject(System.Type)">Siehe Interface <see cref="IObjectManager"/></see>.</para>
		/// </summary>
		public IObject CreateObject(Type type)
		{
			// All four CreateObject overloads refuse before looking at their arguments. Even a
			// null type gets NotSupportedException rather than ArgumentNullException, and the root
			// and name arguments are never checked.
			throw new NotSupportedException("not supported on readonly ObjectStore");
		}

		/// <summary>
		/// <para lang="en"><see cref="IObjectManager.CreateObject(System.Type,string)">See interface <see cref="IObjectManager"/></see>.</para>
		/// <para lang="de"><see cref="IObjectManager.CreateObject(System.Type,string)">Siehe Interface <see cref="IObjectManager"/></see>.</para>
		/// </summary>
		public IObject CreateObject(Type type, string name)
		{
			throw new NotSupportedException("not supported on readonly ObjectStore");
		}

		/// <summary>
		/// <para lang="en"><see cref="IObjectManager.CreateObject(System.Type,IRoot)">See interface <see cref="IObjectManager"/></see>.</para>
		/// <para lang="de"><see cref="IObjectManager.CreateObject(System.Type,IRoot)">Siehe Interface <see cref="IObjectManager"/></see>.</para>
		/// </summary>
		public IObject CreateObject(Type type, IRoot root)
		{
			throw new NotSupportedException("not supported on readonly ObjectStore");
		}

		/// <summary>
		/// <para lang="en"><see cref="IObjectManager.CreateObject(System.Type,IRoot,string)">See interface <see cref="IObjectManager"/></see>.</para>
		/// <para lang="de"><see cref="IObjectManager.CreateObject(System.Type,IRoot,string)">Siehe Interface <see cref="IObjectManager"/></see>.</para>
		/// </summary>
		public IObject CreateObject(Type type, IRoot root, string name)
		{
			throw new NotSupportedException("not supported on readonly ObjectStore");
		}

		/// <summary>
		/// <para lang="en"><see cref="IObjectManager.GetObject(long)">See interface <see cref="IObjectManager"/></see>.</para>
		/// <para lang="de"><see cref="IObjectManager.GetObject(long)">Siehe Interface <see cref="IObjectManager"/></see>.</para>
		/// </summary>
		public IObject GetObject(long id)
		{
			// Lookups go straight to the wrapped object manager. Unknown ids and null or unknown
			// paths behave exactly as they do there, since this class adds no checks of its own.
			return this.objectManager.GetObject(id);
		}

		/// <summary>
		/// <para lang="en"><see cref="IObjectManager.GetObject(string[])">See interface <see cref="IObjectManager"/></see>.</para>
		/// <para lang="de"><see cref="IObjectManager.GetObject(string[])">Siehe Interface <see cref="IObjectManager"/></see>.</para>
		/// </summary>
		public IObject GetObject(string[] path)
		{
			return this.objectManager.GetObject(path);
		}

		/// <summary>
		/// <para lang="en"><see cref="IObjectManager.GetObject(string)">See interface <see cref="IObjectManager"/></see>.</para>
		/// <para lang="de"><see cref="IObjectManager.GetObject(string)">Siehe Interface <see cref="IObjectManager"/></see>.</para>
		/// </summary>
		public IObject GetObject(string path)
		{
			return this.objectManager.GetObject(path);
		}

		/// <summary>
		/// <para lang="en"><see cref="IDomainObjectManager.CreateDomainObject(System.Type)">See interface <see cref="IDomainObjectManager"/></see>.</para>
		/// <para lang="de"><see cref="IDomainObjectManager.CreateDomainObject(System.Type)">Siehe Interface <see cref="IDomainObjectManager"/></see>.</para>
		/// </summary>
		public IDomainObject CreateDomainObject(Type type)
		{
			// Like CreateObject, all four CreateDomainObject overloads and AddNew refuse without
			// inspecting type, root or name. No overload creates an object in any root or catalog
			// folder.
			throw new NotSupportedException("not supported on readonly ObjectStore");
		}

		/// <summary>
		/// <para lang="en"><see cref="IDomainObjectManager.CreateDomainObject(System.Type,string)">See interface <see cref="IDomainObjectManager"/></see>.</para>
		/// <para lang="de"><see cref="IDomainObjectManager.CreateDomainObject(System.Type,string)">Siehe Interface <see cref="IDomainObjectManager"/></see>.</para>
		/// </summary>
		public IDomainObject CreateDomainObject(Type type, string name)
		{
			throw new NotSupportedException("not supported on readonly ObjectStore");
		}

		/// <summary>
		/// <para lang="en"><see cref="IDomainObjectManager.CreateDomainObject(System.Type,IDomainRoot)">See interface <see cref="IDomainObjectManager"/></see>.</para>
		/// <para lang="de"><see cref="IDomainObjectManager.CreateDomainObject(System.Type,IDomainRoot)">Siehe Interface <see cref="IDomainObjectManager"/></see>.</para>
		/// </summary>
		public IDomainObject CreateDomainObject(Type type, IDomainRoot root)
		{
			throw new NotSupportedException("not supported on readonly ObjectStore");
		}

		/// <summary>
		/// <para lang="en"><see cref="IDomainObjectManager.CreateDomainObject(System.Type,IDomainRoot,string)">See interface <see cref="IDomainObjectManager"/></see>.</para>
		/// <para lang="de"><see cref="IDomainObjectManager.CreateDomainObject(System.Type,IDomainRoot,string)">Siehe Interface <see cref="IDomainObjectManager"/></see>.</para>
		/// </summary>
		public IDomainObject CreateDomainObject(Type type, IDomainRoot root, string name)
		{
			throw new NotSupportedException("not supported on readonly ObjectStore");
		}

		/// <summary>
		/// <para lang="en"><see cref="IDomainObjectManager.GetDomainObject{T}()">See interface <see cref="IDomainObjectManager"/></see>.</para>
		/// <para lang="de"><see cref="IDomainObjectManager.GetDomainObject{T}()">Siehe Interface <see cref="IDomainObjectManager"/></see>.</para>
		/// </summary>
		public T GetDomainObject<T>() where T : class, IDomainObject
		{
			// Forwarded unchanged for every T, folder and root argument. The not-found case and
			// null arguments behave as on the wrapped domain object manager.
			return this.domainObjectManager.GetDomainObject<T>();
		}

		/// <summary>
		/// <para lang="en"><see cref="IDomainObjectManager.GetDomainObject{T}(IDomainCatalogFolder)">See interface <see cref="IDomainObjectManager"/></see>.</para>
		/// <para lang="de"><see cref="IDomainObjectManager.GetDomainObject{T}(IDomainCatalogFolder)">Siehe Interface <see cref="IDomainObjectManager"/></see>.</para>
		/// </summary>
		public T GetDomainObject<T>(IDomainCatalogFolder folder) where T : class, IDomainObject
		{
			return this.domainObjectManager.GetDomainObject<T>(folder);
		}

		/// <summary>
		/// <para lang="en"><see cref="IDomainObjectManager.GetDomainObject{T}(IDomainRoot)">See interface <see cref="IDomainObjectManager"/></see>.</para>
		/// <para lang="de"><see cref="IDomainObjectManager.GetDomainObject{T}(IDomainRoot)">Siehe Interface <see cref="IDomainObjectManager"/></see>.</para>
		/// </summary>
		public T GetDomainObject<T>(IDomainRoot root) where T : class, IDomainObject
		{
			return this.domainObjectManager.GetDomainObject<T>(root);
		}

		/// <summary>
		/// <para lang="en"><see cref="IDomainObjectManager.GetDomainObjects{T}">See interface <see cref="IDomainObjectManager"/></see>.</para>
		/// <para lang="de"><see cref="IDomainObjectManager.GetDomainObjects{T}">Siehe Interface <see cref="IDomainObjectManager"/></see>.</para>
		/// </summary>
		public T[] GetDomainObjects<T>() where T : class, IDomainObject
		{
			return this.domainObjectManager.GetDomainObjects<T>();
		}

		/// <summary>
		/// <para lang="en"><see cref="IDomainObjectManager.GetDomainObjects{T}(IDomainCatalogFolder)">See interface <see cref="IDomainObjectManager"/></see>.</para>
		/// <para lang="de"><see cref="IDomainObjectManager.GetDomainObjects{T}(IDomainCatalogFolder)">Siehe Interface <see cref="IDomainObjectManager"/></see>.</para>
		/// </summary>
		public T[] GetDomainObjects<T>(IDomainCatalogFolder folder) where T : class, IDomainObject
		{
			return this.domainObjectManager.GetDomainObjects<T>(folder);
		}

		/// <summary>
		/// <para lang="en"><see cref="IDomainObjectManager.GetDomainObjects{T}(IDomainRoot)">See interface <see cref="IDomainObjectManager"/></see>.</para>
		/// <para lang="de"><see cref="IDomainObjectManager.GetDomainObjects{T}(IDomainRoot)">Siehe Interface <see cref="IDomainObjectManager"/></see>.</para>
		/// </summary>
		public T[] GetDomainObjects<T>(IDomainRoot root) where T : class, IDomainObject
		{
			return this.domainObjectManager.GetDomainObjects<T>(root);
		}

		/// <summary>
		/// <para lang="en"><see cref="IDomainObjectManager.GetDomainObject(string)">See interface <see cref="IDomainObjectManager"/></see>.</para>
		/// <para lang="de"><see cref="IDomainObjectManager.GetDomainObject(string)">Siehe Interface <see cref="IDomainObjectManager"/></see>.</para>
		/// </summary>
		public IDomainObject GetDomainObject(string path)
		{
			// Path lookups, absolute or relative to a reference object, are resolved entirely by
			// the wrapped manager.
			return this.domainObjectManager.GetDomainObject(path);
		}

		/// <summary>
		/// <para lang="en"><see cref="IDomainObjectManager.GetDomainObject(IDomainObject,string)">See interface <see cref="IDomainObjectManager"/></see>.</para>
		/// <para lang="de"><see cref="IDomainObjectManager.GetDomainObject(IDomainObject,string)">Siehe Interface <see cref="IDomainObjectManager"/></see>.</para>
		/// </summary>
		public IDomainObject GetDomainObject(IDomainObject reference, string path)
		{
			return this.domainObjectManager.GetDomainObject(reference, path);
		}

		/// <summary>
		/// <para lang="en"><see cref="IDomainObjectManager.GetPath(IDomainObject)">See interface <see cref="IDomainObjectManager"/></see>.</para>
		/// <para lang="de"><see cref="IDomainObjectManager.GetPath(IDomainObject)">Siehe Interface <see cref="IDomainObjectManager"/></see>.</para>
		/// </summary>
		public string GetPath(IDomainObject obj)
		{
			// Path building is forwarded, so paths produced here can be resolved by the
			// GetDomainObject overloads above against the same store.
			return this.domainObjectManager.GetPath(obj);
		}

		/// <summary>
		/// <para lang="en"><see cref="IDomainObjectManager.GetPath(IDomainObject,IDomainObject)">See interface <see cref="IDomainObjectManager"/></see>.</para>
		/// <para lang="de"><see cref="IDomainObjectManager.GetPath(IDomainObject,IDomainObject)">Siehe Interface <see cref="IDomainObjectManager"/></see>.</para>
		/// </summary>
		public string GetPath(IDomainObject reference, IDomainObject obj)
		{
			return this.domainObjectManager.GetPath(reference, obj);
		}

		/// <summary>
		/// <para lang="en"><see cref="IDomainObjectManager.AddNew">See interface <see cref="IDomainObjectManager"/></see>.</para>
		/// <para lang="de"><see cref="IDomainObjectManager.AddNew">Siehe Interface <see cref="IDomainObjectManager"/></see>.</para>
		/// </summary>
		public IDomainObject AddNew(Type type, string name)
		{
			throw new NotSupportedException("not supported on readonly ObjectStore");
		}

		/// <summary>
		/// <para lang="en"><see cref="IDomainObjectManager.GetModuleType">See interface <see cref="IDomainObjectManager"/></see>.</para>
		/// <para lang="de"><see cref="IDomainObjectManager.GetModuleType">Siehe Interface <see cref="IDomainObjectManager"/></see>.</para>
		/// </summary>
		public IDomainModuleType GetModuleType(string name)
		{
			return this.domainObjectManager.GetModuleType(name);
		}

		#region IDomainObjectManager Members ***************************

		/// <summary>
		/// <para lang="en"><see cref="IDomainObjectManager.Copy(IDomainObject)">See interface <see cref="IDomainObjectManager"/></see>.</para>
		/// <para lang="de"><see cref="IDomainObjectManager.Copy(IDomainObject)">Siehe Interface <see cref="IDomainObjectManager"/></see>.</para>
		/// </summary>
		IDomainObject IDomainObjectManager.Copy(IDomainObject obj)
		{
			// This one-argument Copy is an explicit interface implementation. It is reachable only
			// through an IDomainObjectManager reference, while the two-argument overload below is
			// public. Both refuse.
			throw new NotSupportedException("not supported on readonly ObjectStore");
		}

		/// <summary>
		/// <para lang="en"><see cref="IDomainObjectManager.Copy(IDomainObject,IDomainRoot)">See interface <see cref="IDomainObjectManager"/></see>.</para>
		/// <para lang="de"><see cref="IDomainObjectManager.Copy(IDomainObject,IDomainRoot)">Siehe Interface <see cref="IDomainObjectManager"/></see>.</para>
		/// </summary>
		public IDomainObject Copy(IDomainObject obj, IDomainRoot root)
		{
			// Copying into another root is refused just like copying in place, whatever obj and
			// root are, including null.
			throw new NotSupportedException("not supported on readonly ObjectStore");
		}

		/// <summary>
		/// <para lang="en"><see cref="IDomainObjectManager.IsCatalogObject">See interface <see cref="IDomainObjectManager"/></see>.</para>
		/// <para lang="de"><see cref="IDomainObjectManager.IsCatalogObject">Siehe Interface <see cref="IDomainObjectManager"/></see>.</para>
		/// </summary>
		public bool IsCatalogObject(IDomainObject obj)
		{
			return this.domainObjectManager.IsCatalogObject(obj);
		}

		/// <summary>
		/// <para lang="en"><see cref="IDomainObjectManager.IsProjectObject">See interface <see cref="IDomainObjectManager"/></see>.</para>
		/// <para lang="de"><see cref="IDomainObjectManager.IsProjectObject">Siehe Interface <see cref="IDomainObjectManager"/></see>.</para>
		/// </summary>
		public bool IsProjectObject(IDomainObject obj)
		{
			return this.domainObjectManager.IsProjectObject(obj);
		}

		/// <summary>
		/// <para lang="en"><see cref="IDomainObjectManager.IsDescendant">See interface <see cref="IDomainObjectManager"/></see>.</para>
		/// <para lang="de"><see cref="IDomainObjectManager.IsDescendant">Siehe Interface <see cref="IDomainObjectManager"/></see>.</para>
		/// </summary>
		public bool IsDescendant(IDomainObject ancestor, IDomainObject obj)
		{
			return this.domainObjectManager.IsDescendant(ancestor, obj);
		}

		/// <summary>
		/// <para lang="en"><see cref="IDomainObjectManager.Validate">See interface <see cref="IDomainObjectManager"/></see>.</para>
		/// <para lang="de"><see cref="IDomainObjectManager.Validate">Siehe Interface <see cref="IDomainObjectManager"/></see>.</para>
		/// </summary>
		public PropertyConstraintAttribute[] Validate(IDomainObject obj, string propertyName, object value)
		{
			// Returns the wrapped manager's result for the proposed value. This class passes the
			// value on and never assigns it to the property.
			return this.domainObjectManager.Validate(obj, propertyName, value);
		}

		/// <summary>
		/// <para lang="en"><see cref="IDomainObjectManager.Move(IDomainObject,IDomainObjectList,int)">See interface <see cref="IDomainObjectManager"/></see>.</para>
		/// <para lang="de"><see cref="IDomainObjectManager.Move(IDomainObject,IDomainObjectList,int)">Siehe Interface <see cref="IDomainObjectManager"/></see>.</para>
		/// </summary>
		public void Move(IDomainObject obj, IDomainObjectList destinationList, int index)
		{
			// Every Move overload refuses whatever the destination or index. No bounds check on
			// index happens first, so an index of -1 also gives NotSupportedException rather than
			// ArgumentOutOfRangeException.
			throw new NotSupportedException("not supported on readonly ObjectStore");
		}

		/// <summary>
		/// <para lang="en"><see cref="IDomainObjectManager.SelectDescendants">See interface <see cref="IDomainObjectManager"/></see>.</para>
		/// <para lang="de"><see cref="IDomainObjectManager.SelectDescendants">Siehe Interface <see cref="IDomainObjectManager"/></see>.</para>
		/// </summary>
		public IEnumerable<IDomainObject> SelectDescendants(IDomainObject context, bool matchSelf)
		{
			// The enumerable comes from the wrapped manager as it is. matchSelf and context are
			// passed on without any check here.
			return this.domainObjectManager.SelectDescendants(context, matchSelf);
		}

		/// <summary>
		/// <para lang="en"><see cref="IDomainObjectManager.SelectChildren">See interface <see cref="IDomainObjectManager"/></see>.</para>
		/// <para lang="de"><see cref="IDomainObjectManager.SelectChildren">Siehe Interface <see cref="IDomainObjectManager"/></see>.</para>
		/// </summary>
		public IEnumerable<IDomainObject> SelectChildren(IDomainObject context)
		{
			return this.domainObjectManager.SelectChildren(context);
		}

		/// <summary>
		/// <para lang="en"><see cref="IDomainObjectManager.IsValidObject">See interface <see cref="IDomainObjectManager"/></see>.</para>
		/// <para lang="de"><see cref="IDomainObjectManager.IsValidObject">Siehe Interface <see cref="IDomainObjectManager"/></see>.</para>
		/// </summary>
		public bool IsValidObject(IDomainObject obj)
		{
			return this.domainObjectManager.IsValidObject(obj);
		}

		/// <summary>
		/// <para lang="en"><see cref="IDomainObjectManager.GetSubject">See interface <see cref="IDomainObjectManager"/></see>.</para>
		/// <para lang="de"><see cref="IDomainObjectManager.GetSubject">Siehe Interface <see cref="IDomainObjectManager"/></see>.</para>
		/// </summary>
		public IDomainObject GetSubject(IDomainObject observer)
		{
			return this.domainObjectManager.GetSubject(observer);
		}

		/// <summary>
		/// <para lang="en"><see cref="IDomainObjectManager.GetModuleHead">See interface <see cref="IDomainObjectManager"/></see>.</para>
		/// <para lang="de"><see cref="IDomainObjectManager.GetModuleHead">Siehe Interface <see cref="IDomainObjectManager"/></see>.</para>
		/// </summary>
		public IDomainModule GetModuleHead(IDomainObject obj)
		{
			return this.domainObjectManager.GetModuleHead(obj);
		}

		/// <summary>
		/// <para lang="en"><see cref="IDomainObjectManager.IsOverridden">See interface <see cref="IDomainObjectManager"/></see>.</para>
		/// <para lang="de"><see cref="IDomainObjectManager.IsOverridden">Siehe Interface <see cref="IDomainObjectManager"/></see>.</para>
		/// </summary>
		public bool IsOverridden(IDomainObject obj)
		{
			return this.domainObjectManager.IsOverridden(obj);
		}

		/// <summary>
		/// <para lang="en"><see cref="IDomainObjectManager.WorkingCatalog">See interface <see cref="IDomainObjectManager"/></see>.</para>
		/// <para lang="de"><see cref="IDomainObjectManager.WorkingCatalog">Siehe Interface <see cref="IDomainObjectManager"/></see>.</para>
		/// </summary>
		public IDomainCatalog WorkingCatalog { get { return this.domainObjectManager.WorkingCatalog; } }

		/// <summary>
		/// <para lang="en"><see cref="IDomainObjectManager.WorkingProject">See interface <see cref="IDomainObjectManager"/></see>.</para>
		/// <para lang="de"><see cref="IDomainObjectManager.WorkingProject">Siehe Interface <see cref="IDomainObjectManager"/></see>.</para>
		/// </summary>
		public IDomainProject WorkingProject { get { return this.domainObjectManager.WorkingProject; } }

		/// <summary>
		/// <para lang="en"><see cref="IDomainObjectManager.DomainModuleTypes">See interface <see cref="IDomainObjectManager"/></see>.</para>
		/// <para lang="de"><see cref="IDomainObjectManager.DomainModuleTypes">Siehe Interface <see cref="IDomainObjectManager"/></see>.</para>
		/// </summary>
		public IEnumerable<IDomainModuleType> DomainModuleTypes { get { return this.domainObjectManager.DomainModuleTypes; } }

		/// <summary>
		/// <para lang="en"><see cref="IDomainObjectManager.Catalogs">See interface <see cref="IDomainObjectManager"/></see>.</para>
		/// <para lang="de"><see cref="IDomainObjectManager.Catalogs">Siehe Interface <see cref="IDomainObjectManager"/></see>.</para>
		/// </summary>
		public IDomainCatalog[] Catalogs { get { return this.domainObjectManager.Catalogs; } }

		/// <summary>
		/// <para lang="en"><see cref="IDomainObjectManager.Move(IDomainObject,IDomainObject,PropertyInfo,int)">See interface <see cref="IDomainObjectManager"/></see>.</para>
		/// <para lang="de"><see cref="IDomainObjectManager.Move(IDomainObject,IDomainObject,PropertyInfo,int)">Siehe Interface <see cref="IDomainObjectManager"/></see>.</para>
		/// </summary>
		public void Move(IDomainObject obj, IDomainObject newCompositionParent, PropertyInfo newCompositionProperty, int index)
		{
			// Moving into a composition property at an index is refused like the list-based Move
			// above.
			throw new NotSupportedException("not supported on readonly ObjectStore");
		}

		/// <summary>
		/// <para lang="en"><see cref="IDomainObjectManager.Move(IDomainObject,IDomainObject,PropertyInfo)">See interface <see cref="IDomainObjectManager"/></see>.</para>
		/// <para lang="de"><see cref="IDomainObjectManager.Move(IDomainObject,IDomainObject,PropertyInfo)">Siehe Interface <see cref="IDomainObjectManager"/></see>.</para>
		/// </summary>
		public void Move(IDomainObject obj, IDomainObject newCompositionParent, PropertyInfo newCompositionProperty)
		{
			// The overload without an index is refused the same way, so no Move overload reaches
			// the wrapped manager.
			throw new NotSupportedException("not supported on readonly ObjectStore");
		}

		#endregion

		#region IXPathNavigable Members ********************************

		/// <summary>
		/// <para lang="en"><see cref="IXPathNavigable.CreateNavigator">See interface <see cref="IXPathNavigable"/></see>.</para>
		/// <para lang="de"><see cref="IXPathNavigable.CreateNavigator">Siehe Interface <see cref="IXPathNavigable"/></see>.</para>
		/// </summary>
		public XPathNavigator CreateNavigator()
		{
			// The navigator is created by the wrapped store, so XPath queries see the same data as
			// the forwarding getters above.
			return this.pathNavigable.CreateNavigator();
		}

		#endregion

		#region IArchiveFolder Members *********************************

		/// <summary>
		/// <para lang="en"><see cref="IArchiveFolder.Parent">See interface <see cref="IArchiveFolder"/></see>.</para>
		/// <para lang="de"><see cref="IArchiveFolder.Parent">Siehe Interface <see cref="IArchiveFolder"/></see>.</para>
		/// </summary>
		public new IArchiveFolder Parent { get { return null; } }

		#endregion
	}
}
