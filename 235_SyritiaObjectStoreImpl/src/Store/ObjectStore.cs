/*
 * Central store for the open solution. It creates, copies, moves and looks up domain objects
 * across the solution's roots, and those objects call back through IStoreOwner whenever they
 * change. The callbacks check write access, record undo and redo steps in the current transaction,
 * and gather created, changed and removed objects into three pending lists. The lists are
 * announced as one ObjectStoreChanged event: at once when no transaction is open, otherwise when
 * the transaction domain reports that a transaction has finished. Interface and abstract types are
 * mapped to a concrete implementation found by scanning the loaded assemblies, and the result is
 * cached per type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Syritia.Archive;
using Syritia.Internal.ObjectStore.DomainObjects;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using Syritia.ObjectStoreImpl.DomainObjects;

namespace Syritia.Internal.ObjectStore.Model
{
	/// <summary>
	/// The object store: holds the open solution, creates, copies, moves and finds its domain objects,
	/// records their changes in transactions and reports them through <see cref="ObjectStoreChanged"/>.
	/// </summary>
	public partial class ObjectStore : IStoreOwner, IDomainObjectManager, IObjectManager, IGlobalStringPool, IMessageHandler
	{
		private readonly IComponent owner;
		/// <summary>
		/// Cache for ResolveImplementation, mapping each interface or abstract type to its chosen
		/// concrete type; every access holds the lock on this dictionary.
		/// </summary>
		private readonly Dictionary<Type, Type> implementations = new Dictionary<Type, Type>();
		/// <summary>
		/// Pending change lists; each holds an object at most once, and Flush empties all three
		/// together.
		/// </summary>
		private readonly List<IDomainObject> created = new List<IDomainObject>();
		private readonly List<IDomainObject> changed = new List<IDomainObject>();
		private readonly List<IDomainObject> removed = new List<IDomainObject>();
		private readonly Solution solution;
		private readonly ClipboardManager clipboardManager;
		private readonly CatalogRegistry catalogRegistry;
		private ITransactionDomain currentTransactionDomain;
		/// <summary>
		/// Nesting depth of Suspend; while it is above zero, Collect neither marks the solution
		/// dirty nor records changes.
		/// </summary>
		private int suspended;

		public ObjectStore()
			: this(null)
		{
		}

		public ObjectStore(IComponent owner)
			: this(owner, null)
		{
		}

		/// <summary>Creates a store that keeps its folders and archive type in <paramref name="configuration"/> (a new one if null).</summary>
		public ObjectStore(IComponent owner, ObjectStoreConfiguration configuration)
		{
			this.owner = owner;
			this.Configuration = configuration ?? new ObjectStoreConfiguration();
			this.solution = new Solution(this);
			this.clipboardManager = new ClipboardManager(this);
			this.catalogRegistry = new CatalogRegistry(this.Configuration);
			// Every store starts with its own transaction domain, and that domain's finish
			// callback flushes the pending changes.
			this.currentTransactionDomain = this.CreateTransactionDomain();
		}

		public event EventHandler<ObjectStoreChangeEventArgs> ObjectStoreChanged;
		public event EventHandler<ObjectStoreChangeEventArgs> ObjectStoreChanging;
		public event EventHandler<EventArgs> TransactionDomainChanged;

		public ISolution Solution => this.solution;

		public IGlobalStringPool GlobalStringPool => this;

		public CultureInfo DefaultCulture => CultureInfo.CurrentUICulture;

		public IEnumerable<CultureInfo> Cultures => this.solution.Languages;

		public ITransactionDomain CurrentTransactionDomain
		{
			get { return this.currentTransactionDomain; }
			set
			{
				// Replacing the domain does not flush changes pending from the old one; listeners
				// learn of the switch only through TransactionDomainChanged.
				this.currentTransactionDomain = value;
				this.TransactionDomainChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		public ICatalogRegistry CatalogRegistry => this.catalogRegistry;

		public ObjectStoreConfiguration Configuration { get; }

		public IObjectManager ObjectManager => this;

		public IClipboardManager ClipboardManager => this.clipboardManager;

		public IDomainObjectManager DomainObjectManager => this;

		public IMessageHandler MessageHandler => this;

		public IDomainCatalog WorkingCatalog => this.solution.WorkingCatalog as IDomainCatalog;

		public IDomainProject WorkingProject => this.solution.WorkingProject as IDomainProject;

		/// <summary>
		/// Takes the module type of every module under the working root and keeps the first type
		/// for each distinct Member, so two modules sharing a Member give one entry; the list is
		/// rebuilt on every access.
		/// </summary>
		public IEnumerable<IDomainModuleType> DomainModuleTypes => this.AllObjects(this.WorkingRoot).OfType<IDomainModule>().Select(m => m.ModuleType).GroupBy(t => t.Member).Select(g => g.First()).ToList();

		public IDomainCatalog[] Catalogs => this.solution.Catalogs.Values.OfType<IDomainCatalog>().ToArray();

		internal IEnumerable<DomainRoot> SolutionRoots => this.solution.Roots;

		/// <summary>
		/// Throws rather than returning null, so every call that defaults to the working root fails
		/// while no solution is open.
		/// </summary>
		private DomainRoot WorkingRoot => this.solution.Root ?? throw new InvalidOperationException("No solution is open.");

		/// <summary>
		/// Null when the current domain was supplied from outside and is not a TransactionDomain;
		/// undo recording and deferred flushing are then skipped.
		/// </summary>
		private TransactionDomain Transactions => this.currentTransactionDomain as TransactionDomain;

		public ITransactionDomain CreateTransactionDomain() => new TransactionDomain(this.TransactionFinished);

		public T GetService<T>() where T : class
		{
			// The store answers for every interface it implements itself; other services come from
			// the owner's site, or null when there is no owner or site.
			return this as T ?? this.owner?.Site?.GetService(typeof(T)) as T;
		}

		/// <summary>Resolves every reference; with <paramref name="repair"/>, references to objects no longer in the solution are dropped.</summary>
		public void Validate(bool repair)
		{
			foreach (var root in this.solution.Roots)
			{
				// The objects of this root only, so a reference to an object in another root also
				// counts as outside the solution.
				var live = new HashSet<AutomationObject>(root.AllObjects);
				foreach (var obj in live.ToList())
				{
					// Broken references are gathered first; without repair the first one throws,
					// and with repair each target is passed to NotifySupplierRemoved.
					foreach (var reference in DomainObject.References(obj).Where(r => !live.Contains(r.Value)).ToList())
					{
						if (!repair)
						{
							throw new InvalidOperationException("'" + obj.Name + "' refers to '" + reference.Value.Name + "', which is not in the solution.");
						}

						obj.NotifySupplierRemoved(reference.Value);
					}
				}
			}
		}

		public void Dispose()
		{
			this.solution.Close();
		}

		public IDomainObject CreateDomainObject(Type type) => this.CreateDomainObject(type, this.WorkingRoot, null);

		public IDomainObject CreateDomainObject(Type type, string name) => this.CreateDomainObject(type, this.WorkingRoot, name);

		public IDomainObject CreateDomainObject(Type type, IDomainRoot root) => this.CreateDomainObject(type, root, null);

		public IDomainObject CreateDomainObject(Type type, IDomainRoot root, string name)
		{
			// The root must be an AutomationRoot, otherwise the cast throws InvalidCastException.
			return (IDomainObject)((AutomationRoot)root).CreateObject(type, name);
		}

		public IDomainObject AddNew(Type type, string name) => (IDomainObject)this.WorkingRoot.AddObject(type, name);

		/// <summary>Copies <paramref name="obj"/> with its children into the working root.</summary>
		public IDomainObject Copy(IDomainObject obj) => this.Copy(obj, null);

		/// <summary>Copies <paramref name="obj"/> with its children into <paramref name="root"/> (not yet placed);
		/// references to objects inside the copied tree are pointed at their copies.</summary>
		public IDomainObject Copy(IDomainObject obj, IDomainRoot root) => (IDomainObject)this.CopyObject((AutomationObject)obj, (AutomationRoot)(root ?? this.WorkingRoot));

		internal AutomationObject CopyObject(AutomationObject original, AutomationRoot root)
		{
			var args = new CopyArguments(root);
			var copy = original.Create(original, null, args);
			// References are resolved in a second pass, after the whole tree has been copied, so a
			// reference can point at a copy that was made later in the tree.
			foreach (var pair in args.Copies)
			{
				pair.Value.ResolveReferences(copy, original, pair.Key);
			}

			return copy;
		}

		public void Move(IDomainObject obj, IDomainObjectList destinationList, int index)
		{
			// An index past the end is clamped to Count, so int.MaxValue appends; the overload
			// without an index relies on this.
			destinationList.Insert(Math.Min(index, destinationList.Count), obj);
		}

		public void Move(IDomainObject obj, IDomainObject newCompositionParent, PropertyInfo newCompositionProperty)
		{
			this.Move(obj, newCompositionParent, newCompositionProperty, int.MaxValue);
		}

		public void Move(IDomainObject obj, IDomainObject newCompositionParent, PropertyInfo newCompositionProperty, int index)
		{
			// A composition property holding a list receives the object at the index; a
			// single-valued one is simply set, and the index is ignored.
			if (newCompositionProperty.GetValue(newCompositionParent, null) is IDomainObjectList list)
			{
				this.Move(obj, list, index);
			}
			else
			{
				newCompositionProperty.SetValue(newCompositionParent, obj, null);
			}
		}

		public T GetDomainObject<T>() where T : class, IDomainObject => this.GetDomainObjects<T>().FirstOrDefault();

		public T GetDomainObject<T>(IDomainCatalogFolder folder) where T : class, IDomainObject => this.GetDomainObjects<T>(folder).FirstOrDefault();

		public T GetDomainObject<T>(IDomainRoot root) where T : class, IDomainObject => this.GetDomainObjects<T>(root).FirstOrDefault();

		public T[] GetDomainObjects<T>() where T : class, IDomainObject => this.GetDomainObjects<T>(this.WorkingRoot);

		public T[] GetDomainObjects<T>(IDomainCatalogFolder folder) where T : class, IDomainObject => this.AllObjects((AutomationObject)folder).OfType<T>().ToArray();

		public T[] GetDomainObjects<T>(IDomainRoot root) where T : class, IDomainObject => this.AllObjects((AutomationObject)root).OfType<T>().ToArray();

		/// <summary>
		/// The object at a path of names separated by '\' or '/': an absolute path whose first name is a root of the
		/// solution (the project, a catalog: "/Project/Cell/Robot") from that root, else from the working root, e.g. "\Cell\Robot".
		/// </summary>
		public IDomainObject GetDomainObject(string path)
		{
			// "/Project/Cell/Robot" splits into Project, Cell and Robot; empty parts from doubled
			// or leading separators are dropped.
			var names = (path ?? string.Empty).Split(new[] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries);
			var root = names.Length > 0 ? this.solution.Roots.FirstOrDefault(r => r.Name == names[0]) : null;
			var found = root != null ? this.GetDomainObject(root, string.Join("\\", names.Skip(1))) : null;
			// When the first name matches no root, or the rest of the path does not resolve under
			// that root, the whole path is tried again from the working root, so "\Cell\Robot"
			// resolves there.
			return found ?? this.GetDomainObject(this.WorkingRoot, path);
		}

		public IDomainObject GetDomainObject(IDomainObject reference, string path)
		{
			var current = (AutomationObject)reference;
			foreach (var name in (path ?? string.Empty).Split(new[] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries))
			{
				// ".." steps to the parent; any other name picks the first child with exactly that
				// name, and a non-composite object yields null, which ends the search.
				current = name == ".." ? current?.Parent : (current as AutomationComposite)?.ChildObjects.FirstOrDefault(c => c.Name == name);
				if (current == null)
				{
					return null;
				}
			}

			// An empty path returns the reference itself, when it is a domain object.
			return current as IDomainObject;
		}

		public string GetPath(IDomainObject obj) => this.GetPath(null, obj);

		public string GetPath(IDomainObject reference, IDomainObject obj)
		{
			var names = new List<string>();
			// Collects names walking upward and stops before the reference or any root, so the
			// root's name never appears in the path: a Robot under Cell under the project root
			// gives "\Cell\Robot", or "\Robot" when the reference is Cell.
			for (var current = (AutomationObject)obj; current != null && current != reference && !(current is AutomationRoot); current = current.Parent)
			{
				names.Insert(0, current.Name);
			}

			// An object that is itself a root or the reference gives just "\".
			return "\\" + string.Join("\\", names);
		}

		public IDomainModuleType GetModuleType(string name) => this.DomainModuleTypes.FirstOrDefault(t => t.Name == name);

		public bool IsCatalogObject(IDomainObject obj) => (obj as AutomationObject)?.RootObject is DomainRoot root && root.IsCatalog;

		/// <summary>
		/// Any DomainRoot that is neither a catalog nor a lexicon counts as the project; objects
		/// whose root is not a DomainRoot are neither project nor catalog objects.
		/// </summary>
		public bool IsProjectObject(IDomainObject obj) => (obj as AutomationObject)?.RootObject is DomainRoot root && !root.IsCatalog && !root.IsLexicon;

		public bool IsDescendant(IDomainObject ancestor, IDomainObject obj) => ((AutomationObject)obj).IsDescendantOf((AutomationObject)ancestor);

		/// <summary>
		/// An object is valid while it has a root and either is that root or still reaches it
		/// through its parents.
		/// </summary>
		public bool IsValidObject(IDomainObject obj) => obj is AutomationObject o && o.RootObject != null && (o is AutomationRoot || o.IsDescendantOf(o.RootObject));

		public bool IsOverridden(IDomainObject obj) => false;

		public IEnumerable<IDomainObject> SelectDescendants(IDomainObject context, bool matchSelf) => this.AllObjects((AutomationObject)context).Skip(matchSelf ? 0 : 1).OfType<IDomainObject>();

		public IEnumerable<IDomainObject> SelectChildren(IDomainObject context) => ((context as AutomationComposite)?.ChildObjects ?? Enumerable.Empty<AutomationObject>()).OfType<IDomainObject>();

		/// <summary>
		/// The target of the first reference, or null when the observer refers to nothing.
		/// </summary>
		public IDomainObject GetSubject(IDomainObject observer) => DomainObject.References((AutomationObject)observer).Select(r => r.Value).OfType<IDomainObject>().FirstOrDefault();

		public IDomainModule GetModuleHead(IDomainObject obj)
		{
			// Starts at obj itself, so a module is its own head; returns null when no object up
			// the chain is a module.
			for (var current = obj as AutomationObject; current != null; current = current.Parent)
			{
				if (current is IDomainModule module)
				{
					return module;
				}
			}

			return null;
		}

		/// <summary>The constraints on <paramref name="propertyName"/> of <paramref name="obj"/> that
		/// <paramref name="value"/> breaks (empty when the value may be set).</summary>
		public PropertyConstraintAttribute[] Validate(IDomainObject obj, string propertyName, object value)
		{
			// Non-public properties are included and constraint attributes are inherited; an
			// unknown property name gives an empty array, not an error.
			var property = obj.GetType().GetProperty(propertyName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (property == null)
			{
				return new PropertyConstraintAttribute[0];
			}

			return property.GetCustomAttributes(typeof(PropertyConstraintAttribute), true).Cast<PropertyConstraintAttribute>().Where(c => !c.IsValid(value)).ToArray();
		}

		public IObject CreateObject(Type type) => this.CreateDomainObject(type) as IObject;

		public IObject CreateObject(Type type, string name) => this.CreateDomainObject(type, name) as IObject;

		public IObject CreateObject(Type type, IRoot root) => this.CreateDomainObject(type, (IDomainRoot)root) as IObject;

		public IObject CreateObject(Type type, IRoot root, string name) => this.CreateDomainObject(type, (IDomainRoot)root, name) as IObject;

		/// <summary>
		/// The id is narrowed to int before the lookup, and the first root that finds it wins.
		/// </summary>
		public IObject GetObject(long id) => this.solution.Roots.Select(r => r.Find((int)id)).FirstOrDefault(o => o != null) as IObject;

		public IObject GetObject(string[] path) => this.GetObject(string.Join("\\", path));

		public IObject GetObject(string path) => this.GetDomainObject(path) as IObject;

		public void WriteError(string message) => Trace.TraceError(message);

		public void WriteError(string message, Exception exception) => Trace.TraceError(message + ": " + exception);

		public void WriteInformation(string message) => Trace.TraceInformation(message);

		Type IStoreOwner.ResolveImplementation(Type type)
		{
			// Concrete types resolve to themselves without touching the cache.
			if (!type.IsInterface && !type.IsAbstract)
			{
				return type;
			}

			lock (this.implementations)
			{
				if (!this.implementations.TryGetValue(type, out var implementation))
				{
					// The scan runs under the lock, so concurrent first lookups search only once;
					// a scan that throws caches nothing.
					implementation = FindImplementation(type);
					this.implementations[type] = implementation;
				}

				return implementation;
			}
		}

		void IStoreOwner.CheckWritable(AutomationObject obj)
		{
			if (obj.RootObject is DomainRoot root && root.ReadOnly)
			{
				throw new InvalidOperationException("'" + root.Name + "' is opened read-only.");
			}
		}

		void IStoreOwner.RecordMemento(AutomationObject obj)
		{
			((IStoreOwner)this).CheckWritable(obj);
			var transaction = this.Transactions?.Current;
			// The writable check above runs before these exits, so a read-only root throws even
			// outside a transaction. Nothing is recorded without a transaction, while a replay is
			// running, or for roots. Mementos.Add returns false for an object already seen, so
			// only its first change in a transaction takes a snapshot, and undo returns it to its
			// state from before the whole transaction.
			if (transaction == null || this.Transactions.Replaying || obj is AutomationRoot || !transaction.Mementos.Add(obj))
			{
				return;
			}

			// before holds the state from before the change; after is taken only when undo runs,
			// so redo restores the state the object had just before it was undone.
			var before = obj.Clone();
			AutomationObject after = null;
			transaction.Steps.Add(new KeyValuePair<Action, Action>(
				() =>
				{
					after = obj.Clone();
					obj.RestoreState(before);
				},
				() => obj.RestoreState(after)));
		}

		void IStoreOwner.RecordUndo(Action undo, Action redo)
		{
			var transaction = this.Transactions?.Current;
			// Undo and redo actions run during replay must not record new steps, or replaying
			// would grow the transaction.
			if (transaction != null && !this.Transactions.Replaying)
			{
				transaction.Steps.Add(new KeyValuePair<Action, Action>(undo, redo));
			}
		}

		void IStoreOwner.OnObjectChanged(AutomationObject obj) => this.Collect(this.changed, new[] { obj });

		void IStoreOwner.OnObjectsAdded(IList<AutomationObject> added) => this.Collect(this.created, added);

		/// <summary>Tells every object referring to a removed object that its supplier is gone, then reports the removal.</summary>
		void IStoreOwner.OnObjectsRemoved(IList<AutomationObject> removedObjects)
		{
			var gone = new HashSet<AutomationObject>(removedObjects);
			foreach (var root in this.solution.Roots)
			{
				// Removed objects are skipped as referrers, and Distinct makes each surviving
				// object hear once about each removed supplier, even when it refers to that
				// supplier several times.
				foreach (var obj in root.AllObjects.Where(o => !gone.Contains(o)).ToList())
				{
					foreach (var supplier in DomainObject.References(obj).Select(r => r.Value).Where(gone.Contains).Distinct().ToList())
					{
						obj.NotifySupplierRemoved(supplier);
					}
				}
			}

			this.Collect(this.removed, removedObjects);
		}

		internal IArchive CreateArchive()
		{
			// Throws when the configured type name cannot be loaded; passing true lets the archive
			// type have a non-public parameterless constructor.
			var type = Type.GetType(this.Configuration.ArchiveType, true);
			return (IArchive)Activator.CreateInstance(type, true);
		}

		internal DomainRoot CreateRoot(string name, bool catalog)
		{
			// Create is called on a prototype whose Owner is already set, and the root it returns
			// then gets the Owner and the catalog flag.
			var root = new DomainRoot { Owner = this };
			root = (DomainRoot)root.Create(null, name, InitializeArgs.Default);
			root.Owner = this;
			root.IsCatalog = catalog;
			return root;
		}

		internal void Suspend(Action action)
		{
			// A counter rather than a flag, so nested calls stay suspended until the outermost one
			// ends; finally lowers it again even when the action throws.
			this.suspended++;
			try
			{
				action();
			}
			finally
			{
				this.suspended--;
			}
		}

		private IEnumerable<AutomationObject> AllObjects(AutomationObject start) => start?.SelfAndDescendants() ?? Enumerable.Empty<AutomationObject>();

		private void Collect(List<IDomainObject> target, IEnumerable<AutomationObject> objects)
		{
			if (this.suspended > 0)
			{
				return;
			}

			// Any reported change marks the solution dirty, including one for an object that is
			// already pending.
			this.solution.IsDirty = true;
			foreach (var obj in objects.OfType<IDomainObject>())
			{
				if (!target.Contains(obj))
				{
					target.Add(obj);
				}
			}

			// Outside a transaction every change is announced at once; inside one, the
			// announcement waits for TransactionFinished.
			if (this.Transactions?.Current == null)
			{
				this.Flush();
			}
		}

		private void TransactionFinished(bool committed)
		{
			// The committed flag is not used: the pending changes are flushed in both cases.
			this.Flush();
		}

		private void Flush()
		{
			if (this.created.Count + this.changed.Count + this.removed.Count == 0)
			{
				return;
			}

			// Created and removed go out as collected; changed drops objects that were also
			// created or removed in the batch, so created {A}, changed {A, B}, removed {C} reports
			// changed as {B}. The lists are copied and cleared before the event is raised, so
			// changes a handler makes start a new batch.
			var args = new ObjectStoreChangeEventArgs(this.created.ToList(), this.changed.Except(this.created).Except(this.removed).ToList(), this.removed.ToList());
			this.created.Clear();
			this.changed.Clear();
			this.removed.Clear();
			this.ObjectStoreChanged?.Invoke(this, args);
		}

		private static Type FindImplementation(Type type)
		{
			var candidates = AppDomain.CurrentDomain.GetAssemblies()
				.SelectMany(LoadableTypes)
				.Where(t => IsImplementationOf(t, type))
				.ToList();
			// Creates an instance of every candidate to read its InterfaceType, and prefers the
			// ones that declare exactly the requested type.
			var byInterface = candidates.Where(t => ((AutomationObject)Activator.CreateInstance(t)).InterfaceType == type).ToList();
			var pool = byInterface.Count > 0 ? byInterface : candidates;
			var named = pool.Where(t => "I" + t.Name == type.Name).ToList();
			// One candidate named like the requested type without its leading "I" wins, otherwise
			// the pool must hold exactly one type: for IRobot, Robot and SpecialRobot resolve to
			// Robot, while SpecialRobot and OtherRobot throw.
			if (named.Count == 1 || pool.Count == 1)
			{
				return named.Count == 1 ? named[0] : pool[0];
			}

			throw new InvalidOperationException("No single implementation of '" + type.FullName + "' is loaded (" + pool.Count + " found).");
		}

		// A type whose base or interfaces cannot be loaded (e.g. WPF types under Mono) is no candidate.
		private static bool IsImplementationOf(Type t, Type type)
		{
			try
			{
				// Candidates must be concrete AutomationObject classes that implement or derive
				// from the requested type and have a public parameterless constructor.
				return t.IsClass && !t.IsAbstract && typeof(AutomationObject).IsAssignableFrom(t) && type.IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null;
			}
			catch (Exception e) when (e is NullReferenceException || e is TypeLoadException || e is System.IO.FileNotFoundException)
			{
				return false;
			}
		}

		private static IEnumerable<Type> LoadableTypes(Assembly assembly)
		{
			try
			{
				return assembly.GetTypes();
			}
			catch (ReflectionTypeLoadException e)
			{
				// An assembly that loads only in part still contributes the types that did load;
				// the others appear as null in Types.
				return e.Types.Where(t => t != null);
			}
		}
	}
}
