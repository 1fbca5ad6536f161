using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Runtime.Serialization;
using Syritia.Internal.ObjectStore.Model;
using Syritia.ObjectStore.DomainObjects;
using Syritia.Internal.ObjectStore.Data;
using BelneVel.Atoms;
using BelneVel.Atoms.Actions;

namespace BelneVel.Atoms.Actions
{
	/// <summary>
	/// Represents a lock object that is locked and unlocked by lock statements.
	/// </summary>
	[Serializable]
	public class Lock : SynchronisationObject, ILock
	{
		#region Generated code and regions
		// WARNING - DO NOT MODIFY THIS GENERATED DOMAIN OBJECT IMPLEMENTATION
		//##RGN:GeneratedCode.Lock

		#region Constructors and Initializers

		/// <summary>
		/// Creates a new instance of the <see cref="Lock"/>.
		/// </summary>
		public Lock()
		{
		}

		/// <summary>
		/// Creates a new instance of the <see cref="Lock"/>.
		/// </summary>
		public Lock(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent)
			: base(root, container, id, name, index, switches, parent)
		{
		}

		/// <summary>
		/// Creates a new instance of the <see cref="Lock"/>.
		/// </summary>
		public Lock(AutomationRoot root, string name, InitializeArgs args)
			: base(root, name, args)
		{
		}

		/// <summary>
		/// Creates a new instance of the <see cref="Lock"/>.
		/// </summary>
		public Lock(Lock original, AutomationComposite parent, CopyArguments args)
			: base(original, parent, args)
		{
			// Copies the lock statement references from the original after the base copy has run,
			// so a pasted lock starts with the same reference list until OnResolveReferences
			// remaps it.
			SetState(original);
		}

		/// <summary>
		/// Creates a new instance of the <see cref="Lock"/>.
		/// </summary>
		public Lock(Lock original)
			: base(original)
		{
			// Clone path: the copy gets its own reference list built from the original, not the
			// original's list instance.
			SetState(original);
		}

		#endregion


		#region De-Serialization constructors and GetObjectData method

		/// <summary>
		/// Initializes a new instance of the <see cref="Lock"/> class using serialized data.
		/// </summary>
		/// <param name="info">Serialization data storage.</param>
		/// <param name="context">Streaming context.</param>
		public Lock(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			// The key must match the one written in GetObjectData exactly. The "as" cast leaves
			// the field null rather than throwing if the stored value is not an
			// ObjectReferenceList.
			_LockStatements = info.GetValue("_LockStatements", typeof(ObjectReferenceList)) as ObjectReferenceList;
		}

		/// <summary>
		/// Populates a <see cref="SerializationInfo"/> with the data needed to serialize the <see cref="Lock"/>.
		/// </summary>
		/// <param name="info">Serialization data storage.</param>
		/// <param name="context">Streaming context.</param>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// Base data is written first, so the deserialization constructor can read base fields
			// before this class's own fields.
			base.GetObjectData(info, context);
			// The type argument is passed explicitly so a null list is still recorded with a
			// declared type and reads back as null.
			info.AddValue("_LockStatements", _LockStatements, typeof(ObjectReferenceList));
		}

		#endregion


		#region Persistence/Data Methods

		/// <summary>
		/// Reads the one-time serialized data for this <see cref="Lock"/>.
		/// </summary>
		/// <param name="reader">The <see cref="IFieldReader"/> from which to read the data.</param>
		protected override void OnReading(IFieldReader reader)
		{
			// The base state must be read before the reference list, because the list is created
			// with this object as its owner.
			base.OnReading(reader);
			// The field name here must match OnWriting, or stored references are silently lost on
			// load.
			_LockStatements = ObjectReferenceList.Read(this, reader, "_LockStatements");
		}

