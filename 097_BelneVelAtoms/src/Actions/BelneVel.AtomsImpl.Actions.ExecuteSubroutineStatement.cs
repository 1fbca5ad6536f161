/*
 * Models a statement that calls a subroutine, with a parameter list. It holds one reference to a
 * command or subroutine description in an ObjectReference field, reached through GetSupplier and
 * SetSupplier under the name "Subroutine". The field is saved and loaded under the key
 * "_Subroutine" by both .NET serialization and the field reader and writer. SetState copies it,
 * then OnResolveReferences rebuilds it after a copy, and OnSupplierRemoved clears it when its
 * target is removed. The parameter list holds no field of its own.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Runtime.Serialization;

using Syritia.Internal.ObjectStore.Data;
using Syritia.Internal.ObjectStore.DomainObjects;
using Syritia.Internal.ObjectStore.Model;
using Syritia.ObjectStore.DomainObjects;

using BelneVel.Atoms.Actions;
using BelneVel.Atoms;

namespace BelneVel.Atoms.Actions 
{
	[Serializable]
	public class ExecuteSubroutineStatement : Statement, IExecuteSubroutineStatement
	{
		public ExecuteSubroutineStatement()
		{
		}

		public ExecuteSubroutineStatement(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent) : base (root, container, id, name, index, switches, parent)
		{
		}

		public ExecuteSubroutineStatement(AutomationRoot root, string name, InitializeArgs args) : base (root, name, args)
		{
		}
		/// <summary>
		/// Copy path reached through Create(original, parent, args). The base constructor copies
		/// inherited state, then SetState copies the reference.
		/// </summary>
		public ExecuteSubroutineStatement(ExecuteSubroutineStatement original, AutomationComposite parent, CopyArguments args) : base (original, parent, args)
		{
			SetState(original);
		}

		public ExecuteSubroutineStatement(ExecuteSubroutineStatement original) : base(original)
		{
			SetState(original);
		}

		public ExecuteSubroutineStatement(SerializationInfo info, StreamingContext context) : base (info, context)
		{
			// The key matches GetObjectData. The as-cast gives null if the stored value is not an
			// ObjectReference.
			_Subroutine = info.GetValue("_Subroutine", typeof(ObjectReference)) as ObjectReference;
		}

		[Editor(typeof(CompositionEditor), typeof(UITypeEditor))]
		public virtual IDomainObjectList<ICallParameter> Parameters
		{
			// Each read builds a new CompositionList named "Parameters" over this statement.
			// Nothing is cached in this class.
			get { return new CompositionList<ICallParameter>(this, "Parameters"); }
		}

		[PersistentAttribute]
		private ObjectReference _Subroutine;

		[Editor(typeof(AssociationEditor), typeof(UITypeEditor))]
		public virtual ICommandSubroutineDescription Subroutine
		{
			get { return GetSupplier<ICommandSubroutineDescription>(_Subroutine); }
			// The name passed here matches the one raised in SetState and OnSupplierRemoved.
			set { SetSupplier<ICommandSubroutineDescription>("Subroutine", ref _Subroutine, value); }
		}


		public override Type InterfaceType
		{
			get { return typeof(IExecuteSubroutineStatement); }
		}

		public override AutomationObject Clone()
		{
			return new ExecuteSubroutineStatement(this);
		}

		protected override void SetState(AutomationObject original)
		{
			base.SetState(original);
			// Base state is copied first. The as-cast hands the private overload a statement of
			// this type.
			SetState(original as ExecuteSubroutineStatement);
		}

		private void SetState(ExecuteSubroutineStatement original)
		{
			// Only a differing field is replaced, so copying from a statement whose field matches
			// raises no change event.
			if(_Subroutine != original._Subroutine)
			{
				// Stores a new reference built with this statement passed in, not the original's
				// field object.
				_Subroutine = ObjectReference.Clone(original._Subroutine, this);
				OnPropertyChanged("Subroutine");
			}
		}

		public override AutomationObject Create(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent)
		{
			return new ExecuteSubroutineStatement(root, container, id, name, index, switches, parent);
		}

		public override AutomationObject Create(AutomationObject original, AutomationComposite parent, CopyArguments args)
		{
			// The as-cast lets code holding only an AutomationObject create a copy of this type.
			return new ExecuteSubroutineStatement(original as ExecuteSubroutineStatement, parent, args);
		}

		public override AutomationObject Create(AutomationRoot root, string name, InitializeArgs args)
		{
			return new ExecuteSubroutineStatement(root, name, args);
		}

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			// The serialization constructor reads this key back.
			info.AddValue("_Subroutine", _Subroutine, typeof(ObjectReference));
		}

		protected override void OnReading(IFieldReader reader)
		{
			base.OnReading(reader);
			// Base reads its fields first, the same order in which OnWriting writes them.
			_Subroutine = ObjectReference.Read(this, reader, "_Subroutine");
		}

		protected override void OnWriting(IFieldWriter writer)
		{
			base.OnWriting(writer);
			ObjectReference.Write(writer, "_Subroutine", _Subroutine);
		}

		protected override void OnRemoved(AutomationComposite obj)
		{
			// The reference is told of the removal before base handling runs.
			ObjectReference.OnSourceRemoved(_Subroutine, obj);
			base.OnRemoved(obj);
		}

		protected override void OnSupplierRemoved(AutomationObject obj)
		{
			base.OnSupplierRemoved(obj);

			// Only removal of the resolved subroutine clears the field. Any other supplier leaves
			// it as is.
			if(obj == Subroutine)
			{
				// Called while _Subroutine still holds the old reference.
				CreateMemento();
				_Subroutine = null;
				OnPropertyChanged("Subroutine");
			}
		}

		protected override void OnResolveReferences(AutomationObject copyRoot, AutomationObject originalRoot, AutomationObject original)
		{
			base.OnResolveReferences(copyRoot, originalRoot, original);

			// Rebuilds the reference from the original's field relative to copyRoot and
			// originalRoot, replacing what SetState copied.
			_Subroutine = ObjectReference.OnResolveReference(copyRoot, this, originalRoot, (original as ExecuteSubroutineStatement)._Subroutine);

		}
	}
}
