using System;
using System.Runtime.Serialization;
using System.ComponentModel;
using Syritia.Internal.ObjectStore.DomainObjects;
using Syritia.Internal.ObjectStore.Data;
using Syritia.Internal.ObjectStore.Model;
using Syritia.ObjectStore.DomainObjects;

namespace BelneVel.Atoms.Device
{

	///<summary>
	/// Beschreibung des Feldbustyps.
	///</summary>
	[Serializable]
	public class FieldBusDescription : NamedDomainObject, IPersistentObject, IFieldBusDescription
	{
		///<summary>
		/// Default-Konstruktor.
		///</summary>
		public FieldBusDescription()
		{
		}
	
		/// <summary>
		/// Seven-argument form used by the matching Create factory; it only forwards to the base,
		/// so VendorId, ProductCode and NodeType start at their defaults, strings at null and
		/// BusCategoryValue at Guid.Empty.
		/// </summary>
		public FieldBusDescription( AutomationRoot root
			, AutomationComposite container
			, int id
			, string name
			, int index
			, short switches
			, AutomationComposite parent)
			: base( root, container, id, name, index, switches, parent)
		{
		}

		/// <summary>
		/// Parameterkonstruktor.
		/// </summary>
		public FieldBusDescription( AutomationRoot root, string name, InitializeArgs args ) : base( root, name, args )
		{
		}

		///<summary>
		///Konstruktor für die Erzeugung eines Objekts auf der PC-Seite,
		///welches gemäß den im Parameterliste übergebenen Argumenten in die Datenhaltung
		///kopiert wird.<br/>
		///Mit dem Aufruf wird die von <code>IDomainObjectExtension.ObjectId</code> abgeleitete
		///Id des Objektes auf Null gesetzt.
		///</summary>
		public FieldBusDescription(FieldBusDescription original, AutomationComposite parent, CopyArguments args) : base(original, parent, args)
		{
			// Runs after the base copy constructor, so inherited state is copied first and then
			// this class's own fields follow, each raising PropertyChanged only when it differs.
			SetState(original);
		}
	
		///<summary> 
		/// Kopierkonstruktor für Clone
		/// </summary>
		public FieldBusDescription(FieldBusDescription original) : base(original)
		{
			// Same order as the copy constructor above: base state first, then this class's own
			// fields through SetState.
			SetState(original);
		}
	
		///<summary>
		///Konstruktor für die Deserialisierung.
		///</summary>
		public FieldBusDescription( SerializationInfo info, StreamingContext context ) : base( info, context )
		{
			// Each key must match the one written in GetObjectData exactly; a renamed key makes
			// these getters throw SerializationException on streams written with the old name.
			_VendorId = info.GetUInt32( "_VendorId" );
			_Revision = info.GetString( "_Revision" );
			_ParentDevice = (IFieldBusDescription)info.GetValue( "_ParentDevice", typeof(IFieldBusDescription) );
			_NodeType = (FieldBusNodeType)info.GetValue( "_NodeType", typeof(FieldBusNodeType) );
			_ProductCode = info.GetUInt32( "_ProductCode" );
			// GetObjectData stores the Guid as its string form, so it is parsed back here; a
			// string not in Guid format throws FormatException and a null string throws
			// ArgumentNullException.
			_BusCategoryValue = new System.Guid( info.GetString( "_BusCategoryValue" ) );
			_BusCategoryName = info.GetString( "_BusCategoryName" );
		}
	
	
		///<summary>
		///Einfache Eigenschaft des Feldbus-Herstellers.
		///</summary>
		[PersistentAttribute( )]
		private uint _VendorId;
		///<summary>
		///Einfache Eigenschaft des Feldbus-Herstellers.
		///</summary>
		public virtual uint VendorId
		{
			get { return _VendorId; }
			set { SetField<uint>( "VendorId", ref _VendorId, value ); }
		}

		///<summary>
		///Einfache Eigenschaft der Revision des Buschips.
		///</summary>
		[PersistentAttribute( )]
		private string _Revision;
		///<summary>
		///Einfache Eigenschaft der Revision des Buschips.
		///</summary>
		public virtual string Revision
		{
			get { return _Revision; }
			set { SetField<string>( "Revision", ref _Revision, value ); }
		}