		/// <summary>
		/// Writes the one-time serialized data for this <see cref="Lock"/>.
		/// </summary>
		/// <param name="writer">The <see cref="IFieldWriter"/> to which to write the data.</param>
		protected override void OnWriting(IFieldWriter writer)
		{
			// Writes are ordered the same way as OnReading: base first, then the lock statement
			// list.
			base.OnWriting(writer);
			ObjectReferenceList.Write(writer, "_LockStatements", _LockStatements);
		}

		/// <summary>
		/// Callback that notifies the <see cref="Lock"/> that the given <see cref="AutomationObject">referenced object</see> is being removed.
		/// </summary>
		/// <param name="obj">The <see cref="AutomationObject">AutomationObject reference</see> that is being removed.</param>
		/// <remarks>Do not call this method directly.</remarks>
		protected override void OnRemoved(AutomationComposite obj)
		{
			// The reference list is notified before the base so its entries are detached while
			// this object is still fully in the hierarchy.
			ObjectReferenceList.OnSourceRemoved(_LockStatements, obj);
			base.OnRemoved(obj);
		}

		/// <summary>
		/// Invoked by the suppler object when it is removed.
		/// </summary>
		/// <param name="obj">The object being removed.</param>
		/// <remarks>Do not call this method directly.</remarks>
		protected override void OnSupplierRemoved(AutomationObject obj)
		{
			// Let the base handle its own references before this class prunes its list.
			base.OnSupplierRemoved(obj);

			// The null check covers a lock whose list was never created, for example one that was
			// never read or accessed. In that case there is nothing to prune.
			if (_LockStatements != null && _LockStatements.Contains(obj))
			{
				// The undo snapshot must be taken before the removal so that undo restores the
				// removed statement reference.
				CreateMemento();
				_LockStatements.Remove(obj);
			}

		}

		/// <summary>
		/// Invoked after a copy pasting operation was performed.
		/// </summary>
		/// <param name="copyRoot">Root of the copy hierarchy.</param>
		/// <param name="originalRoot">Root of the original hierarchy.</param>
		/// <param name="original">The <see cref="AutomationObject"/> from which the copy was created.</param>
		/// <remarks>Do not call this method directly.</remarks>
		protected override void OnResolveReferences(AutomationObject copyRoot, AutomationObject originalRoot, AutomationObject original)
		{
			base.OnResolveReferences(copyRoot, originalRoot, original);
			// After a paste, the copied list still points at objects in the original tree. This
			// maps each entry into the copied tree using the two roots.
			_LockStatements = ObjectReferenceList.OnResolveReference(copyRoot, this, originalRoot, ((Lock)original)._LockStatements);
		}

		#endregion


		#region Factory Methods

		/// <summary>
		/// Creates a new instance of <see cref="Lock"/> used while reading an <see cref="AutomationObject"/> from the data service.
		/// </summary>
		/// <param name="root">The <see cref="AutomationRoot"/> that will contain the <see cref="Lock"/>.</param>
		/// <param name="container">The <see cref="AutomationComposite"/> that will contain the <see cref="Lock"/>.</param>
		/// <param name="id">Unique id for the <see cref="Lock"/> that will be created.</param>
		/// <param name="name">Name of the <see cref="Lock"/> that will be created.</param>
		/// <param name="index">Zero-based index in the container.</param>
		/// <param name="switches">Switches.</param>
		/// <param name="parent">The <see cref="AutomationComposite"/> that will be the parent of the <see cref="Lock"/>.</param>
		/// <returns>New instance of the <see cref="Lock"/>.</returns>
		public override AutomationObject Create(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent)
		{
			return new Lock(root, container, id, name, index, switches, parent);
		}

		/// <summary>
		/// Creates a new instance of <see cref="Lock"/> used in Copy/paste operations.
		/// </summary>
		/// <param name="original">The original <see cref="Lock">on which the new object will be based</see>.</param>
		/// <param name="parent">The <see cref="AutomationComposite"/> that will be the parent of the copy.</param>
		/// <param name="args">Arguments for the copy/paste operation, such as the translation table.</param>
		/// <returns>New instance of the <see cref="Lock"/>.</returns>
		public override AutomationObject Create(AutomationObject original, AutomationComposite parent, CopyArguments args)
		{
			return new Lock((Lock)original, parent, args);
		}

