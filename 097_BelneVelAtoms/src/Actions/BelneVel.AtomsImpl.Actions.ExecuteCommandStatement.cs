/*
 * Models a statement that runs a command on a device, with a parameter list. It holds two
 * references, one to a command description and one to an active device, each in its own
 * ObjectReference field reached through GetSupplier and SetSupplier. Both fields travel together
 * through every step: .NET serialization, field reading and writing, copying in SetState,
 * reference resolution after a copy, and removal handling. Any change to one field's handling
 * normally needs the same change for the other in each of these methods.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Runtime.Serialization;

using Syritia.Internal.ObjectStore.Data;
using Syritia.Internal.ObjectStore.DomainObjects;
using Syritia.Internal.ObjectStore.Model;
using Syritia.ObjectStore.DomainObjects;

using BelneVel.Atoms;
using BelneVel.Atoms.Actions;
using BelneVel.Atoms.Device;

namespace BelneVel.Atoms.Actions 
{
	[Serializable]
	public class ExecuteCommandStatement : Statement, IExecuteCommandStatement
	{
		public ExecuteCommandStatement()
		{
		}

		public ExecuteCommandStatement(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent) : base (root, container, id, name, index, switches, parent)
		{
		}

		public ExecuteCommandStatement(AutomationRoot root, string name, InitializeArgs args) : base (root, name, args)
		{
		}
		/// <summary>
		/// Copy path reached through Create(original, parent, args). The base constructor copies
		/// inherited state before SetState copies both references.
		/// </summary>
		public ExecuteCommandStatement(ExecuteCommandStatement original, AutomationComposite parent, CopyArguments args) : base (original, parent, args)
		{
			SetState(original);
		}

		public ExecuteCommandStatement(ExecuteCommandStatement original) : base(original)
		{
			SetState(original);
		}

		public ExecuteCommandStatement(SerializationInfo info, StreamingContext context) : base (info, context)
		{
			// These two keys must match those written in GetObjectData. Each as-cast leaves its
			// field null if the stored value is not an ObjectReference.
			_Command = info.GetValue("_Command", typeof(ObjectReference)) as ObjectReference;
			_TargetDevice = info.GetValue("_TargetDevice", typeof(ObjectReference)) as ObjectReference;
		}

		[Editor(typeof(CompositionEditor), typeof(UITypeEditor))]
		public virtual IDomainObjectList<ICallParameter> Parameters
		{
			// Each read builds a new CompositionList named "Parameters" over this statement.
			get { return new CompositionList<ICallParameter>(this, "Parameters"); }
		}

		[PersistentAttribute]
		private ObjectReference _Command;

		[Editor(typeof(AssociationEditor), typeof(UITypeEditor))]
		public virtual ICommandSubroutineDescription Command
		{
			get { return GetSupplier<ICommandSubroutineDescription>(_Command); }
			// The name passed here is the one raised in SetState and OnSupplierRemoved.
			set { SetSupplier<ICommandSubroutineDescription>("Command", ref _Command, value); }
		}

		[PersistentAttribute]
		private ObjectReference _TargetDevice;

		[Editor(typeof(AssociationEditor), typeof(UITypeEditor))]
		public virtual IActiveDevice TargetDevice
		{
			get { return GetSupplier<IActiveDevice>(_TargetDevice); }
			// Uses the name "TargetDevice", distinct from Command, so change events for the two
			// properties stay apart.
			set { SetSupplier<IActiveDevice>("TargetDevice", ref _TargetDevice, value); }
		}


		public override Type InterfaceType
		{
			get { return typeof(IExecuteCommandStatement); }
		}

		public override AutomationObject Clone()
		{
			return new ExecuteCommandStatement(this);
		}

		protected override void SetState(AutomationObject original)
		{
			base.SetState(original);
			// Base state is copied first. The as-cast then gives the private overload this type.
			SetState(original as ExecuteCommandStatement);
		}

		private void SetState(ExecuteCommandStatement original)
		{
			// Each field is compared and copied on its own. For example, if only _TargetDevice
			// differs, only the second block runs and only "TargetDevice" is raised.
			if(_Command != original._Command)
			{
				// Stores a fresh reference built with this statement passed in, not the original's
				// field object.
				_Command = ObjectReference.Clone(original._Command, this);
				OnPropertyChanged("Command");
			}
			if(_TargetDevice != original._TargetDevice)
			{
				_TargetDevice = ObjectReference.Clone(original._TargetDevice, this);
				OnPropertyChanged("TargetDevice");
			}
		}

		public override AutomationObject Create(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent)
		{
			return new ExecuteCommandStatement(root, container, id, name, index, switches, parent);
		}

		public override AutomationObject Create(AutomationObject original, AutomationComposite parent, CopyArguments args)
		{
			// The as-cast lets code that only has an AutomationObject get a copy of this type.
			return new ExecuteCommandStatement(original as ExecuteCommandStatement, parent, args);
		}

		public override AutomationObject Create(AutomationRoot root, string name, InitializeArgs args)
		{
			return new ExecuteCommandStatement(root, name, args);
		}

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("_Command", _Command, typeof(ObjectReference));
			// Both fields go into the same SerializationInfo that the serialization constructor
			// reads back.
			info.AddValue("_TargetDevice", _TargetDevice, typeof(ObjectReference));
		}

		protected override void OnReading(IFieldReader reader)
		{
			base.OnReading(reader);
			_Command = ObjectReference.Read(this, reader, "_Command");
			// Reads Command then TargetDevice, the same order in which OnWriting writes them.
			_TargetDevice = ObjectReference.Read(this, reader, "_TargetDevice");
		}

		protected override void OnWriting(IFieldWriter writer)
		{
			base.OnWriting(writer);
			ObjectReference.Write(writer, "_Command", _Command);
			ObjectReference.Write(writer, "_TargetDevice", _TargetDevice);
		}

		protected override void OnRemoved(AutomationComposite obj)
		{
			// Both references are told of the removal before base handling runs.
			ObjectReference.OnSourceRemoved(_TargetDevice, obj);
			ObjectReference.OnSourceRemoved(_Command, obj);
			base.OnRemoved(obj);
		}

		protected override void OnSupplierRemoved(AutomationObject obj)
		{
			base.OnSupplierRemoved(obj);

			// The two checks are independent. If the removed object is both the command and the
			// target device, both blocks run: CreateMemento is called twice, both fields become
			// null, and two change events are raised.
			if(obj == Command)
			{
				// Called before the field is cleared, so the old reference is still set at that
				// point.
				CreateMemento();
				_Command = null;
				OnPropertyChanged("Command");
			}
			if(obj == TargetDevice)
			{
				CreateMemento();
				_TargetDevice = null;
				OnPropertyChanged("TargetDevice");
			}
		}

		protected override void OnResolveReferences(AutomationObject copyRoot, AutomationObject originalRoot, AutomationObject original)
		{
			base.OnResolveReferences(copyRoot, originalRoot, original);

			// Each field is rebuilt from the original statement's matching field relative to
			// copyRoot and originalRoot, overwriting what SetState copied.
			_Command = ObjectReference.OnResolveReference(copyRoot, this, originalRoot, (original as ExecuteCommandStatement)._Command);
			_TargetDevice = ObjectReference.OnResolveReference(copyRoot, this, originalRoot, (original as ExecuteCommandStatement)._TargetDevice);

		}
	}
}
