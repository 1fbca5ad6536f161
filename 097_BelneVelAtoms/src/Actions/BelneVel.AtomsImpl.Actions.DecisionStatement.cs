/*
 * Models a statement that holds one reference to a domain property and owns a list of branch
 * statements. The reference is kept in an ObjectReference field: reads go through GetSupplier and
 * writes go through SetSupplier. The same field is saved and loaded under one key both by .NET
 * serialization and by the field reader and writer. It is copied or re-resolved when the statement
 * is cloned, and it is cleared when its target is removed.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Runtime.Serialization;

using Syritia.Internal.ObjectStore.Data;
using Syritia.Internal.ObjectStore.DomainObjects;
using Syritia.Internal.ObjectStore.Model;
using Syritia.ObjectStore.DomainObjects;

namespace BelneVel.Atoms.Actions 
{
	[Serializable]
	public class DecisionStatement : Statement, IDecisionStatement
	{
		public DecisionStatement()
		{
		}

		public DecisionStatement(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent) : base (root, container, id, name, index, switches, parent)
		{
		}

		public DecisionStatement(AutomationRoot root, string name, InitializeArgs args) : base (root, name, args)
		{
		}
		/// <summary>
		/// Copy path reached through Create(original, parent, args). The base constructor copies
		/// inherited state first, then the private SetState copies the reference.
		/// </summary>
		public DecisionStatement(DecisionStatement original, AutomationComposite parent, CopyArguments args) : base (original, parent, args)
		{
			SetState(original);
		}

		public DecisionStatement(DecisionStatement original) : base(original)
		{
			SetState(original);
		}

		public DecisionStatement(SerializationInfo info, StreamingContext context) : base (info, context)
		{
			// The key must match the one written in GetObjectData. The as-cast leaves the field
			// null if the stored value is not an ObjectReference.
			_DecisionParameter = info.GetValue("_DecisionParameter", typeof(ObjectReference)) as ObjectReference;
		}

		[PersistentAttribute]
		private ObjectReference _DecisionParameter;

		[Editor(typeof(AssociationEditor), typeof(UITypeEditor))]
		public virtual IDomainProperty DecisionParameter
		{
			// The field is the only stored state for this property. Every read resolves it through
			// GetSupplier.
			get { return GetSupplier<IDomainProperty>(_DecisionParameter); }
			// This name string must equal the one raised by OnPropertyChanged in SetState and
			// OnSupplierRemoved.
			set { SetSupplier<IDomainProperty>("DecisionParameter", ref _DecisionParameter, value); }
		}

		[Editor(typeof(CompositionEditor), typeof(UITypeEditor))]
		public virtual IDomainObjectList<IStatement> BranchStatements
		{
			// Each read builds a new CompositionList over this statement and the composition name,
			// so two reads give distinct list objects for the same name.
			get { return new CompositionList<IStatement>(this, "BranchStatements"); }
		}


		public override Type InterfaceType
		{
			get { return typeof(IDecisionStatement); }
		}

		public override AutomationObject Clone()
		{
			return new DecisionStatement(this);
		}

		protected override void SetState(AutomationObject original)
		{
			base.SetState(original);
			// Runs after base, so inherited state is set first. The as-cast hands the private
			// overload a DecisionStatement.
			SetState(original as DecisionStatement);
		}

		private void SetState(DecisionStatement original)
		{
			// A new reference is built and a change raised only when the fields differ. Copying
			// from a statement whose field equals this one does nothing.
			if(_DecisionParameter != original._DecisionParameter)
			{
				// Builds a fresh reference from the original's, passing this statement in, instead
				// of storing the original's field object.
				_DecisionParameter = ObjectReference.Clone(original._DecisionParameter, this);
				OnPropertyChanged("DecisionParameter");
			}
		}

		public override AutomationObject Create(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent)
		{
			return new DecisionStatement(root, container, id, name, index, switches, parent);
		}

		public override AutomationObject Create(AutomationObject original, AutomationComposite parent, CopyArguments args)
		{
			// The as-cast lets general code that only has an AutomationObject get a
			// DecisionStatement copy.
			return new DecisionStatement(original as DecisionStatement, parent, args);
		}

		public override AutomationObject Create(AutomationRoot root, string name, InitializeArgs args)
		{
			return new DecisionStatement(root, name, args);
		}

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			// The serialization constructor reads this key back.
			info.AddValue("_DecisionParameter", _DecisionParameter, typeof(ObjectReference));
		}

		protected override void OnReading(IFieldReader reader)
		{
			base.OnReading(reader);
			// Base reads first, in the same order that OnWriting uses, and this field is read
			// under the key it writes.
			_DecisionParameter = ObjectReference.Read(this, reader, "_DecisionParameter");
		}

		protected override void OnWriting(IFieldWriter writer)
		{
			base.OnWriting(writer);
			ObjectReference.Write(writer, "_DecisionParameter", _DecisionParameter);
		}

		protected override void OnRemoved(AutomationComposite obj)
		{
			// The reference learns of the removal before base handling runs.
			ObjectReference.OnSourceRemoved(_DecisionParameter, obj);
			base.OnRemoved(obj);
		}

		protected override void OnSupplierRemoved(AutomationObject obj)
		{
			base.OnSupplierRemoved(obj);

			// Compares against the resolved property, so removing any other supplier leaves the
			// field alone.
			if(obj == DecisionParameter)
			{
				// Called while the old reference is still set, before the field is cleared.
				CreateMemento();
				_DecisionParameter = null;
				OnPropertyChanged("DecisionParameter");
			}
		}

		protected override void OnResolveReferences(AutomationObject copyRoot, AutomationObject originalRoot, AutomationObject original)
		{
			base.OnResolveReferences(copyRoot, originalRoot, original);

			// Rebuilds the reference relative to copyRoot and originalRoot from the original's
			// field, replacing what SetState copied.
			_DecisionParameter = ObjectReference.OnResolveReference(copyRoot, this, originalRoot, (original as DecisionStatement)._DecisionParameter);

		}
	}
}