		/// <summary>
		/// Creates a new instance of <see cref="Lock"/> used when adding or moving an <see cref="AutomationObject"/> in the hierarchy.
		/// </summary>
		/// <param name="root">The <see cref="AutomationRoot"/> that will contain the <see cref="Lock"/>.</param>
		/// <param name="name">The name of the new <see cref="Lock"/>.</param>
		/// <param name="args">A set of key/value pairs used to initialize the object.</param>
		/// <returns>New instance of the <see cref="Lock"/>.</returns>
		public override AutomationObject Create(AutomationRoot root, string name, InitializeArgs args)
		{
			return new Lock(root, name, args);
		}

		/// <summary>
		/// Creates a clone of this <see cref="AutomationObject"/>.
		/// </summary>
		public override AutomationObject Clone()
		{
			return new Lock(this);
		}

		#endregion


		#region Reference Implementation

		/// <summary>
		/// Runs from the copy and clone constructors and from the general SetState override.
		/// Nothing is cloned or notified when both sides already share the same list instance.
		/// </summary>
		private void SetState(Lock original)
		{
			// This is a reference comparison, not a comparison of contents: two distinct lists
			// with equal entries are still recloned.
			if (_LockStatements != original._LockStatements) {
				// The current list is passed in, presumably so it can be reused or replaced. The
				// result becomes the field in either case.
				_LockStatements = ObjectReferenceList.Clone(original._LockStatements, this, _LockStatements);
				// Raised only when the list was actually replaced, which keeps change notification
				// and undo tracking quiet for a no-op.
				OnPropertyChanged("LockStatements");
			}

		}

		/// <summary>
		/// Sets the field values of this <see cref="AutomationObject"/> to the values of another.
		/// </summary>
		/// <param name="original">The original <see cref="AutomationObject"/>.</param>
		protected override void SetState(AutomationObject original)
		{
			// Base fields are restored first, then this class's fields.
			base.SetState(original);
			// If original is not a Lock, the "as" cast yields null and the private overload
			// dereferences it, so callers must pass a Lock.
			SetState(original as Lock);
		}

		#endregion
		//##ENDRGN
		#endregion

		#region Referenced Objects implementation
		//##RGN:GeneratedCode.Lock.ReferencedObjects

		/// <summary>
		/// Accessor method for the <b>IDomainObjectList{ILockStatement}</b> property: LockStatements.
		/// </summary>
		[Editor(typeof(global::Syritia.ObjectStore.DomainObjects.AssociationEditor), typeof(UITypeEditor))]
		public virtual global::Syritia.ObjectStore.DomainObjects.IDomainObjectList<global::BelneVel.Atoms.Actions.ILockStatement> LockStatements
		{
			get
			{
				// The backing list is created lazily on first access, so the property never
				// returns a wrapper over null.
				if (_LockStatements == null) { _LockStatements = new ObjectReferenceList(this); }
				// A new wrapper is created on each get. It shares the same backing list, so edits
				// through any wrapper land in the field.
				return new Syritia.Internal.ObjectStore.DomainObjects.AssociationList<ILockStatement>(_LockStatements, "LockStatements");
			}
		}

		#endregion
		//##ENDRGN

		#region Persistent Fields
		//##RGN:GeneratedCode.Lock.PersistentAttributes

		/// <summary>
		/// Backing field for the <see cref="LockStatements"/> property.
		/// </summary>
		[Persistent] private ObjectReferenceList _LockStatements;
		//##ENDRGN

		#endregion


		/// <summary>
		/// Interface type
		/// </summary>
		public override global::System.Type InterfaceType
		{
			// Tells the object store which interface this object is exposed as.
			get { return typeof(ILock); }
		}
	}
}
