/*
 * Declares a small test domain in which three interfaces mark persistent values, compositions and
 * an association with attributes, and three classes implement them. Each class has the
 * constructors the store uses to create, load, copy and clone objects, plus Create overloads that
 * dispatch to them. SetState copies the class's own fields after the base state, and OnWriting and
 * OnReading use the same string key per field, so the two must stay in step. Machine also keeps
 * its partner link correct when the partner is removed and when a copy is made.
 */
using System;
using System.Runtime.Serialization;
using Syritia.Internal.ObjectStore.Data;
using Syritia.Internal.ObjectStore.DomainObjects;
using Syritia.Internal.ObjectStore.Model;
using Syritia.ObjectStore.DomainObjects;

namespace ObjectStore.Tests
{
	// Small domain declared the way the atoms are: interfaces with the attributes, generated-style implementations.
	public interface IPlant : IDomainObject
	{
		[Persistent]
		string Identifier { get; set; }

		/// <summary>
		/// Composition children are copied and removed together with their owner, as the tests show
		/// for axes.
		/// </summary>
		[Composition]
		IDomainObjectList<IMachine> Machines { get; }
	}

	public interface IMachine : IDomainObject
	{
		[Persistent]
		int Speed { get; set; }

		[Composition]
		IDomainObjectList<IAxis> Axes { get; }

		/// <summary>
		/// The association names the supplier role and the property Partner, so a machine
		/// references its partner without owning it.
		/// </summary>
		[Association(AssociationRole.Supplier, "Partner")]
		IMachine Partner { get; set; }
	}

	public interface IAxis : IDomainObject
	{
		[Persistent]
		double Limit { get; set; }
	}

	[Serializable]
	public class Plant : DomainObject, IPersistentObject, IPlant
	{
		[Persistent]
		private string _Identifier;

		public Plant() { }
		public Plant(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent) : base(root, container, id, name, index, switches, parent) { }
		public Plant(AutomationRoot root, string name, InitializeArgs args) : base(root, name, args) { }
		public Plant(Plant original, AutomationComposite parent, CopyArguments args) : base(original, parent, args) { this.SetState(original); }
		public Plant(Plant original) : base(original) { this.SetState(original); }
		public Plant(SerializationInfo info, StreamingContext context) : base(info, context) { }

		string IPersistentObject.TypeInfo => typeof(Plant).FullName + ", ObjectStore.Tests";

		public virtual string Identifier
		{
			get { return this._Identifier; }
			// Setting through SetField rather than the field directly is what lets transactions
			// record, undo and redo the change.
			set { this.SetField<string>("Identifier", ref this._Identifier, value); }
		}

		/// <summary>
		/// A new list wrapper bound to this plant and the composition name is made on every access.
		/// </summary>
		public virtual IDomainObjectList<IMachine> Machines => new CompositionList<IMachine>(this, "Machines");

		public override Type InterfaceType => typeof(IPlant);
		public override AutomationObject Clone() => new Plant(this);

		protected override void SetState(AutomationObject original)
		{
			base.SetState(original);
			// Runs after the base state for both the copy and the clone constructors.
			this._Identifier = ((Plant)original)._Identifier;
		}

		public override AutomationObject Create(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent) => new Plant(root, container, id, name, index, switches, parent);
		public override AutomationObject Create(AutomationObject original, AutomationComposite parent, CopyArguments args) => new Plant((Plant)original, parent, args);
		public override AutomationObject Create(AutomationRoot root, string name, InitializeArgs args) => new Plant(root, name, args);

		protected override void OnReading(IFieldReader reader)
		{
			base.OnReading(reader);
			// The key must match the one written in OnWriting.
			this._Identifier = reader.ReadValue<string>("_Identifier");
		}

		protected override void OnWriting(IFieldWriter writer)
		{
			base.OnWriting(writer);
			writer.Write("_Identifier", this._Identifier);
		}
	}

	[Serializable]
	public class Machine : DomainObject, IPersistentObject, IMachine
	{
		[Persistent]
		private int _Speed;
		[Persistent]
		private ObjectReference _Partner;

		public Machine() { }
		public Machine(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent) : base(root, container, id, name, index, switches, parent) { }
		/// <summary>
		/// New machines set up the Axes composition with one axis here, which is why BuildProject
		/// can set Axes[0] right away.
		/// </summary>
		public Machine(AutomationRoot root, string name, InitializeArgs args) : base(root, name, args) { this.InitializeComposition("Axes", typeof(IDomainObjectList<IAxis>), 1); }
		public Machine(Machine original, AutomationComposite parent, CopyArguments args) : base(original, parent, args) { this.SetState(original); }
		public Machine(Machine original) : base(original) { this.SetState(original); }
		public Machine(SerializationInfo info, StreamingContext context) : base(info, context) { }

