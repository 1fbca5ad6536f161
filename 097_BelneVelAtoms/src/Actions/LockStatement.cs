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
	/// Represents a statement for lock/unlock operations of <see cref="Lock"/> objects.
	/// </summary>
	[Serializable]
	public class LockStatement : Statement, ILockStatement
	{
		#region Generated code and regions
		// WARNING - DO NOT MODIFY THIS GENERATED DOMAIN OBJECT IMPLEMENTATION
		//##RGN:GeneratedCode.LockStatement

		#region Constructors and Initializers

		/// <summary>
		/// Creates a new instance of the <see cref="LockStatement"/>.
		/// </summary>
		public LockStatement()
		{
		}

		/// <summary>
		/// Creates a new instance of the <see cref="LockStatement"/>.
		/// </summary>
		public LockStatement(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent)
			: base(root, container, id, name, index, switches, parent)
		{
		}

		/// <summary>
		/// Creates a new instance of the <see cref="LockStatement"/>.
		/// </summary>
		public LockStatement(AutomationRoot root, string name, InitializeArgs args)
			: base(root, name, args)
		{
			// A new lock statement always gets its nested statement list created here. The 1 is
			// passed through to InitializeComposition as given.
			InitializeComposition("SubStatementList", typeof(IStatementList), 1);
		}

		/// <summary>
		/// Creates a new instance of the <see cref="LockStatement"/>.
		/// </summary>
		public LockStatement(LockStatement original, AutomationComposite parent, CopyArguments args)
			: base(original, parent, args)
		{
			// Kept for symmetry with the other types; this class has no fields of its own to copy.
			SetState(original);
		}

		/// <summary>
		/// Creates a new instance of the <see cref="LockStatement"/>.
		/// </summary>
		public LockStatement(LockStatement original)
			: base(original)
		{
			// Clone path; only base state is actually copied, since the private SetState is empty.
			SetState(original);
		}

		#endregion


		#region De-Serialization constructors and GetObjectData method

		/// <summary>
		/// Initializes a new instance of the <see cref="LockStatement"/> class using serialized data.
		/// </summary>
		/// <param name="info">Serialization data storage.</param>
		/// <param name="context">Streaming context.</param>
		public LockStatement(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		#endregion


		#region Persistence/Data Methods

		/// <summary>
		/// Callback that notifies the <see cref="LockStatement"/> that the given <see cref="AutomationObject">referenced object</see> is being removed.
		/// </summary>
		/// <param name="obj">The <see cref="AutomationObject">AutomationObject reference</see> that is being removed.</param>
		/// <remarks>Do not call this method directly.</remarks>
		protected override void OnRemoved(AutomationComposite obj)
		{
			// Only the base reacts here; this class keeps no reference list of its own to prune.
			base.OnRemoved(obj);
		}

		/// <summary>
		/// Invoked by the suppler object when it is removed.
		/// </summary>
		/// <param name="obj">The object being removed.</param>
		/// <remarks>Do not call this method directly.</remarks>
		protected override void OnSupplierRemoved(AutomationObject obj)
		{
			// Nothing to prune here: the Lock link is read through GetConsumer rather than stored
			// in a field of this class.
			base.OnSupplierRemoved(obj);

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
			// Only the base remaps references; the nested statement list is a composition, not a
			// stored reference.
			base.OnResolveReferences(copyRoot, originalRoot, original);
		}

		#endregion


		#region Factory Methods

		/// <summary>
		/// Creates a new instance of <see cref="LockStatement"/> used while reading an <see cref="AutomationObject"/> from the data service.
		/// </summary>
		/// <param name="root">The <see cref="AutomationRoot"/> that will contain the <see cref="LockStatement"/>.</param>
		/// <param name="container">The <see cref="AutomationComposite"/> that will contain the <see cref="LockStatement"/>.</param>
		/// <param name="id">Unique id for the <see cref="LockStatement"/> that will be created.</param>
		/// <param name="name">Name of the <see cref="LockStatement"/> that will be created.</param>
		/// <param name="index">Zero-based index in the container.</param>
		/// <param name="switches">Switches.</param>
		/// <param name="parent">The <see cref="AutomationComposite"/> that will be the parent of the <see cref="LockStatement"/>.</param>
		/// <returns>New instance of the <see cref="LockStatement"/>.</returns>
		public override AutomationObject Create(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent)
		{
			return new LockStatement(root, container, id, name, index, switches, parent);
		}

		/// <summary>
		/// Creates a new instance of <see cref="LockStatement"/> used in Copy/paste operations.
		/// </summary>
		/// <param name="original">The original <see cref="LockStatement">on which the new object will be based</see>.</param>
		/// <param name="parent">The <see cref="AutomationComposite"/> that will be the parent of the copy.</param>
		/// <param name="args">Arguments for the copy/paste operation, such as the translation table.</param>
		/// <returns>New instance of the <see cref="LockStatement"/>.</returns>
		public override AutomationObject Create(AutomationObject original, AutomationComposite parent, CopyArguments args)
		{
			return new LockStatement((LockStatement)original, parent, args);
		}

		/// <summary>
		/// Creates a new instance of <see cref="LockStatement"/> used when adding or moving an <see cref="AutomationObject"/> in the hierarchy.
		/// </summary>
		/// <param name="root">The <see cref="AutomationRoot"/> that will contain the <see cref="LockStatement"/>.</param>
		/// <param name="name">The name of the new <see cref="LockStatement"/>.</param>
		/// <param name="args">A set of key/value pairs used to initialize the object.</param>
		/// <returns>New instance of the <see cref="LockStatement"/>.</returns>
		public override AutomationObject Create(AutomationRoot root, string name, InitializeArgs args)
		{
			return new LockStatement(root, name, args);
		}

		/// <summary>
		/// Creates a clone of this <see cref="AutomationObject"/>.
		/// </summary>
		public override AutomationObject Clone()
		{
			return new LockStatement(this);
		}

		#endregion


		#region Reference Implementation

		/// <summary>
		/// Empty because every persistent value of this type lives in the base or in compositions.
		/// </summary>
		private void SetState(LockStatement original)
		{
		}

		/// <summary>
		/// Sets the field values of this <see cref="AutomationObject"/> to the values of another.
		/// </summary>
		/// <param name="original">The original <see cref="AutomationObject"/>.</param>
		protected override void SetState(AutomationObject original)
		{
			// Base state first, then this type's (empty) state.
			base.SetState(original);
			SetState(original as LockStatement);
		}

		#endregion
		//##ENDRGN
		#endregion

		#region Referenced Objects implementation
		//##RGN:GeneratedCode.LockStatement.ReferencedObjects

		/// <summary>
		/// Accessor method for the <b>ILock</b> property: Lock.
		/// </summary>
		[Editor(typeof(global::Syritia.ObjectStore.DomainObjects.AssociationEditor), typeof(UITypeEditor))]
		public virtual global::BelneVel.Atoms.Actions.ILock Lock
		{
			// Resolved through the consumer relation named "Lock" each time, so it reflects
			// whichever Lock currently lists this statement.
			get { return GetConsumer<ILock>("Lock"); }
			set {  }
		}

		/// <summary>
		/// Accessor method for the <b>IStatementList</b> property: SubStatementList.
		/// </summary>
		[Editor(typeof(global::Syritia.ObjectStore.DomainObjects.CompositionEditor), typeof(UITypeEditor))]
		public virtual global::BelneVel.Atoms.Actions.IStatementList SubStatementList
		{
			// Returns the composed child list that was created by the initializing constructor.
			get { return GetComposition<IStatementList>("SubStatementList"); }
		}

		#endregion
		//##ENDRGN

		/// <summary>
		/// Interface type
		/// </summary>
		public override global::System.Type InterfaceType
		{
			// Tells the object store which interface this object is exposed as.
			get { return typeof(ILockStatement); }
		}
	}
}
