/*
 * Defines a named object that links two other named domain objects, a Source and a Sink, and
 * carries a string ConnectionId. The two ends are held as ObjectReference values rather than
 * directly. Getters resolve them through GetSupplier, setters go through SetSupplier, and static
 * ObjectReference helpers clone, read, write, resolve and release them. When a referenced object
 * is removed, OnSupplierRemoved clears the matching end. After a copy, OnResolveReferences
 * rebuilds both ends from the original relative to the copy and original roots.
 */
using System;
using System.Drawing.Design;
using System.Runtime.Serialization;
using Syritia.Internal.ObjectStore.Data;
using Syritia.Internal.ObjectStore.DomainObjects;
using Syritia.Internal.ObjectStore.Model;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms;
using Syritia.ObjectStore;
using Syritia.Atom;

namespace BelneVel.Atoms
{
	/// <summary>
	/// Implementation of <see cref="IDomainObjectConnection"/>.
	/// </summary>
	[Serializable()]
	public class DomainObjectConnection : NamedDomainObject, ISerializable, IDomainObjectConnection
	{
		#region Persistent fields
		/// <summary>
		/// Holds the reference, not the object itself; read Sink to get the resolved
		/// INamedDomainObject.
		/// </summary>
		[Persistent()]
		private ObjectReference _Sink;
		[Persistent()]
		private ObjectReference _Source;
		[Persistent()]
		private string _ConnectionId;
		#endregion

		#region Constructors
		/// <summary>
		/// Serialization constructor.
		/// </summary>
		public DomainObjectConnection() { }
		/// <summary>
		/// Constructor used for initial blank activation.
		/// </summary>
		public DomainObjectConnection(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent) : base(root, container, id, name, index, switches, parent) { }
		/// <summary>
		/// Constructor used for normal creation.
		/// </summary>
		public DomainObjectConnection(AutomationRoot root, string name, InitializeArgs args) : base(root, name, args) { }
		/// <summary>
		/// Constructor used for copy
		/// </summary>
		public DomainObjectConnection(DomainObjectConnection original, AutomationComposite parent, Syritia.Internal.ObjectStore.Model.CopyArguments args) : base(original, parent, args)
		{
			this.SetState(original);
		}
		/// <summary>
		/// Constructor used for clone
		/// </summary>
		public DomainObjectConnection(DomainObjectConnection original) : base(original)
		{
			// Overload resolution picks the private SetState(DomainObjectConnection), which copies
			// Sink, Source and ConnectionId.
			SetState(original);
		}
		/// <summary>
		/// Constructor used for deserialization.
		/// </summary>
		public DomainObjectConnection(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			// The as cast makes a stored value of another type read back as null rather than
			// throwing.
			this._Sink = info.GetValue("_Sink", typeof(ObjectReference)) as ObjectReference;
			this._Source = info.GetValue("_Source", typeof(ObjectReference)) as ObjectReference;
			this._ConnectionId = (string)info.GetString("_ConnectionId");
		}
		#endregion

		#region Properties
		public virtual INamedDomainObject Sink
		{
			get { return GetSupplier<INamedDomainObject>(_Sink); }
			set { SetSupplier<INamedDomainObject>("Sink", ref this._Sink, value); }
		}

		public virtual INamedDomainObject Source
		{
			get { return GetSupplier<INamedDomainObject>(_Source); }
			set { SetSupplier<INamedDomainObject>("Source", ref this._Source, value); }
		}

		public virtual string ConnectionId
		{
			get { return this._ConnectionId; }
			set { SetField<string>("ConnectionId", ref this._ConnectionId, value); }
		}
		#endregion

		#region Methods
		public override Type InterfaceType
		{
			get { return typeof(IDomainObjectConnection); }
		}

		public override AutomationObject Clone()
		{
			return new DomainObjectConnection(this);
		}

		protected override void SetState(AutomationObject original)
		{
			base.SetState(original);
			// Callers must pass a DomainObjectConnection, because the as cast gives null for any
			// other type and the private overload dereferences it.
			SetState(original as DomainObjectConnection);
		}

