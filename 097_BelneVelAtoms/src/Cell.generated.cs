/*
 * Defines the named domain module that owns a cell's content as named compositions: products, a
 * world frame, paths, physical objects, device controllers, external files, robot networks,
 * subroutines and connections. Each list property builds a fresh CompositionList over a
 * composition name on every get, and World is read and written through
 * GetComposition/SetComposition, so those strings are the real keys. Only the normal-creation
 * constructor sets up compositions (Products and World) and then names the first product; the
 * blank, copy, clone and deserialization constructors do not. Apart from compositions, only
 * _Identifier is handled here, through both ISerializable and the IFieldReader/IFieldWriter hooks.
 */
using System;
using System.Drawing.Design;
using System.Runtime.Serialization;
using System.ComponentModel;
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
	/// Implementation of <see cref="ICell"/>.
	/// </summary>
	[Serializable()]
	public class Cell : NamedDomainModule, ISerializable, IPersistentObject, ICell
	{
		#region TypeData accessor
		/// <summary>
		/// Computed once for the type, for example "BelneVel.Atoms.Cell, BelneVel.AtomsImpl", and
		/// returned by the explicit IPersistentObject.TypeInfo.
		/// </summary>
		static readonly string TypeInfoString = typeof(Cell).FullName + ", BelneVel.AtomsImpl";
		[KeepImplementation()]
		string IPersistentObject.TypeInfo { get { return TypeInfoString; } }
		#endregion

		#region Persistent fields
		[Persistent()]
		private string _Identifier;
		#endregion

		#region Private implementation methods
		/// <summary>
		/// The body is empty and does not call base.Remove, so calling Remove on a Cell does
		/// nothing in this class.
		/// </summary>
		[KeepImplementation()]
		public override void Remove()
		{
		}

		private void InitializeFirstProduct()
		{
			// Indexes Products[0] without a check, so the Products composition must already hold
			// an element. The name comes from the DefaultProductName resource and is applied
			// through SetDefaultName.
			ObjectStoreExtensions.SetDefaultName((IDomainObject)Products[0], BelneVel.Atoms.Properties.Resources.DefaultProductName);
		}
		#endregion

		#region Constructors
		/// <summary>
		/// Serialization constructor.
		/// </summary>
		public Cell() { }
		/// <summary>
		/// Constructor used for initial blank activation.
		/// </summary>
		public Cell(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent) : base(root, container, id, name, index, switches, parent) { }
		/// <summary>
		/// Constructor used for normal creation.
		/// </summary>
		public Cell(AutomationRoot root, string name, InitializeArgs args) : base(root, name, args)
		{
			// These names must match the strings used by the Products and World properties, which
			// look their compositions up by name.
			this.InitializeComposition("Products", typeof(IDomainObjectList<BelneVel.Atoms.Product.IProduct>), 1);
			this.InitializeComposition("World", typeof(BelneVel.Atoms.Kinematic.IGeometricFrame), 1);

			// Must follow the Products initialization above, since it reads Products[0].
			InitializeFirstProduct();
		}
		/// <summary>
		/// Constructor used for copy
		/// </summary>
		public Cell(Cell original, AutomationComposite parent, Syritia.Internal.ObjectStore.Model.CopyArguments args) : base(original, parent, args)
		{
			this.SetState(original);
		}
		/// <summary>
		/// Constructor used for clone
		/// </summary>
		public Cell(Cell original) : base(original)
		{
			// Overload resolution picks the private SetState(Cell) because original is typed Cell,
			// so only _Identifier is copied here.
			SetState(original);
		}
		/// <summary>
		/// Constructor used for deserialization.
		/// </summary>
		public Cell(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			this._Identifier = (string)info.GetString("_Identifier");
		}
		#endregion

		#region Properties
		[Editor(typeof(Syritia.ObjectStore.DomainObjects.CompositionEditor), typeof(UITypeEditor))]
		public virtual IDomainObjectList<BelneVel.Atoms.Device.IDeviceController> DeviceControllers
		{
			// A new wrapper is created on each get, so two reads return different wrapper objects
			// over the same "DeviceControllers" composition.
			get { return new CompositionList<BelneVel.Atoms.Device.IDeviceController>(this, "DeviceControllers"); }
		}

		/// <summary>
		/// Unlike most lists here, this property carries no Editor attribute naming
		/// CompositionEditor.
		/// </summary>
		public virtual IDomainObjectList<BelneVel.Atoms.Device.IExternalFile> ExternalFiles
		{
			get { return new CompositionList<BelneVel.Atoms.Device.IExternalFile>(this, "ExternalFiles"); }
		}

		/// <summary>
		/// ReadOnly(true) affects designers such as a property grid. The public setter still works
		/// from code.
		/// </summary>
		[System.ComponentModel.ReadOnly(true)]
		public virtual string Identifier
		{
			get { return this._Identifier; }
			set { SetField<string>("Identifier", ref this._Identifier, value); }
		}

		[Editor(typeof(Syritia.ObjectStore.DomainObjects.CompositionEditor), typeof(UITypeEditor))]
		public virtual IDomainObjectList<BelneVel.Atoms.Path.IPath> Paths
		{
			get { return new CompositionList<BelneVel.Atoms.Path.IPath>(this, "Paths"); }
		}

		[Editor(typeof(Syritia.ObjectStore.DomainObjects.CompositionEditor), typeof(UITypeEditor))]
		public virtual IDomainObjectList<BelneVel.Atoms.PhysicalObject.IPhysicalObject> PhysicalObjects
		{
			get { return new CompositionList<BelneVel.Atoms.PhysicalObject.IPhysicalObject>(this, "PhysicalObjects"); }
		}

		[Editor(typeof(Syritia.ObjectStore.DomainObjects.CompositionEditor), typeof(UITypeEditor))]
		public virtual IDomainObjectList<BelneVel.Atoms.Product.IProduct> Products
		{
			get { return new CompositionList<BelneVel.Atoms.Product.IProduct>(this, "Products"); }
		}

		[Editor(typeof(Syritia.ObjectStore.DomainObjects.CompositionEditor), typeof(UITypeEditor))]
		public virtual IDomainObjectList<BelneVel.Atoms.Device.IRobotsNetwork> RobotNetworks
		{
			get { return new CompositionList<BelneVel.Atoms.Device.IRobotsNetwork>(this, "RobotNetworks"); }
		}

		[Editor(typeof(Syritia.ObjectStore.DomainObjects.CompositionEditor), typeof(UITypeEditor))]
		public virtual IDomainObjectList<BelneVel.Atoms.Actions.ICommandSubroutineDescription> Subroutines
		{
			get { return new CompositionList<BelneVel.Atoms.Actions.ICommandSubroutineDescription>(this, "Subroutines"); }
		}

		public virtual BelneVel.Atoms.Kinematic.IGeometricFrame World
		{
			// World is a single composition rather than a list. It is set up together with
			// Products only in the normal-creation constructor.
			get { return GetComposition<BelneVel.Atoms.Kinematic.IGeometricFrame>("World"); }
			set { SetComposition<BelneVel.Atoms.Kinematic.IGeometricFrame>("World", value); }
		}

		public virtual IDomainObjectList<IDomainObjectConnection> Connections
		{
			get { return new CompositionList<IDomainObjectConnection>(this, "Connections"); }
		}
		#endregion

		#region Methods
		/// <summary>
		/// Overridden only to attach ReadOnly(true); get and set forward to the base unchanged.
		/// </summary>
		[System.ComponentModel.ReadOnly(true)]
		public override string Name
		{
			get
			{
				return base.Name;
			}

			set
			{
				base.Name = value;
			}
		}

		public override Type InterfaceType
		{
			get { return typeof(ICell); }
		}

		public override AutomationObject Clone()
		{
			return new Cell(this);
		}

		protected override void SetState(AutomationObject original)
		{
			base.SetState(original);
			// For an original that is not a Cell, the as cast gives null and the private overload
			// dereferences it, so callers must pass a Cell.
			SetState(original as Cell);
		}

		private void SetState(Cell original)
		{
			// OnPropertyChanged("Identifier") is raised only when the values differ. Equal
			// identifiers leave state and listeners untouched.
			if (_Identifier != original._Identifier)
			{
				this._Identifier = original._Identifier;
				OnPropertyChanged("Identifier");
			}
		}
		#endregion

		#region Factory Methods
		public override AutomationObject Create(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent)
		{
			return new Cell(root, container, id, name, index, switches, parent);
		}

		public override AutomationObject Create(AutomationObject original, AutomationComposite parent, Syritia.Internal.ObjectStore.Model.CopyArguments args)
		{
			// The cast throws InvalidCastException when original is not a Cell.
			return new Cell((Cell)original, parent, args);
		}

		public override AutomationObject Create(AutomationRoot root, string name, InitializeArgs args)
		{
			return new Cell(root, name, args);
		}
		#endregion

		#region Save and Load
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("_Identifier", this._Identifier);
		}

		protected override void OnReading(IFieldReader reader)
		{
			base.OnReading(reader);
			// The key must match the one OnWriting writes, and base data is read before this
			// class's field.
			this._Identifier = reader.ReadValue<string>("_Identifier");
		}

		protected override void OnWriting(IFieldWriter writer)
		{
			base.OnWriting(writer);
			writer.Write("_Identifier", this._Identifier);
		}
		#endregion
	}
}
