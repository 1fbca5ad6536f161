using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using Syritia.Internal.ObjectStore.Model;
using Syritia.ObjectStore.DomainObjects;
using System.Runtime.Serialization;
using Syritia.Internal.ObjectStore.Data;
using BelneVel.Atoms;
using BelneVel.Atoms.Actions;

namespace BelneVel.Atoms.Actions
{
	/// <summary>
	/// The ParameterProfile class.
	/// </summary>
	[Serializable]
	public class ParameterProfile : NamedDomainObject, IParameterProfile
	{
		#region Generated code and regions
		// WARNING - DO NOT MODIFY THIS GENERATED DOMAIN OBJECT IMPLEMENTATION
		//##RGN:GeneratedCode.ParameterProfile

		#region Constructors and Initializers

		/// <summary>
		/// Creates a new instance of the <see cref="ParameterProfile"/>.
		/// </summary>
		public ParameterProfile()
		{
		}

		/// <summary>
		/// Creates a new instance of the <see cref="ParameterProfile"/>.
		/// </summary>
		public ParameterProfile(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent)
			: base(root, container, id, name, index, switches, parent)
		{
		}

		/// <summary>
		/// Creates a new instance of the <see cref="ParameterProfile"/>.
		/// </summary>
		public ParameterProfile(AutomationRoot root, string name, InitializeArgs args)
			: base(root, name, args)
		{
		}

		/// <summary>
		/// Creates a new instance of the <see cref="ParameterProfile"/>.
		/// </summary>
		public ParameterProfile(ParameterProfile original, AutomationComposite parent, CopyArguments args)
			: base(original, parent, args)
		{
			// Copies the Target reference; it still refers into the original tree until
			// OnResolveReferences remaps it.
			SetState(original);
		}

		/// <summary>
		/// Creates a new instance of the <see cref="ParameterProfile"/>.
		/// </summary>
		public ParameterProfile(ParameterProfile original)
			: base(original)
		{
			// Clone path; gives the clone its own ObjectReference for Target.
			SetState(original);
		}

		#endregion


		#region De-Serialization constructors and GetObjectData method

		/// <summary>
		/// Initializes a new instance of the <see cref="ParameterProfile"/> class using serialized data.
		/// </summary>
		/// <param name="info">Serialization data storage.</param>
		/// <param name="context">Streaming context.</param>
		public ParameterProfile(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			// The key must match GetObjectData. A missing or mistyped value leaves Target null
			// instead of throwing.
			_Target = info.GetValue("_Target", typeof(ObjectReference)) as ObjectReference;
		}

		/// <summary>
		/// Populates a <see cref="SerializationInfo"/> with the data needed to serialize the <see cref="ParameterProfile"/>.
		/// </summary>
		/// <param name="info">Serialization data storage.</param>
		/// <param name="context">Streaming context.</param>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// Base data first, in the same order the deserialization constructor reads it.
			base.GetObjectData(info, context);
			// The explicit type lets a null Target round-trip as null.
			info.AddValue("_Target", _Target, typeof(ObjectReference));
		}

		#endregion


		#region Persistence/Data Methods

		/// <summary>
		/// Reads the one-time serialized data for this <see cref="ParameterProfile"/>.
		/// </summary>
		/// <param name="reader">The <see cref="IFieldReader"/> from which to read the data.</param>
		protected override void OnReading(IFieldReader reader)
		{
			// Read order mirrors OnWriting: base first, then Target.
			base.OnReading(reader);
			// The reference is created with this object as owner, so base state must already be
			// loaded.
			_Target = ObjectReference.Read(this, reader, "_Target");
		}

		/// <summary>
		/// Writes the one-time serialized data for this <see cref="ParameterProfile"/>.
		/// </summary>
		/// <param name="writer">The <see cref="IFieldWriter"/> to which to write the data.</param>
		protected override void OnWriting(IFieldWriter writer)
		{
			// The name "_Target" must stay in step with OnReading.
			base.OnWriting(writer);
			ObjectReference.Write(writer, "_Target", _Target);
		}