		private void SetState(DomainObjectConnection original)
		{
			if (_Sink != original._Sink)
			{
				// Goes through ObjectReference.Clone with this as an argument instead of storing
				// the original's reference object. A change is raised only when the two references
				// differ by !=.
				this._Sink = ObjectReference.Clone(original._Sink, this);
				OnPropertyChanged("Sink");
			}
			if (_Source != original._Source)
			{
				this._Source = ObjectReference.Clone(original._Source, this);
				OnPropertyChanged("Source");
			}
			if (_ConnectionId != original._ConnectionId)
			{
				this._ConnectionId = original._ConnectionId;
				OnPropertyChanged("ConnectionId");
			}
		}
		#endregion

		#region Factory Methods
		public override AutomationObject Create(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent)
		{
			return new DomainObjectConnection(root, container, id, name, index, switches, parent);
		}

		public override AutomationObject Create(AutomationObject original, AutomationComposite parent, Syritia.Internal.ObjectStore.Model.CopyArguments args)
		{
			return new DomainObjectConnection((DomainObjectConnection)original, parent, args);
		}

		public override AutomationObject Create(AutomationRoot root, string name, InitializeArgs args)
		{
			return new DomainObjectConnection(root, name, args);
		}
		#endregion

		#region Save and Load
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			// The explicit type matches the typeof(ObjectReference) used by the deserialization
			// constructor.
			info.AddValue("_Sink", this._Sink, typeof(ObjectReference));
			info.AddValue("_Source", this._Source, typeof(ObjectReference));
			info.AddValue("_ConnectionId", this._ConnectionId);
		}

		protected override void OnReading(IFieldReader reader)
		{
			base.OnReading(reader);
			// Read through ObjectReference.Read, which is given this, the reader and the key. The
			// keys match those that OnWriting passes to ObjectReference.Write.
			this._Sink = ObjectReference.Read(this, reader, "_Sink");
			this._Source = ObjectReference.Read(this, reader, "_Source");
			this._ConnectionId = reader.ReadValue<string>("_ConnectionId");
		}

		protected override void OnWriting(IFieldWriter writer)
		{
			base.OnWriting(writer);
			ObjectReference.Write(writer, "_Sink", this._Sink);
			ObjectReference.Write(writer, "_Source", this._Source);
			writer.Write("_ConnectionId", this._ConnectionId);
		}

		protected override void OnRemoved(AutomationComposite obj)
		{
			// Both references are notified before base.OnRemoved runs, Source first and then Sink.
			ObjectReference.OnSourceRemoved(this._Source, obj);
			ObjectReference.OnSourceRemoved(this._Sink, obj);
			base.OnRemoved(obj);
		}

		protected override void OnSupplierRemoved(AutomationObject obj)
		{
			base.OnSupplierRemoved(obj);
			// Compares against the resolved Sink, not the _Sink field. The two checks are
			// independent: if the removed object is both Sink and Source, both ends are cleared
			// and CreateMemento runs twice, once before each field is nulled.
			if (obj == Sink)
			{
				// Called before the field is cleared, so it runs while the old reference is still
				// in place.
				CreateMemento();
				this._Sink = null;
				OnPropertyChanged("Sink");
			}
			if (obj == Source)
			{
				CreateMemento();
				this._Source = null;
				OnPropertyChanged("Source");
			}
		}

		protected override void OnResolveReferences(AutomationObject copyRoot, AutomationObject originalRoot, AutomationObject original)
		{
			base.OnResolveReferences(copyRoot, originalRoot, original);
			// Takes the reference from the original, not from this copy, and resolves it against
			// copyRoot and originalRoot. original must be a DomainObjectConnection, since the as
			// cast gives null otherwise.
			this._Sink = ObjectReference.OnResolveReference(copyRoot, this, originalRoot, (original as DomainObjectConnection)._Sink);
			this._Source = ObjectReference.OnResolveReference(copyRoot, this, originalRoot, (original as DomainObjectConnection)._Source);
		}
		#endregion
	}
}
