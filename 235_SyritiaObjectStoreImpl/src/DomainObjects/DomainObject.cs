/*
 * Serves as the base of domain objects. Fields change through SetField, SetSupplier or the
 * dynamic-property setters, and each of these skips equal values, calls CreateMemento before the
 * change and raises PropertyChanged after it. Dynamic properties live in a name-to-value
 * dictionary and are persisted under keys prefixed with "~". The explicit IComposite members
 * present composition children first and then the dynamic properties, each wrapped as a
 * VirtualProperty. The objects that refer to this one are found by scanning every object of the
 * root and reflecting over its ObjectReference and ObjectReferenceList fields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Syritia.Internal.ObjectStore.Data;
using Syritia.Internal.ObjectStore.Model;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;

namespace Syritia.Internal.ObjectStore.DomainObjects
{
	/// <summary>
	/// Base of the generated domain classes: change-notifying fields, compositions, associations and
	/// dynamic (virtual) properties.
	/// </summary>
	[Serializable]
	public abstract class DomainObject : AutomationComposite, IDomainObject, IPersistentObject, IComposite
	{
		/// <summary>
		/// Key prefix for persisted dynamic properties. The bare prefix holds the list of names.
		/// </summary>
		private const string VirtualPropertyPrefix = "~";
		/// <summary>
		/// Maps each name to its value of any type. A null value counts as a present property.
		/// </summary>
		private Dictionary<string, object> virtualProperties = new Dictionary<string, object>();

		protected DomainObject()
		{
		}

		protected DomainObject(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent)
			: base(root, container, id, name, index, switches, parent)
		{
		}

		protected DomainObject(AutomationRoot root, string name, InitializeArgs args)
			: base(root, name, args)
		{
		}

		protected DomainObject(DomainObject original, AutomationComposite parent, CopyArguments args)
			: base(original, parent, args)
		{
			// Each copy gets its own dictionary, so adding or deleting properties on it leaves the
			// original untouched. The values themselves are shared.
			this.virtualProperties = new Dictionary<string, object>(original.virtualProperties);
			// Only a copy made through CopyArguments remembers its source. The plain copy below
			// leaves Subject null.
			this.Subject = original;
		}

		protected DomainObject(DomainObject original)
			: base(original)
		{
			this.virtualProperties = new Dictionary<string, object>(original.virtualProperties);
		}

		protected DomainObject(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		IDomainObject IDomainObject.Parent => this.Parent as IDomainObject;

		/// <summary>Raised when a child is added to or removed from one of the object's compositions.</summary>
		event System.ComponentModel.ListChangedEventHandler IComposite.ListChanged
		{
			add
			{
				// One handler is subscribed to the entry of every composition. Combining with a
				// missing (null) handler just starts the chain.
				foreach (var composition in this.Compositions)
				{
					this.ListChangedHandlers.TryGetValue(composition.Key, out var handler);
					this.ListChangedHandlers[composition.Key] = handler + value;
				}
			}

			remove
			{
				foreach (var composition in this.Compositions)
				{
					// Compositions without an entry are skipped. Removing a handler that was never
					// added leaves the chain as it was.
					if (this.ListChangedHandlers.TryGetValue(composition.Key, out var handler))
					{
						this.ListChangedHandlers[composition.Key] = handler - value;
					}
				}
			}
		}

		IComposite IObject.Parent => this.Parent as IComposite;

		long IObject.Id => this.Id;

		IRoot IObject.Root => this.RootObject as IRoot;

		/// <summary>The names from the root down to this object, separated by '/'.</summary>
		string IObject.Path => this.Parent is IObject parent ? parent.Path + "/" + this.Name : this.Name;

		/// <summary>The dynamic properties of the object.</summary>
		IList<IProperty> IObject.Properties => this.virtualProperties.Keys.Select(name => (IProperty)new VirtualProperty(this, name)).ToList();

		/// <summary>The child objects of all compositions, then the dynamic properties.</summary>
		IList<IObject> IComposite.Children => this.ChildObjects.OfType<IObject>().Concat(((IObject)this).Properties.OfType<IObject>()).ToList();

		int IComposite.Count => ((IComposite)this).Children.Count;

		/// <summary>A child object or a dynamic property of that name.</summary>
		IObject IComposite.this[string name] => ((IComposite)this).Children.FirstOrDefault(o => o.Name == name);

		IEnumerator<IObject> IEnumerable<IObject>.GetEnumerator() => ((IComposite)this).Children.GetEnumerator();

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => ((IComposite)this).Children.GetEnumerator();

		bool IObject.IsDescendant(IObject ancestor) => ancestor is AutomationObject automationObject && this.IsDescendantOf(automationObject);

		/// <summary>The objects whose associations refer to this object.</summary>
		IList<IObject> IObject.GetCustomers() => this.FindConsumers(null).OfType<IObject>().ToList();

		IList<IObject> IObject.GetCustomers(Type type) => this.FindConsumers(null).OfType<IObject>().Where(type.IsInstanceOfType).ToList();

		bool IComposite.Contains(string name) => ((IComposite)this)[name] != null;

		/// <summary>Adds the child to the composition it belongs to (its composition name).</summary>
		IObject IComposite.Add(IObject child)
		{
			this.Add((AutomationObject)child);
			return child;
		}

		void IComposite.Insert(int index, IObject child)
		{
			var automationObject = (AutomationObject)child;
			// The child goes into the composition named by its own CompositionName, at the given
			// index.
			this.AttachChild(automationObject.CompositionName, automationObject, index, true);
		}

		/// <summary>Detaches a child object; a dynamic property (the indexer hands those out too) is deleted.</summary>
		void IComposite.Remove(IObject child)
		{
			if (child is VirtualProperty property)
			{
				this.DeleteProperty(property.Name);
				return;
			}

			this.DetachChild((AutomationObject)child);
		}

		bool IComposite.HasChildren() => ((IComposite)this).Count > 0;

		int IComposite.IndexOf(IObject child) => ((IComposite)this).Children.IndexOf(child);

		private bool IsRootReadOnly => (this.RootObject as IRoot)?.ReadOnly ?? false;

		/// <summary>
		/// Only the root's read-only flag is checked, so type and compositionName play no part. A
		/// composite without a root is treated as writable.
		/// </summary>
		bool IComposite.CanAdd(Type type, string compositionName) => !this.IsRootReadOnly;

		/// <summary>
		/// The child must be among the current children, and the root must be writable.
		/// </summary>
		bool IComposite.CanRemove(IObject child, string compositionName) => !this.IsRootReadOnly && ((IComposite)this).IndexOf(child) >= 0;

		/// <summary>An object can move to a writable composite that is neither the object itself nor below it.</summary>
		bool IComposite.CanMove(IObject child, IComposite newParent, int index, string compositionName)
		{
			// A move is refused into a read-only root, onto the child itself, or below the child.
			// For example, moving a folder into its own subfolder fails the IsDescendant check.
			return ((IComposite)this).CanRemove(child, compositionName) && !newParent.Root.ReadOnly && newParent != child && !newParent.IsDescendant(child);
		}

		void IComposite.Move(IObject child, IComposite newParent, int index)
		{
			// The object goes under the same composition name in the new parent.
			var automationObject = (AutomationObject)child;
			((AutomationComposite)newParent).AttachChild(automationObject.CompositionName, automationObject, index, true);
		}

		IEnumerable<T> IComposite.GetChildren<T>() => ((IComposite)this).Children.OfType<T>();

		T IComposite.GetFirstChild<T>() => ((IComposite)this).Children.OfType<T>().FirstOrDefault();

		IEnumerable<T> IComposite.Select<T>() => ((IComposite)this).Select<T>(true);

		/// <summary>
		/// The recursive search skips this object itself. The flat search looks only at direct
		/// children and dynamic properties.
		/// </summary>
		IEnumerable<T> IComposite.Select<T>(bool recursive) => recursive ? this.SelfAndDescendants().Skip(1).OfType<T>() : ((IComposite)this).GetChildren<T>();

		string IPersistentObject.TypeInfo => this.GetType().AssemblyQualifiedName;

		/// <summary>
		/// True only when the root is a DomainRoot flagged as a catalog.
		/// </summary>
		public bool IsCatalogObject => this.RootObject is Syritia.ObjectStoreImpl.DomainObjects.DomainRoot root && root.IsCatalog;

		/// <summary>The project or catalog the object belongs to.</summary>
		public IDomainRoot Root => this.RootObject as IDomainRoot;

		/// <summary>The object this one was copied from (for instance a catalog element), null for an object created new or loaded.</summary>
		public DomainObject Subject { get; }

		public T GetPropertyValue<T>(string name)
		{
			return this.GetVirtualProperty<T>(name);
		}

		public bool ContainsProperty(string name)
		{
			return this.virtualProperties.ContainsKey(name);
		}

		public IProperty GetProperty(string name)
		{
			// A new wrapper is built on every call, and a missing name gives null.
			return this.ContainsProperty(name) ? new VirtualProperty(this, name) : null;
		}

		public IProperty CreateProperty(string name, object value)
		{
			// Setting a value equal to the existing one changes nothing and raises no event, but a
			// wrapper is still returned.
			this.SetVirtualProperty(name, value);
			return new VirtualProperty(this, name);
		}

		public void DeleteProperty(string name)
		{
			if (this.virtualProperties.ContainsKey(name))
			{
				// A missing name is ignored. Otherwise the memento is taken before the entry goes,
				// then PropertyChanged is raised with the property's name.
				this.CreateMemento();
				this.virtualProperties.Remove(name);
				this.OnPropertyChanged(name);
			}
		}

		public T GetVirtualProperty<T>(string name)
		{
			// A missing name or a value of another type gives default(T). A stored int 5 read as
			// long gives 0, because a boxed int is not a long.
			return this.virtualProperties.TryGetValue(name, out var value) && value is T typed ? typed : default(T);
		}

		public void SetVirtualProperty<T>(string name, T value)
		{
			// object.Equals decides equality, so a new name is always added, even with a null
			// value.
			if (this.virtualProperties.TryGetValue(name, out var old) && Equals(old, value))
			{
				return;
			}

			this.CreateMemento();
			this.virtualProperties[name] = value;
			this.OnPropertyChanged(name);
		}

		public T SelectSingleObject<T>(string path) where T : class
		{
			// Gives null when there is no store, or when the object found is not a T.
			return (this.ObjectStore?.DomainObjectManager.GetDomainObject(this, path)) as T;
		}

		/// <summary>
		/// Only the base data is written. The deserializing constructor therefore starts with an
		/// empty property dictionary.
		/// </summary>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
		}

		protected void SetField<T>(string propertyName, ref T field, T value)
		{
			// EqualityComparer<T>.Default is used, so equal values raise no event and take no
			// memento.
			if (EqualityComparer<T>.Default.Equals(field, value))
			{
				return;
			}

			this.CreateMemento();
			field = value;
			this.OnPropertyChanged(propertyName);
		}

		/// <summary>The initial value of a field of an object created new.</summary>
		protected T SetDefaultValue<T>(T value)
		{
			return value;
		}

		protected T GetField<T>(T value)
		{
			return value;
		}

		/// <summary>A copy of a field value that is not shared with the original (serializable reference values are deep-copied).</summary>
		protected T CloneField<T>(T value)
		{
			// Nulls, value types, strings and non-serializable objects are returned unchanged.
			// Others are deep-copied by a BinaryFormatter round trip, which throws if anything in
			// the graph cannot be serialized.
			if (value == null || value.GetType().IsValueType || value is string || !value.GetType().IsSerializable)
			{
				return value;
			}

			using (var stream = new MemoryStream())
			{
				var formatter = new BinaryFormatter();
				formatter.Serialize(stream, value);
				stream.Position = 0;
				return (T)formatter.Deserialize(stream);
			}
		}

		protected T GetSupplier<T>(ObjectReference reference) where T : class
		{
			// A null reference, or a target that is not a T, gives null.
			return reference?.Target as T;
		}

		protected void SetSupplier<T>(string propertyName, ref ObjectReference reference, T value) where T : class
		{
			// Targets are compared by reference. Setting the current target again is a no-op.
			if (reference?.Target == (object)value)
			{
				return;
			}

			this.CreateMemento();
			// Null clears the reference. Otherwise a new ObjectReference from this object to the
			// value replaces the old one.
			reference = value == null ? null : new ObjectReference(this, (AutomationObject)(object)value);
			this.OnPropertyChanged(propertyName);
		}

		/// <summary>The object whose association <paramref name="associationName"/> refers to this object.</summary>
		protected T GetConsumer<T>(string associationName) where T : class
		{
			// The consumer holds the reference under its own list's name, which the property's
			// association attribute names (e.g. a controller's Team is in the team's Controllers).
			string oppositeName = this.OppositeName(associationName);
			// The association's own name is tried first. The opposite name is tried only when
			// nothing matched.
			return this.FindConsumers(associationName).OfType<T>().FirstOrDefault()
				?? (oppositeName == null ? null : this.FindConsumers(oppositeName).OfType<T>().FirstOrDefault());
		}

		private string OppositeName(string associationName)
		{
			// The property is looked up by name on each interface of the runtime type. The first
			// AssociationAttribute with a non-empty OppositeName supplies the result, and null
			// comes back when there is none.
			var attribute = this.GetType().GetInterfaces()
				.Select(i => i.GetProperty(associationName))
				.Where(p => p != null)
				.SelectMany(p => p.GetCustomAttributes(typeof(AssociationAttribute), true).OfType<AssociationAttribute>())
				.FirstOrDefault(a => !string.IsNullOrEmpty(a.OppositeName));
			return attribute?.OppositeName;
		}

		protected IEnumerable<T> GetConsumers<T>()
		{
			// Every object in the root that refers to this one through any field.
			return this.FindConsumers(null).OfType<T>();
		}

		protected override void SetState(AutomationObject original)
		{
			base.SetState(original);
			if (original is DomainObject domainObject)
			{
				// The restored state gets its own dictionary copied from the original. The values
				// are shared.
				this.virtualProperties = new Dictionary<string, object>(domainObject.virtualProperties);
			}
		}

		protected override void OnReading(IFieldReader reader)
		{
			base.OnReading(reader);
			// When the reader gives null for the name list, no dynamic properties are read.
			// Entries already present are kept, and the names that are read overwrite them.
			var names = reader.ReadValue<string[]>(VirtualPropertyPrefix);
			if (names != null)
			{
				foreach (var name in names)
				{
					this.virtualProperties[name] = reader.ReadValue<object>(VirtualPropertyPrefix + name);
				}
			}
		}

		protected override void OnWriting(IFieldWriter writer)
		{
			base.OnWriting(writer);
			// Nothing is written when there are no properties. For "Color" and "Weight", the keys
			// are "~" with both names, then "~Color" and "~Weight".
			if (this.virtualProperties.Count > 0)
			{
				writer.Write(VirtualPropertyPrefix, this.virtualProperties.Keys.ToArray());
				foreach (var property in this.virtualProperties)
				{
					writer.Write(VirtualPropertyPrefix + property.Key, property.Value);
				}
			}
		}

		private IEnumerable<AutomationObject> FindConsumers(string associationName)
		{
			// An object outside any root has no consumers.
			var root = this.RootObject;
			if (root == null)
			{
				yield break;
			}

			// Every object of the root is checked lazily, and this object itself is skipped. The
			// cost grows with the number of objects times their fields.
			foreach (var candidate in root.AllObjects)
			{
				if (candidate != this && ReferencesTo(candidate, this, associationName))
				{
					yield return candidate;
				}
			}
		}

		internal static IEnumerable<KeyValuePair<string, AutomationObject>> References(AutomationObject obj)
		{
			// The runtime type is walked up to DomainObject, which is excluded, taking each
			// level's declared fields of any visibility. Fields of DomainObject and its bases are
			// never reported.
			for (var type = obj.GetType(); type != null && type != typeof(DomainObject); type = type.BaseType)
			{
				foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly))
				{
					// Leading underscores are dropped, so a field "_team" is reported as "team".
					// Association names are matched against this form.
					var name = field.Name.TrimStart('_');
					var value = field.GetValue(obj);
					// A reference without a target is skipped.
					if (value is ObjectReference reference && reference.Target != null)
					{
						yield return new KeyValuePair<string, AutomationObject>(name, reference.Target);
					}
					else if (value is ObjectReferenceList list)
					{
						// A list gives one pair per target, all under the list field's name.
						foreach (var target in list.Targets)
						{
							yield return new KeyValuePair<string, AutomationObject>(name, target);
						}
					}
				}
			}
		}

		private static bool ReferencesTo(AutomationObject candidate, AutomationObject target, string associationName)
		{
			// A null association name accepts a reference from any field. Otherwise the field name
			// must match exactly.
			return References(candidate).Any(r => r.Value == target && (associationName == null || r.Key == associationName));
		}

		/// <summary>A dynamic property; as a store object it is a child of its owner.</summary>
		private sealed class VirtualProperty : IProperty, IObject
		{
			/// <summary>
			/// The wrapper holds no value of its own. Every read and write goes to the owner's
			/// dictionary by name.
			/// </summary>
			private readonly DomainObject owner;

			internal VirtualProperty(DomainObject owner, string name)
			{
				this.owner = owner;
				this.Name = name;
			}

			public string Name { get; }

			public string DisplayName => this.Name;

			public string Unit => null;

			/// <summary>
			/// This is the runtime type of the current value, and object when the value is null or
			/// missing.
			/// </summary>
			public Type ValueType => this.Value?.GetType() ?? typeof(object);

			public object Value
			{
				get { return this.owner.GetVirtualProperty<object>(this.Name); }
				set { this.owner.SetVirtualProperty(this.Name, value); }
			}

			event System.ComponentModel.PropertyChangedEventHandler System.ComponentModel.INotifyPropertyChanged.PropertyChanged
			{
				// Handlers go onto the owner's event, so they hear every property change of the
				// owner, not just this one.
				add { this.owner.PropertyChanged += value; }
				remove { this.owner.PropertyChanged -= value; }
			}

			/// <summary>
			/// A dynamic property has no store identity, so its Id is 0.
			/// </summary>
			long IObject.Id => 0;

			IComposite IObject.Parent => this.owner;

			IRoot IObject.Root => ((IObject)this.owner).Root;

			Type IObject.InterfaceType => typeof(IProperty);

			bool IObject.IsCatalogObject => this.owner.IsCatalogObject;

			string IObject.Path => ((IObject)this.owner).Path + "/" + this.Name;

			IList<IProperty> IObject.Properties => new List<IProperty>();

			public void Remove() => this.owner.DeleteProperty(this.Name);

			/// <summary>
			/// True for the owner and for everything the owner lies below.
			/// </summary>
			bool IObject.IsDescendant(IObject ancestor) => ancestor == this.owner || ((IObject)this.owner).IsDescendant(ancestor);

			/// <summary>
			/// Nothing can refer to a dynamic property, so the list is always empty.
			/// </summary>
			IList<IObject> IObject.GetCustomers() => new List<IObject>();

			IList<IObject> IObject.GetCustomers(Type type) => new List<IObject>();
		}
	}
}