		/// <summary>
		/// Callback that notifies the <see cref="ParameterProfile"/> that the given <see cref="AutomationObject">referenced object</see> is being removed.
		/// </summary>
		/// <param name="obj">The <see cref="AutomationObject">AutomationObject reference</see> that is being removed.</param>
		/// <remarks>Do not call this method directly.</remarks>
		protected override void OnRemoved(AutomationComposite obj)
		{
			// The reference is detached before the base handles the removal.
			ObjectReference.OnSourceRemoved(_Target, obj);
			base.OnRemoved(obj);
		}

		/// <summary>
		/// Invoked by the suppler object when it is removed.
		/// </summary>
		/// <param name="obj">The object being removed.</param>
		/// <remarks>Do not call this method directly.</remarks>
		protected override void OnSupplierRemoved(AutomationObject obj)
		{
			// The base handles its own suppliers first.
			base.OnSupplierRemoved(obj);

			// Compares with the resolved Target, so this only fires when the removed object is the
			// current parameter description.
			if (obj == Target) {
				// The snapshot is taken before the field is cleared, so undo brings Target back.
				CreateMemento();
				_Target = null;
				// Listeners are told Target became null, because this bypasses the SetSupplier
				// path.
				OnPropertyChanged("Target");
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
			// The base remaps its own references before Target is remapped.
			base.OnResolveReferences(copyRoot, originalRoot, original);

#pragma warning disable 612
			_Target = ObjectReference.OnResolveReference(copyRoot, this, originalRoot, ((ParameterProfile)original)._Target);
#pragma warning restore 612
		}

		#endregion


		#region Factory Methods

		/// <summary>
		/// Creates a new instance of <see cref="ParameterProfile"/> used while reading an <see cref="AutomationObject"/> from the data service.
		/// </summary>
		/// <param name="root">The <see cref="AutomationRoot"/> that will contain the <see cref="ParameterProfile"/>.</param>
		/// <param name="container">The <see cref="AutomationComposite"/> that will contain the <see cref="ParameterProfile"/>.</param>
		/// <param name="id">Unique id for the <see cref="ParameterProfile"/> that will be created.</param>
		/// <param name="name">Name of the <see cref="ParameterProfile"/> that will be created.</param>
		/// <param name="index">Zero-based index in the container.</param>
		/// <param name="switches">Switches.</param>
		/// <param name="parent">The <see cref="AutomationComposite"/> that will be the parent of the <see cref="ParameterProfile"/>.</param>
		/// <returns>New instance of the <see cref="ParameterProfile"/>.</returns>
		public override AutomationObject Create(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent)
		{
			return new ParameterProfile(root, container, id, name, index, switches, parent);
		}

		/// <summary>
		/// Creates a new instance of <see cref="ParameterProfile"/> used in Copy/paste operations.
		/// </summary>
		/// <param name="original">The original <see cref="ParameterProfile">on which the new object will be based</see>.</param>
		/// <param name="parent">The <see cref="AutomationComposite"/> that will be the parent of the copy.</param>
		/// <param name="args">Arguments for the copy/paste operation, such as the translation table.</param>
		/// <returns>New instance of the <see cref="ParameterProfile"/>.</returns>
		public override AutomationObject Create(AutomationObject original, AutomationComposite parent, CopyArguments args)
		{
			return new ParameterProfile((ParameterProfile)original, parent, args);
		}

		/// <summary>
		/// Creates a new instance of <see cref="ParameterProfile"/> used when adding or moving an <see cref="AutomationObject"/> in the hierarchy.
		/// </summary>
		/// <param name="root">The <see cref="AutomationRoot"/> that will contain the <see cref="ParameterProfile"/>.</param>
		/// <param name="name">The name of the new <see cref="ParameterProfile"/>.</param>
		/// <param name="args">A set of key/value pairs used to initialize the object.</param>
		/// <returns>New instance of the <see cref="ParameterProfile"/>.</returns>
		public override AutomationObject Create(AutomationRoot root, string name, InitializeArgs args)
		{
			return new ParameterProfile(root, name, args);
		}

		/// <summary>
		/// Creates a clone of this <see cref="AutomationObject"/>.
		/// </summary>
		public override AutomationObject Clone()
		{
			return new ParameterProfile(this);
		}

		#endregion


		#region Reference Implementation

		/// <summary>
		/// Skips work when both sides already share the same reference object; otherwise the
		/// reference is cloned so the two objects never share it.
		/// </summary>
		private void SetState(ParameterProfile original)
		{
			if (_Target != original._Target) {
				_Target = ObjectReference.Clone(original._Target, this);
				// Raised only when the field was replaced.
				OnPropertyChanged("Target");
			}

		}

		/// <summary>
		/// Sets the field values of this <see cref="AutomationObject"/> to the values of another.
		/// </summary>
		/// <param name="original">The original <see cref="AutomationObject"/>.</param>
		protected override void SetState(AutomationObject original)
		{
			// Base fields first; original must be a ParameterProfile or the private overload gets
			// null.
			base.SetState(original);
			SetState(original as ParameterProfile);
		}

		#endregion
		//##ENDRGN
		#endregion

		#region Referenced Objects implementation
		//##RGN:GeneratedCode.ParameterProfile.ReferencedObjects

		/// <summary>
		/// Accessor method for the <b>IParameterDescription</b> property: Target.
		/// </summary>
		[Editor(typeof(global::Syritia.ObjectStore.DomainObjects.AssociationEditor), typeof(UITypeEditor))]
		public virtual global::BelneVel.Atoms.Device.IParameterDescription Target
		{
			// Resolved from the stored reference on each get; yields whatever GetSupplier returns
			// for a null reference.
			get { return GetSupplier<global::BelneVel.Atoms.Device.IParameterDescription>(_Target); }
			// SetSupplier updates the reference and handles notification under the name "Target".
			set { SetSupplier<global::BelneVel.Atoms.Device.IParameterDescription>("Target", ref _Target, value); }
		}

		/// <summary>
		/// Accessor method for the <b>IDomainObjectList{IProfileNode}</b> property: ProfileNodes.
		/// </summary>
		[Editor(typeof(global::Syritia.ObjectStore.DomainObjects.CompositionEditor), typeof(UITypeEditor))]
		public virtual global::Syritia.ObjectStore.DomainObjects.IDomainObjectList<global::BelneVel.Atoms.Actions.IProfileNode> ProfileNodes
		{
			// A new wrapper is created per get over the nodes composed under this profile, so
			// holding one wrapper is the same as reading the property again.
			get { return new global::Syritia.Internal.ObjectStore.DomainObjects.CompositionList<IProfileNode>(this, "ProfileNodes"); }
		}

		#endregion
		//##ENDRGN

		#region Opposite Relations
		//##RGN:GeneratedCode.ParameterProfile.OppositeRelations

		/// <summary>
		/// Gets the opposite <see cref="BelneVel.Atoms.Path.IPath"/> association object.
		/// </summary>
		public virtual global::BelneVel.Atoms.Path.IPath Path
		{
			// Derived from the parent rather than stored: it is null when the parent is not an
			// IPath.
			get { return this.Parent as global::BelneVel.Atoms.Path.IPath; }
		}

		#endregion
		//##ENDRGN

		#region Persistent Fields
		//##RGN:GeneratedCode.ParameterProfile.PersistentAttributes

		/// <summary>
		/// Backing field for the <see cref="Target"/> property.
		/// </summary>
		[Persistent] private ObjectReference _Target;
		//##ENDRGN

		#endregion


		/// <summary>
		/// Interface type
		/// </summary>
		public override global::System.Type InterfaceType
		{
			// Tells the object store which interface this object is exposed as.
			get { return typeof(IParameterProfile); }
		}
	}
}