		string IPersistentObject.TypeInfo => typeof(Machine).FullName + ", ObjectStore.Tests";

		public virtual int Speed
		{
			get { return this._Speed; }
			set { this.SetField<int>("Speed", ref this._Speed, value); }
		}

		public virtual IDomainObjectList<IAxis> Axes => new CompositionList<IAxis>(this, "Axes");

		public virtual IMachine Partner
		{
			// The partner is stored as an ObjectReference and resolved to the machine on each get.
			get { return this.GetSupplier<IMachine>(this._Partner); }
			set { this.SetSupplier<IMachine>("Partner", ref this._Partner, value); }
		}

		public override Type InterfaceType => typeof(IMachine);
		public override AutomationObject Clone() => new Machine(this);

		protected override void SetState(AutomationObject original)
		{
			base.SetState(original);
			var machine = (Machine)original;
			this._Speed = machine._Speed;
			// ObjectReference.Clone gives this machine its own reference, still aimed at the
			// original's partner, which is why a copy of M1 points at M2.
			this._Partner = ObjectReference.Clone(machine._Partner, this);
		}

		public override AutomationObject Create(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent) => new Machine(root, container, id, name, index, switches, parent);
		public override AutomationObject Create(AutomationObject original, AutomationComposite parent, CopyArguments args) => new Machine((Machine)original, parent, args);
		public override AutomationObject Create(AutomationRoot root, string name, InitializeArgs args) => new Machine(root, name, args);

		protected override void OnReading(IFieldReader reader)
		{
			base.OnReading(reader);
			this._Speed = reader.ReadValue<int>("_Speed");
			// The link is read and written under the key _Partner, and the save test's Same check
			// shows it resolves to the loaded object.
			this._Partner = ObjectReference.Read(this, reader, "_Partner");
		}

		protected override void OnWriting(IFieldWriter writer)
		{
			base.OnWriting(writer);
			writer.Write("_Speed", this._Speed);
			ObjectReference.Write(writer, "_Partner", this._Partner);
		}

		/// <summary>
		/// When the removed supplier is the partner, a memento is taken before clearing the link,
		/// so undo can bring it back, as the command test shows.
		/// </summary>
		protected override void OnSupplierRemoved(AutomationObject obj)
		{
			base.OnSupplierRemoved(obj);
			if (this._Partner != null && this._Partner.Target == obj)
			{
				this.CreateMemento();
				this._Partner = null;
			}
		}

		protected override void OnResolveReferences(AutomationObject copyRoot, AutomationObject originalRoot, AutomationObject original)
		{
			base.OnResolveReferences(copyRoot, originalRoot, original);
			// After a copy, the reference is resolved against both roots, so a partner outside the
			// copied tree keeps its target, as in the copy test where the copy still references
			// M2.
			this._Partner = ObjectReference.OnResolveReference(copyRoot, this, originalRoot, ((Machine)original)._Partner);
		}
	}

	[Serializable]
	public class Axis : DomainObject, IPersistentObject, IAxis
	{
		[Persistent]
		private double _Limit;

		public Axis() { }
		public Axis(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent) : base(root, container, id, name, index, switches, parent) { }
		public Axis(AutomationRoot root, string name, InitializeArgs args) : base(root, name, args) { }
		public Axis(Axis original, AutomationComposite parent, CopyArguments args) : base(original, parent, args) { this.SetState(original); }
		public Axis(Axis original) : base(original) { this.SetState(original); }
		public Axis(SerializationInfo info, StreamingContext context) : base(info, context) { }

		string IPersistentObject.TypeInfo => typeof(Axis).FullName + ", ObjectStore.Tests";

		public virtual double Limit
		{
			get { return this._Limit; }
			set { this.SetField<double>("Limit", ref this._Limit, value); }
		}

		public override Type InterfaceType => typeof(IAxis);
		public override AutomationObject Clone() => new Axis(this);

		protected override void SetState(AutomationObject original)
		{
			base.SetState(original);
			this._Limit = ((Axis)original)._Limit;
		}

		public override AutomationObject Create(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent) => new Axis(root, container, id, name, index, switches, parent);
		public override AutomationObject Create(AutomationObject original, AutomationComposite parent, CopyArguments args) => new Axis((Axis)original, parent, args);
		public override AutomationObject Create(AutomationRoot root, string name, InitializeArgs args) => new Axis(root, name, args);

		protected override void OnReading(IFieldReader reader)
		{
			base.OnReading(reader);
			this._Limit = reader.ReadValue<double>("_Limit");
		}

		protected override void OnWriting(IFieldWriter writer)
		{
			base.OnWriting(writer);
			writer.Write("_Limit", this._Limit);
		}
	}
}
