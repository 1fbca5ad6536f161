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
	/// Ein Knoten mit Verbindung zu einem Feldbustyp.
	///</summary>
	[Serializable]
	public class FieldBusNode : NamedDomainObject, IPersistentObject, IFieldBusNode
	{
		///<summary>
		/// Default-Konstruktor.
		///</summary>
		public FieldBusNode()
		{
		}
	
		/// <summary>
		/// Factory form used by Create; unlike the InitializeArgs constructor it sets up no
		/// CompositeFieldBusDescription composition.
		/// </summary>
		public FieldBusNode( AutomationRoot root
			, AutomationComposite container
			, int id
			, string name
			, int index
			, short switches
			, AutomationComposite parent)
			: base( root, container, id, name, index, switches, parent)
		{
		}

		[KeepImplementation]
		public IFieldBusNode ParentNode
		{
			get
			{
				// Null when this node has no parent or when its parent is not a field bus node,
				// such as the top of the hierarchy.
				return this.Parent as IFieldBusNode;
			}
		}
	
		/// <summary>
		/// Parameterkonstruktor.
		/// </summary>
		public FieldBusNode( AutomationRoot root, string name, InitializeArgs args ) : base( root, name, args )
		{
			// Only this constructor sets up the composition slot for the embedded description,
			// with index 0; copied and deserialized nodes take it from the base instead.
			InitializeComposition( "CompositeFieldBusDescription", typeof(IFieldBusDescription), 0 );
		}

		///<summary>
		///Konstruktor für die Erzeugung eines Objekts auf der PC-Seite,
		///welches gemäß den im Parameterliste übergebenen Argumenten in die Datenhaltung
		///kopiert wird.<br/>
		///Mit dem Aufruf wird die von <code>IDomainObjectExtension.ObjectId</code> abgeleitete
		///Id des Objektes auf Null gesetzt.
		///</summary>
		public FieldBusNode(FieldBusNode original, AutomationComposite parent, CopyArguments args) : base(original, parent, args)
		{
			// Base copy first, then own fields; the description reference is cloned with this node
			// as its new source.
			SetState(original);
		}
	
		///<summary> 
		/// Kopierkonstruktor für Clone
		/// </summary>
		public FieldBusNode(FieldBusNode original) : base(original)
		{
			SetState(original);
		}
	
		///<summary>
		///Konstruktor für die Deserialisierung.
		///</summary>
		public FieldBusNode( SerializationInfo info, StreamingContext context ) : base( info, context )
		{
			_MaterialNumber = info.GetString( "_MaterialNumber" );
			_Vendor = info.GetString( "_Vendor" );
			_SystemTag = info.GetString( "_SystemTag" );
			// The as cast yields null for a stored null, so a node without a description reference
			// deserializes with no supplier.
			_FieldBusDescription = info.GetValue( "_FieldBusDescription", typeof(ObjectReference) ) as ObjectReference;
		}
	
	
		///<summary>
		///Einfache Eigenschaft der Teilenummer.
		///</summary>
		[PersistentAttribute( )]
		private string _MaterialNumber;
		///<summary>
		///Einfache Eigenschaft der Teilenummer.
		///</summary>
		public virtual string MaterialNumber
		{
			get { return _MaterialNumber; }
			set { SetField<string>( "MaterialNumber", ref _MaterialNumber, value ); }
		}

		///<summary>
		///Einfache Eigenschaft des Herstellers.
		///</summary>
		[PersistentAttribute( )]
		private string _Vendor;
		///<summary>
		///Einfache Eigenschaft des Herstellers.
		///</summary>
		public virtual string Vendor
		{
			get { return _Vendor; }
			set { SetField<string>( "Vendor", ref _Vendor, value ); }
		}

		///<summary>
		///Einfache Eigenschaft des Systemnamens.
		///</summary>
		[PersistentAttribute( )]
		private string _SystemTag;
		///<summary>
		///Einfache Eigenschaft des Systemnamens.
		///</summary>
		public virtual string SystemTag
		{
			get { return _SystemTag; }
			set { SetField<string>( "SystemTag", ref _SystemTag, value ); }
		}

		///<summary>
		///Komposition der Knoten dieser Ebene.
		///</summary>
		[System.ComponentModel.Editor( typeof( Syritia.ObjectStore.DomainObjects.CompositionEditor), typeof( System.Drawing.Design.UITypeEditor))]
		public virtual IDomainObjectList<IFieldBusNode> ChildNodes
		{
			// A new wrapper over the "ChildNodes" composition is built on every get; it holds no
			// items of its own, so caching it saves nothing.
			get { return new CompositionList<IFieldBusNode>( this, "ChildNodes" ); }
		}

		///<summary>
		///Referenz auf die Feldbusbeschreibung für die Herstellerspezifische Beschreibung
		///und die Beschreibungsdatei einer Buskomponente eines Busherstellers.
		///</summary>
		[PersistentAttribute( )]
		private ObjectReference _FieldBusDescription;
		///<summary>
		///Referenz auf die Feldbusbeschreibung für die Herstellerspezifische Beschreibung
		///und die Beschreibungsdatei einer Buskomponente eines Busherstellers.
		///</summary>
		public virtual IFieldBusDescription FieldBusDescription
		{
			// The field stores only an ObjectReference; the description object is resolved on each
			// get and can be null once the supplier is gone.
			get { return GetSupplier<IFieldBusDescription>( _FieldBusDescription ); }
			set { SetSupplier<IFieldBusDescription>( "FieldBusDescription", ref _FieldBusDescription, value ); }
		}

		///<summary>
		///Komposition für die Feldbusbeschreibung zur Herstellerspezifischen Beschreibung
		///und der Beschreibungsdatei einer Buskomponente eines Busherstellers.
		///@UtilityElement Bus
		///</summary>
		public virtual IFieldBusDescription CompositeFieldBusDescription
		{
			// This is a separate object owned by the node, distinct from the FieldBusDescription
			// reference above, which points to a description held elsewhere.
			get { return GetComposition<IFieldBusDescription>( "CompositeFieldBusDescription" ); }
			set { SetComposition<IFieldBusDescription>( "CompositeFieldBusDescription", value ); }
		}

		/// <summary>
		/// Der Interface-Typ des Objektes, der bei der Registrierung in der Datenhaltung verwendet wird.
		/// </summary>
		public override System.Type InterfaceType
		{
			get
			{
				return typeof(IFieldBusNode);
			}
		}
	
		/// <summary>
		/// Der Typinformation als <code>string</code> der Klasse, die vom AOP-Runtime benutzt wird,
		/// um bei der Deserialisierung ein Objekt zu erstellen.
		/// </summary>
		private static readonly string TypeInfoString = typeof ( FieldBusNode ).FullName + ", BelneVel.AtomsImpl";
	
		///<summary> 
		/// Explict implementation for IPersistentObject.TypeInfo.
		/// </summary>
		[KeepImplementation( )]
		string IPersistentObject.TypeInfo
		{
			get
			{
				return TypeInfoString;
			}
		}
	
		public override AutomationObject Clone()
		{
			return new FieldBusNode( this );
		}
	
		protected override void SetState( AutomationObject original )
		{
			base.SetState( original );
			SetState( original as FieldBusNode );
		}
	
		private void SetState( FieldBusNode original)
		{
			if ( _MaterialNumber != original._MaterialNumber)
			{
				_MaterialNumber = original._MaterialNumber;
				OnPropertyChanged( "MaterialNumber" );
			}
			if ( _Vendor != original._Vendor)
			{
				_Vendor = original._Vendor;
				OnPropertyChanged( "Vendor" );
			}
			if ( _SystemTag != original._SystemTag)
			{
				_SystemTag = original._SystemTag;
				OnPropertyChanged( "SystemTag" );
			}
			// Reference inequality, so even an equivalent reference is replaced by a fresh clone
			// bound to this node.
			if ( _FieldBusDescription != original._FieldBusDescription)
			{
				_FieldBusDescription = ObjectReference.Clone( original._FieldBusDescription, this );
				OnPropertyChanged( "FieldBusDescription" );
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
			return new FieldBusNode( root, container, id, name, index, switches, parent );
		}
	
		public override AutomationObject Create(AutomationObject original, AutomationComposite parent, CopyArguments args)
		{
			return new FieldBusNode(original as FieldBusNode, parent, args);
		}

		public override AutomationObject Create( AutomationRoot root, string name, InitializeArgs args )
		{
			return new FieldBusNode( root, name, args );
		}

		public override void GetObjectData( SerializationInfo info, StreamingContext context )
		{
			base.GetObjectData( info, context );
			info.AddValue( "_MaterialNumber", _MaterialNumber );
			info.AddValue( "_Vendor", _Vendor );
			info.AddValue( "_SystemTag", _SystemTag );
			// Written with its declared type so the deserialization constructor can read it back
			// as ObjectReference.
			info.AddValue( "_FieldBusDescription", _FieldBusDescription, typeof(ObjectReference) );
		}

		protected override void OnReading( IFieldReader reader )
		{	// Reihenfolge durch Vertrag zur Reihenfolge der Felder in der FBT-Datei festgelegt.
			base.OnReading( reader );
			_MaterialNumber = reader.ReadValue<string>( "_MaterialNumber" );
			_Vendor = reader.ReadValue<string>( "_Vendor" );
			_SystemTag = reader.ReadValue<string>( "_SystemTag" );
			// References go through ObjectReference.Read with this node as owner, not a plain
			// ReadValue, so the link knows its source.
			_FieldBusDescription = ObjectReference.Read( this, reader, "_FieldBusDescription" );
		}

		protected override void OnWriting( IFieldWriter writer )
		{
			base.OnWriting( writer );
			writer.Write( "_MaterialNumber", _MaterialNumber );
			writer.Write( "_Vendor", _Vendor );
			writer.Write( "_SystemTag", _SystemTag );
			// Must stay at the same position as the matching Read in OnReading.
			ObjectReference.Write( writer, "_FieldBusDescription", _FieldBusDescription );
		}

		protected override void OnRemoved( AutomationComposite obj)
		{
			// The reference is released from this node before the base handles removal, while the
			// field still holds it.
			ObjectReference.OnSourceRemoved( _FieldBusDescription, obj );
			base.OnRemoved( obj );
		}

		protected override void OnSupplierRemoved( AutomationObject obj)
		{
			base.OnSupplierRemoved( obj);
			// Compares against the resolved supplier; a removal of any other supplier leaves the
			// reference untouched.
			if (obj == this.FieldBusDescription)
			{
				// The memento is taken before the field is cleared so the previous reference is
				// recorded for restoring.
				CreateMemento();
				_FieldBusDescription = null;
				OnPropertyChanged( "FieldBusDescription" );
			}
		}
	
		protected override void OnResolveReferences(AutomationObject copyRoot, AutomationObject originalRoot, AutomationObject original)
		{
			base.OnResolveReferences(copyRoot, originalRoot, original);
			// After a copy the reference still points into the original tree; this maps it to the
			// matching object under copyRoot.
			_FieldBusDescription = ObjectReference.OnResolveReference(copyRoot, this, originalRoot, (original as FieldBusNode)._FieldBusDescription);
		}
	}
}
