/*
 * Acts as the top object of a project, catalog or lexicon tree: it has no parent, answers IObject
 * queries about itself, and exposes its children through two named compositions, Contents and
 * SubFolders, held by the AutomationComposite base. The IComposite members look at the children of
 * every composition together, while Add, Insert, AddObject and Move place objects into Contents
 * through AttachChild, which handles undo, list events and notification. Display name, version and
 * content type are the only persistent fields. They are read and written by key in OnReading and
 * OnWriting, and the setters route through SetField so a memento is taken before any change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Syritia.Archive;
using Syritia.Internal.ObjectStore.Data;
using Syritia.Internal.ObjectStore.DomainObjects;
using Syritia.Internal.ObjectStore.Model;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;

namespace Syritia.ObjectStoreImpl.DomainObjects
{
	/// <summary>
	/// Root of a project, a catalog or a lexicon: its top objects (Contents), catalog folders (SubFolders) and the
	/// archive of files kept with it.
	/// </summary>
	[Serializable]
	public class DomainRoot : AutomationRoot, IDomainProject, IDomainCatalog, IProject, ICatalog, ILexicon, IPersistentObject
	{
		[Persistent]
		private string displayName;
		[Persistent]
		private Version version;
		[Persistent]
		private string contentType;

		public DomainRoot()
		{
		}

		public DomainRoot(AutomationRoot root, string name, InitializeArgs args)
			: base(root, name, args)
		{
		}

		public DomainRoot(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent)
			: base(root, container, id, name, index, switches, parent)
		{
		}

		/// <summary>
		/// Contents returns a new wrapper on each access, but that wrapper stores handlers on this
		/// object under the key Contents, so an add and a remove made through different wrappers
		/// still pair up.
		/// </summary>
		public event ListChangedEventHandler ListChanged
		{
			add { this.Contents.ListChanged += value; }
			remove { this.Contents.ListChanged -= value; }
		}

		public bool ReadOnly { get; internal set; }

		public bool IsReadOnly => this.ReadOnly;

		public bool IsCatalog { get; internal set; }

		public bool IsLexicon { get; internal set; }

		/// <summary>Whether the root holds what was copied to the clipboard.</summary>
		public bool IsClipboardObject { get; internal set; }

		public string DisplayName
		{
			// Falls back to Name while no display name is set; assigning null restores the
			// fallback.
			get { return this.displayName ?? this.Name; }
			set { this.SetField(ref this.displayName, value, "DisplayName"); }
		}

		public Version Version
		{
			get { return this.version; }
			set { this.SetField(ref this.version, value, "Version"); }
		}

		/// <summary>
		/// Has no setter here; only OnReading fills it.
		/// </summary>
		public string ContentType => this.contentType;

		public IArchiveFolder CustomFileArchive { get; internal set; }

		/// <summary>
		/// Each call makes a new wrapper that holds no items itself, only a view of the Contents
		/// composition, so creating it repeatedly loses nothing.
		/// </summary>
		public IDomainObjectList<IDomainObject> Contents => new CompositionList<IDomainObject>(this, "Contents");

		public IDomainObjectList<IDomainCatalogFolder> SubFolders => new CompositionList<IDomainCatalogFolder>(this, "SubFolders");

		IDomainObject IDomainObject.Parent => null;

		IComposite IObject.Parent => null;

		long IObject.Id => this.Id;

		IRoot IObject.Root => this;

		bool IObject.IsCatalogObject => this.IsCatalog;

		string IObject.Path => this.Name;

		IList<IProperty> IObject.Properties => new List<IProperty>();

		string IPersistentObject.TypeInfo => typeof(DomainRoot).FullName + ", Syritia.ObjectStoreImpl";

		IList<IObject> IComposite.Children => this.ChildObjects.OfType<IObject>().ToList();

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => this.ChildObjects.OfType<IObject>().GetEnumerator();

		IEnumerator<IObject> IEnumerable<IObject>.GetEnumerator() => this.ChildObjects.OfType<IObject>().GetEnumerator();

		/// <summary>
		/// Counts the children of all compositions, so folders in SubFolders are counted along with
		/// Contents.
		/// </summary>
		int IComposite.Count => this.ChildObjects.Count();

		IObject IComposite.this[string name] => this.ChildObjects.OfType<IObject>().FirstOrDefault(o => o.Name == name);

		public bool Contains(string name) => this.ChildObjects.Any(o => o.Name == name);

		IObject IComposite.Add(IObject child)
		{
			// int.MaxValue appends, since AttachChild clamps the index to the list length.
			this.AttachChild("Contents", (AutomationObject)child, int.MaxValue, true);
			return child;
		}

		void IComposite.Insert(int index, IObject child) => this.AttachChild("Contents", (AutomationObject)child, index, true);

		void IComposite.Remove(IObject child) => this.DetachChild((AutomationObject)child);

		bool IComposite.HasChildren() => this.ChildObjects.Any();

		/// <summary>A project or catalog holds no dynamic properties of its own, only child objects.</summary>
		bool IComposite.ContainsProperty(string name) => false;

		IProperty IComposite.CreateProperty(string name, object value) => throw new NotSupportedException("A project or catalog holds no dynamic properties.");

		/// <summary>
		/// The position is within the children of all compositions taken in order, not within
		/// Contents alone, and is -1 when the object is not a direct child.
		/// </summary>
		public int IndexOf(IObject child) => this.ChildObjects.ToList().IndexOf(child as AutomationObject);

		public bool CanAdd(Type type, string compositionName) => !this.ReadOnly;

		/// <summary>
		/// Only direct children can be removed, and only while the root is writable.
		/// </summary>
		public bool CanRemove(IObject child, string compositionName) => !this.ReadOnly && this.IndexOf(child) >= 0;

		/// <summary>An object can move to a writable composite that is neither the object itself nor below it.</summary>
		public bool CanMove(IObject child, IComposite newParent, int index, string compositionName)
		{
			// The descendant check stops a move that would place an object inside its own subtree.
			return this.CanRemove(child, compositionName) && !newParent.Root.ReadOnly && newParent != child && !newParent.IsDescendant(child);
		}

		public void Move(IObject child, IComposite newParent, int index)
		{
			((DomainRoot)newParent).AttachChild("Contents", (AutomationObject)child, index, true);
		}

		public IEnumerable<T> GetChildren<T>() where T : class => this.ChildObjects.OfType<T>();

		public T GetFirstChild<T>() where T : class => this.ChildObjects.OfType<T>().FirstOrDefault();

		public IEnumerable<T> Select<T>() where T : class => this.Select<T>(true);

		public IEnumerable<T> Select<T>(bool recursive) where T : class => recursive ? this.AllObjects.OfType<T>() : this.GetChildren<T>();

		IFolder IFolder.AddFolder() => this.AddFolder(null);

		public IFolder AddFolder(string name)
		{
			// A null name falls back to Folder; the folder is created through the list's AddNew
			// and appended to SubFolders.
			return this.SubFolders.AddNew(name ?? "Folder") as IFolder;
		}

		public IObject AddNew(Type type, string name) => this.AddObject(type, name) as IObject;

		public Syritia.ObjectStore.IObjectManager ObjectManager => this.Store?.ObjectManager;

		internal AutomationObject AddObject(Type type, string name)
		{
			// The object is created through CreateObject and then appended to Contents with
			// notification on, so listeners see its whole subtree as added.
			var obj = this.CreateObject(type, name);
			this.AttachChild("Contents", obj, int.MaxValue, true);
			return obj;
		}

		/// <summary>
		/// A root has no ancestors, so it is never a descendant of anything.
		/// </summary>
		bool IObject.IsDescendant(IObject ancestor) => false;

		IList<IObject> IObject.GetCustomers() => new List<IObject>();

		IList<IObject> IObject.GetCustomers(Type type) => new List<IObject>();

		public override AutomationObject Clone() => throw new NotSupportedException("A root cannot be cloned.");

		public override AutomationObject Create(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent)
		{
			return new DomainRoot(root, container, id, name, index, switches, parent);
		}

		public override AutomationObject Create(AutomationObject original, AutomationComposite parent, CopyArguments args) => throw new NotSupportedException("A root cannot be copied.");

		public override AutomationObject Create(AutomationRoot root, string name, InitializeArgs args) => new DomainRoot(root, name, args);

		public override void Remove()
		{
		}

		protected override void OnReading(IFieldReader reader)
		{
			// The base fields are read first, and the keys must match the ones OnWriting uses.
			base.OnReading(reader);
			this.displayName = reader.ReadValue<string>("displayName");
			this.version = reader.ReadValue<Version>("version");
			this.contentType = reader.ReadValue<string>("contentType");
		}

		protected override void OnWriting(IFieldWriter writer)
		{
			base.OnWriting(writer);
			writer.Write("displayName", this.displayName);
			writer.Write("version", this.version);
			writer.Write("contentType", this.contentType);
		}

		private void SetField<T>(ref T field, T value, string propertyName)
		{
			// Equal values return early, so no memento is taken and no PropertyChanged is raised.
			if (!EqualityComparer<T>.Default.Equals(field, value))
			{
				// The memento is taken before the assignment so that it captures the old value.
				this.CreateMemento();
				field = value;
				this.OnPropertyChanged(propertyName);
			}
		}
	}
}