		///<summary>
		///Eigenschaft des übergeordneten Knotens.
		///</summary>
		[PersistentAttribute( )]
		private IFieldBusDescription _ParentDevice;
		///<summary>
		///Eigenschaft des übergeordneten Knotens.
		///</summary>
		public virtual IFieldBusDescription ParentDevice
		{
			// Unlike the other properties this one goes through the composition named
			// "ParentDevice", not the _ParentDevice field; the field itself is used only by
			// SetState, serialization, reading and writing.
			get { return GetComposition<IFieldBusDescription>( "ParentDevice" ); }
			set { SetComposition<IFieldBusDescription>( "ParentDevice", value ); }
		}

		///<summary>
		///Knotentyp.
		///</summary>
		[PersistentAttribute( )]
		private FieldBusNodeType _NodeType;
		///<summary>
		///Knotentyp.
		///</summary>
		public virtual FieldBusNodeType NodeType
		{
			get { return _NodeType; }
			set { SetField<FieldBusNodeType>( "NodeType", ref _NodeType, value ); }
		}

		///<summary>
		///Einfache Eigenschaft des Produktcodes.
		///</summary>
		[PersistentAttribute( )]
		private uint _ProductCode;
		///<summary>
		///Einfache Eigenschaft des Produktcodes.
		///</summary>
		public virtual uint ProductCode
		{
			get { return _ProductCode; }
			set { SetField<uint>( "ProductCode", ref _ProductCode, value ); }
		}

		///<summary>
		///Einfache Eigenschaft des Wertes des Bustyps.
		///@Remarks ReadOnly
		///</summary>
		[PersistentAttribute( )]
		private System.Guid _BusCategoryValue;
		///<summary>
		///Einfache Eigenschaft des Wertes des Bustyps.
		///@Remarks ReadOnly
		///</summary>
		[ReadOnly( true )]
		public virtual System.Guid BusCategoryValue
		{
			// ReadOnly(true) only hides editing in property grids; code can still set the value
			// and PropertyChanged is still raised.
			get { return _BusCategoryValue; }
			set { SetField<System.Guid>( "BusCategoryValue", ref _BusCategoryValue, value ); }
		}

		///<summary>
		///Einfache Eigenschaft des Namens des Bustyps.
		///@Remarks ReadOnly
		///</summary>
		[PersistentAttribute( )]
		private string _BusCategoryName;
		///<summary>
		///Einfache Eigenschaft des Namens des Bustyps.
		///@Remarks ReadOnly
		///</summary>
		[ReadOnly( true )]
		public virtual string BusCategoryName
		{
			get { return _BusCategoryName; }
			set { SetField<string>( "BusCategoryName", ref _BusCategoryName, value ); }
		}

		/// <summary>
		/// Der Interface-Typ des Objektes, der bei der Registrierung in der Datenhaltung verwendet wird.
		/// </summary>
		public override System.Type InterfaceType
		{
			get
			{
				// The store registers this object under the interface, not the concrete class.
				return typeof(IFieldBusDescription);
			}
		}
	
		/// <summary>
		/// Der Typinformation als <code>string</code> der Klasse, die vom AOP-Runtime benutzt wird,
		/// um bei der Deserialisierung ein Objekt zu erstellen.
		/// </summary>
		private static readonly string TypeInfoString = typeof ( FieldBusDescription ).FullName + ", BelneVel.AtomsImpl";
	
		///<summary> 
		/// Explict implementation for IPersistentObject.TypeInfo.
		/// </summary>
		[KeepImplementation( )]
		string IPersistentObject.TypeInfo
		{
			get
			{
				// The string names the BelneVel.AtomsImpl assembly, so renaming the class, its
				// namespace or that assembly changes the type info that stored objects are
				// recreated from.
				return TypeInfoString;
			}
		}
	
		public override AutomationObject Clone()
		{
			// Uses the copy constructor, so the clone gets base state plus every field of this
			// class.
			return new FieldBusDescription( this );
		}
	
		protected override void SetState( AutomationObject original )
		{
			// Base state is copied first; the typed overload then handles only the fields declared
			// here.
			base.SetState( original );
			SetState( original as FieldBusDescription );
		}
	
