using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.Serialization;
using Syritia.Internal.ObjectStore.Data;
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;

namespace Syritia.Internal.ObjectStore.Model
{
	/// <summary>
	/// Base of every object of a store: identity (root, parent, id, name) and the hooks the generated
	/// domain classes override to copy, store, load and unlink their own fields.
	/// </summary>
	[Serializable]
	public abstract class AutomationObject : ISerializable, INotifyPropertyChanged
	{
		private string name;

		/// <summary>Serialization constructor; the instance only serves as factory.</summary>
		protected AutomationObject()
		{
		}

		/// <summary>Blank activation while loading; the fields are read afterwards.</summary>
		protected AutomationObject(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent)
		{
			this.RootObject = root ?? this as AutomationRoot;
			this.Parent = parent;
			this.Id = id;
			this.name = name;
			this.Index = index;
			this.Switches = switches;
			this.RootObject?.Register(this);
		}

		/// <summary>Creation of a new object.</summary>
		protected AutomationObject(AutomationRoot root, string name, InitializeArgs args)
		{
			this.RootObject = root ?? this as AutomationRoot;
			this.Id = this.RootObject?.NextId() ?? 0;
			this.name = name;
			this.RootObject?.Register(this);
		}

		/// <summary>Copy of <paramref name="original"/> into the tree of <paramref name="parent"/> (or the copy's target root).</summary>
		protected AutomationObject(AutomationObject original, AutomationComposite parent, CopyArguments args)
		{
			this.RootObject = parent?.RootObject ?? args.TargetRoot;
			this.Id = this.RootObject.NextId();
			this.name = original.name;
			this.Switches = original.Switches;
			this.RootObject.Register(this);
			args.Map(original, this);
		}

		/// <summary>Clone: a detached snapshot of the state of <paramref name="original"/> (used for undo).</summary>
		protected AutomationObject(AutomationObject original)
		{
			this.RootObject = original.RootObject;
			this.Id = original.Id;
			this.name = original.name;
			this.IsSnapshot = true;
		}

		protected AutomationObject(SerializationInfo info, StreamingContext context)
		{
			this.name = info.GetString("Name");
		}

		public event PropertyChangedEventHandler PropertyChanged;

		public event EventHandler<ObjectChangedEventArgs> ObjectChanged;

		/// <summary>Raised before the object is changed (once its state is recorded for undo).</summary>
		public event EventHandler<ObjectChangedEventArgs> ObjectChanging;

		public int Id { get; internal set; }

		public int Index { get; internal set; }

		public short Switches { get; internal set; }

		public AutomationComposite Parent { get; internal set; }

		public IObjectStore ObjectStore => this.RootObject?.Store;

		public virtual string Name
		{
			get { return this.name; }
			set
			{
				if (this.name == value)
				{
					return;
				}

				this.CreateMemento();
				this.name = value;
				this.OnPropertyChanged("Name");
			}
		}

		public virtual Type InterfaceType => this.GetType();

		internal AutomationRoot RootObject { get; set; }

		internal string CompositionName { get; set; }

		internal bool IsSnapshot { get; }

		public abstract AutomationObject Clone();

		public abstract AutomationObject Create(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent);

		public abstract AutomationObject Create(AutomationObject original, AutomationComposite parent, CopyArguments args);

		public abstract AutomationObject Create(AutomationRoot root, string name, InitializeArgs args);

		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("Name", this.name);
		}

		/// <summary>Removes the object (with its children) from its parent.</summary>
		public virtual void Remove()
		{
			this.Parent?.DetachChild(this);
		}

		public override string ToString()
		{
			return this.name;
		}

		public string ToString(CultureInfo culture) => this.ToString(false, culture);

		public string ToString(bool fullName) => this.ToString(fullName, CultureInfo.CurrentCulture);

		/// <summary>The name, or with <paramref name="fullName"/> the path of names from the root down to this object.</summary>
		public string ToString(bool fullName, CultureInfo culture)
		{
			if (!fullName)
			{
				return this.ToString();
			}

			var names = new List<string>();
			for (AutomationObject current = this; current != null; current = current.Parent)
			{
				names.Insert(0, current.Name);
			}

			return string.Join("/", names);
		}

		internal Dictionary<string, ListChangedEventHandler> ListChangedHandlers { get; } = new Dictionary<string, ListChangedEventHandler>();

		internal void RaiseListChanged(string listName, ListChangedType type, int index)
		{
			if (this.ListChangedHandlers.TryGetValue(listName, out var handler))
			{
				handler?.Invoke(this, new ListChangedEventArgs(type, index));
			}
		}

		internal void NotifyChanged(string propertyName) => this.OnPropertyChanged(propertyName);

		internal void ReadFields(IFieldReader reader) => this.OnReading(reader);

		internal void WriteFields(IFieldWriter writer) => this.OnWriting(writer);

		internal void RestoreState(AutomationObject snapshot) => this.SetState(snapshot);

		internal void NotifyRemoved(AutomationComposite formerParent) => this.OnRemoved(formerParent);

		internal void NotifyAdded(AutomationComposite parent) => this.OnAdded(parent);

		internal void NotifySupplierRemoved(AutomationObject supplier) => this.OnSupplierRemoved(supplier);

		internal void ResolveReferences(AutomationObject copyRoot, AutomationObject originalRoot, AutomationObject original) => this.OnResolveReferences(copyRoot, originalRoot, original);

		internal virtual IEnumerable<AutomationObject> SelfAndDescendants()
		{
			yield return this;
		}

		internal bool IsDescendantOf(AutomationObject ancestor)
		{
			for (var current = this.Parent; current != null; current = current.Parent)
			{
				if (current == ancestor)
				{
					return true;
				}
			}

			return false;
		}

		protected virtual void SetState(AutomationObject original)
		{
			if (this.name != original.name)
			{
				this.name = original.name;
				this.OnPropertyChanged("Name");
			}
		}

		protected virtual void OnReading(IFieldReader reader)
		{
		}

		protected virtual void OnWriting(IFieldWriter writer)
		{
		}

		protected virtual void OnAdded(AutomationComposite parent)
		{
		}

		/// <summary>Called on each object of a removed subtree; <paramref name="obj"/> is the former parent of the subtree.</summary>
		protected virtual void OnRemoved(AutomationComposite obj)
		{
		}

		/// <summary>Called when an object this one refers to is removed.</summary>
		protected virtual void OnSupplierRemoved(AutomationObject obj)
		{
		}

		/// <summary>Called on each copy after a tree was copied, to point references into the copied tree.</summary>
		protected virtual void OnResolveReferences(AutomationObject copyRoot, AutomationObject originalRoot, AutomationObject original)
		{
		}

		/// <summary>Records the current state for undo before a change, once per transaction.</summary>
		protected void CreateMemento()
		{
			if (!this.IsSnapshot)
			{
				this.ObjectChanging?.Invoke(this, new ObjectChangedEventArgs(AlterationType.Alteration, null));
				this.RootObject?.Owner?.RecordMemento(this);
			}
		}

		protected void OnPropertyChanged(string propertyName)
		{
			if (this.IsSnapshot)
			{
				return;
			}

			this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
			this.ObjectChanged?.Invoke(this, new ObjectChangedEventArgs(AlterationType.Alteration, propertyName));
			this.RootObject?.Owner?.OnObjectChanged(this);
		}
	}
}
