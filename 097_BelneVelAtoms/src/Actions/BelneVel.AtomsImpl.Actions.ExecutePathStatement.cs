/*
 * Models a statement that runs a path, holding one reference to an IPath in an ObjectReference
 * field. The field is read through GetSupplier and set through SetSupplier under the name "Path".
 * It is written and read under the key "_Path" both by .NET serialization and by the field reader
 * and writer. Copying goes through SetState and later OnResolveReferences. When the referenced
 * path is removed as a supplier, OnSupplierRemoved clears the field.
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
using BelneVel.Atoms.Path;

namespace BelneVel.Atoms.Actions 
{
	[Serializable]
	public class ExecutePathStatement : Statement, IExecutePathStatement
	{
		public ExecutePathStatement()
		{
		}

		public ExecutePathStatement(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent) : base (root, container, id, name, index, switches, parent)
		{
		}

		public ExecutePathStatement(AutomationRoot root, string name, InitializeArgs args) : base (root, name, args)
		{
		}
		/// <summary>
		/// Copy path reached through Create(original, parent, args). Base copies inherited state,
		/// then SetState copies the reference.
		/// </summary>
		public ExecutePathStatement(ExecutePathStatement original, AutomationComposite parent, CopyArguments args) : base (original, parent, args)
		{
			SetState(original);
		}

		public ExecutePathStatement(ExecutePathStatement original) : base(original)
		{
			SetState(original);
		}

		public ExecutePathStatement(SerializationInfo info, StreamingContext context) : base (info, context)
		{
			// Uses the key written by GetObjectData. The as-cast gives null if the stored value
			// has another type.
			_Path = info.GetValue("_Path", typeof(ObjectReference)) as ObjectReference;
		}

		[PersistentAttribute]
		private ObjectReference _Path;

		[Editor(typeof(AssociationEditor), typeof(UITypeEditor))]
		public virtual IPath Path
		{
			get { return GetSupplier<IPath>(_Path); }
			// "Path" here must equal the name raised in SetState and OnSupplierRemoved.
			set { SetSupplier<IPath>("Path", ref _Path, value); }
		}


		public override Type InterfaceType
		{
			get { return typeof(IExecutePathStatement); }
		}

		public override AutomationObject Clone()
		{
			return new ExecutePathStatement(this);
		}

		protected override void SetState(AutomationObject original)
		{
			base.SetState(original);
			// Base state is copied first. The as-cast gives the private overload this type.
			SetState(original as ExecutePathStatement);
		}

		private void SetState(ExecutePathStatement original)
		{
			// Nothing happens when the fields already match, so no change event is raised in that
			// case.
			if(_Path != original._Path)
			{
				// Builds a fresh reference with this statement passed in, rather than storing the
				// original's field object.
				_Path = ObjectReference.Clone(original._Path, this);
				OnPropertyChanged("Path");
			}
		}

		public override AutomationObject Create(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent)
		{
			return new ExecutePathStatement(root, container, id, name, index, switches, parent);
		}

		public override AutomationObject Create(AutomationObject original, AutomationComposite parent, CopyArguments args)
		{
			// The as-cast turns a general AutomationObject into this type for the copy
			// constructor.
			return new ExecutePathStatement(original as ExecutePathStatement, parent, args);
		}

		public override AutomationObject Create(AutomationRoot root, string name, InitializeArgs args)
		{
			return new ExecutePathStatement(root, name, args);
		}

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("_Path", _Path, typeof(ObjectReference));
		}

		protected override void OnReading(IFieldReader reader)
		{
			base.OnReading(reader);
			// Base reads its fields before this key is read, mirroring OnWriting.
			_Path = ObjectReference.Read(this, reader, "_Path");
		}

		protected override void OnWriting(IFieldWriter writer)
		{
			base.OnWriting(writer);
			ObjectReference.Write(writer, "_Path", _Path);
		}

		protected override void OnRemoved(AutomationComposite obj)
		{
			// The reference is notified before base handling.
			ObjectReference.OnSourceRemoved(_Path, obj);
			base.OnRemoved(obj);
		}

		protected override void OnSupplierRemoved(AutomationObject obj)
		{
			base.OnSupplierRemoved(obj);

			// Compares with the resolved Path, so only removal of that path clears the field.
			if(obj == Path)
			{
				// Runs while _Path still holds the old reference.
				CreateMemento();
				_Path = null;
				OnPropertyChanged("Path");
			}
		}

		protected override void OnResolveReferences(AutomationObject copyRoot, AutomationObject originalRoot, AutomationObject original)
		{
			base.OnResolveReferences(copyRoot, originalRoot, original);

			// Rebuilds the reference from the original's field relative to both roots, overwriting
			// the value SetState copied.
			_Path = ObjectReference.OnResolveReference(copyRoot, this, originalRoot, (original as ExecutePathStatement)._Path);

		}
	}
}