		private void SetState( FieldBusDescription original)
		{
			// Each field is compared before it is assigned, so PropertyChanged fires only for
			// values that really change; copying from an equal original raises no events.
			if ( _VendorId != original._VendorId)
			{
				_VendorId = original._VendorId;
				OnPropertyChanged( "VendorId" );
			}
			if ( _Revision != original._Revision)
			{
				_Revision = original._Revision;
				OnPropertyChanged( "Revision" );
			}
			if ( _ParentDevice != original._ParentDevice)
			{
				// The parent is copied through CloneField rather than shared; the test above
				// compares references, so an equal but distinct object still triggers the copy.
				_ParentDevice = CloneField<IFieldBusDescription>( original._ParentDevice );
				OnPropertyChanged( "ParentDevice" );
			}
			if ( _NodeType != original._NodeType)
			{
				_NodeType = original._NodeType;
				OnPropertyChanged( "NodeType" );
			}
			if ( _ProductCode != original._ProductCode)
			{
				_ProductCode = original._ProductCode;
				OnPropertyChanged( "ProductCode" );
			}
			// Guid is a value type, so Equals compares the contents, not the instance.
			if ( !_BusCategoryValue.Equals( original._BusCategoryValue ) )
			{
				_BusCategoryValue = original._BusCategoryValue;
				OnPropertyChanged( "BusCategoryValue" );
			}
			if ( _BusCategoryName != original._BusCategoryName)
			{
				_BusCategoryName = original._BusCategoryName;
				OnPropertyChanged( "BusCategoryName" );
			}
		}
	
		public override AutomationObject Create( AutomationRoot root
			, AutomationComposite container
			, int id
			, string name
			, int index
			, short switches
			, AutomationComposite parent)
		{
			return new FieldBusDescription( root, container, id, name, index, switches, parent );
		}
	
		/// <summary>
		/// The original is cast with as, so the copy constructor receives null when given another
		/// type.
		/// </summary>
		public override AutomationObject Create(AutomationObject original, AutomationComposite parent, CopyArguments args)
		{
			return new FieldBusDescription(original as FieldBusDescription, parent, args);
		}

		public override AutomationObject Create( AutomationRoot root, string name, InitializeArgs args )
		{
			return new FieldBusDescription( root, name, args );
		}

		public override void GetObjectData( SerializationInfo info, StreamingContext context )
		{
			base.GetObjectData( info, context );
			info.AddValue( "_VendorId", _VendorId );
			info.AddValue( "_Revision", _Revision );
			// Declared as object so the runtime type of the parent is recorded in the stream.
			info.AddValue( "_ParentDevice", _ParentDevice, typeof(object) );
			info.AddValue( "_NodeType", _NodeType );
			info.AddValue( "_ProductCode", _ProductCode );
			info.AddValue( "_BusCategoryValue", _BusCategoryValue.ToString() );
			info.AddValue( "_BusCategoryName", _BusCategoryName );
		}

		protected override void OnReading( IFieldReader reader )
		{	// Reihenfolge durch Vertrag zur Reihenfolge der Felder in der FBT-Datei festgelegt.
			// Base fields come first, then this class's fields in the fixed order; OnWriting must
			// keep exactly the same sequence.
			base.OnReading( reader );
			_VendorId = reader.ReadValue<uint>( "_VendorId" );
			_Revision = reader.ReadValue<string>( "_Revision" );
			_ParentDevice = reader.ReadValue<IFieldBusDescription>( "_ParentDevice" );
			_NodeType = reader.ReadValue<FieldBusNodeType>( "_NodeType" );
			_ProductCode = reader.ReadValue<uint>( "_ProductCode" );
			// Read as a Guid here, while the SerializationInfo path stores it as a string; the two
			// formats are independent.
			_BusCategoryValue = reader.ReadValue<System.Guid>( "_BusCategoryValue" );
			_BusCategoryName = reader.ReadValue<string>( "_BusCategoryName" );
		}

		protected override void OnWriting( IFieldWriter writer )
		{
			// Write order mirrors OnReading field for field; adding a field means appending it in
			// both places at the same position.
			base.OnWriting( writer );
			writer.Write( "_VendorId", _VendorId );
			writer.Write( "_Revision", _Revision );
			writer.Write( "_ParentDevice", _ParentDevice );
			writer.Write( "_NodeType", _NodeType );
			writer.Write( "_ProductCode", _ProductCode );
			writer.Write( "_BusCategoryValue", _BusCategoryValue );
			writer.Write( "_BusCategoryName", _BusCategoryName );
		}
	}
}
