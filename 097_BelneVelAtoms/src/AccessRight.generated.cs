/*
 * Defines a persisted domain object holding a string identifier and an AccessRightMode value.
 * Instances come from the three factory Create methods, each forwarding to the matching
 * constructor, and the copy and clone constructors bring the two fields across through the private
 * SetState overload. The fields are saved and loaded by two separate paths: .NET ISerializable
 * (GetObjectData and the SerializationInfo constructor) and the store's IFieldWriter/IFieldReader
 * hooks. Both paths use the same key strings.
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
	/// Implementation of <see cref="IAccessRight"/>.
	/// </summary>
	[Serializable()]
	public class AccessRight : DomainObject, ISerializable, IPersistentObject, IAccessRight
	{
		#region TypeData accessor
		/// <summary>
		/// Built once per type, for example "BelneVel.Atoms.AccessRight, BelneVel.AtomsImpl", and
		/// returned by the explicit IPersistentObject.TypeInfo.
		/// </summary>
		static readonly string TypeInfoString = typeof(AccessRight).FullName + ", BelneVel.AtomsImpl";
		[KeepImplementation()]
		string IPersistentObject.TypeInfo { get { return TypeInfoString; } }
		#endregion

		#region Persistent fields
		[Persistent()]
		private string _Identifier;
		[Persistent()]
		private AccessRightMode _Mode;
		#endregion

		#region Constructors
		/// <summary>
		/// Serialization constructor.
		/// </summary>
		public AccessRight() { }
		/// <summary>
		/// Constructor used for initial blank activation.
		/// </summary>
		public AccessRight(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent) : base(root, container, id, name, index, switches, parent) { }
		/// <summary>
		/// Constructor used for normal creation.
		/// </summary>
		public AccessRight(AutomationRoot root, string name, InitializeArgs args) : base(root, name, args) { }
		/// <summary>
		/// Constructor used for copy
		/// </summary>
		public AccessRight(AccessRight original, AutomationComposite parent, Syritia.Internal.ObjectStore.Model.CopyArguments args) : base(original, parent, args)
		{
			// Because original is statically an AccessRight, overload resolution picks the private
			// SetState(AccessRight), so only this class's two fields are copied here.
			this.SetState(original);
		}
		/// <summary>
		/// Constructor used for clone
		/// </summary>
		public AccessRight(AccessRight original) : base(original)
		{
			SetState(original);
		}
		/// <summary>
		/// Constructor used for deserialization.
		/// </summary>
		public AccessRight(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			// SerializationInfo throws for a missing name, so these keys must stay the same as
			// those written in GetObjectData or reading saved data fails.
			this._Identifier = (string)info.GetString("_Identifier");
			this._Mode = (AccessRightMode)info.GetValue("_Mode", typeof(AccessRightMode));
		}
		#endregion

		#region Properties
		public virtual string Identifier
		{
			get { return this._Identifier; }
			// Writes go through SetField with the property name instead of assigning the field,
			// while SetState writes _Identifier directly and raises OnPropertyChanged itself.
			set { SetField<string>("Identifier", ref this._Identifier, value); }
		}

		public virtual AccessRightMode Mode
		{
			get { return this._Mode; }
			set { SetField<AccessRightMode>("Mode", ref this._Mode, value); }
		}
		#endregion

		#region Methods
		public override Type InterfaceType
		{
			get { return typeof(IAccessRight); }
		}

		public override AutomationObject Clone()
		{
			return new AccessRight(this);
		}

		protected override void SetState(AutomationObject original)
		{
			base.SetState(original);
			// The as cast yields null when original is not an AccessRight, and the private
			// overload then dereferences it, so callers must pass an AccessRight.
			SetState(original as AccessRight);
		}

		private void SetState(AccessRight original)
		{
			// A change is raised only for a field whose value differs. For example, copying an
			// original with an equal _Identifier but a different _Mode raises only "Mode".
			if (_Identifier != original._Identifier)
			{
				this._Identifier = original._Identifier;
				OnPropertyChanged("Identifier");
			}
			if (_Mode != original._Mode)
			{
				this._Mode = original._Mode;
				OnPropertyChanged("Mode");
			}
		}
		#endregion

		#region Factory Methods
		public override AutomationObject Create(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent)
		{
			return new AccessRight(root, container, id, name, index, switches, parent);
		}

		public override AutomationObject Create(AutomationObject original, AutomationComposite parent, Syritia.Internal.ObjectStore.Model.CopyArguments args)
		{
			// The cast throws InvalidCastException if original is of another type.
			return new AccessRight((AccessRight)original, parent, args);
		}

		public override AutomationObject Create(AutomationRoot root, string name, InitializeArgs args)
		{
			return new AccessRight(root, name, args);
		}
		#endregion

		#region Save and Load
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("_Identifier", this._Identifier);
			info.AddValue("_Mode", this._Mode);
		}

		protected override void OnReading(IFieldReader reader)
		{
			base.OnReading(reader);
			this._Identifier = reader.ReadValue<string>("_Identifier");
			// Keys and order mirror OnWriting, and the base class's fields are read first, just as
			// they are written first.
			this._Mode = reader.ReadValue<AccessRightMode>("_Mode");
		}

		protected override void OnWriting(IFieldWriter writer)
		{
			base.OnWriting(writer);
			writer.Write("_Identifier", this._Identifier);
			writer.Write("_Mode", this._Mode);
		}
		#endregion
	}
}
