using System;
using System.Runtime.Serialization;
using Syritia.Internal.ObjectStore.DomainObjects;
using Syritia.Internal.ObjectStore.Data;
using Syritia.Internal.ObjectStore.Model;
using Syritia.ObjectStore.DomainObjects;

namespace BelneVel.Atoms.Device
{
	///<summary>
	/// Darstellung der Zuordnung zwischen Sicherheitsgerät und Steuerung.
	///</summary>
	[Serializable]
	public class ControllerSafetyDescription : DomainObject, IPersistentObject, IControllerSafetyDescription
	{
		///<summary>
		/// Default-Konstruktor.
		///</summary>
		public ControllerSafetyDescription()
		{
		}
	
		/// <summary>
		/// Factory form used by Create; SafetyId starts at 0 and both flags start false.
		/// </summary>
		public ControllerSafetyDescription( AutomationRoot root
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
		public ControllerSafetyDescription( AutomationRoot root, string name, InitializeArgs args ) : base( root, name, args )
		{
		}

		///<summary>
		///Konstruktor für die Erzeugung eines Objekts auf der PC-Seite,
		///welches gemäß den im Parameterliste übergebenen Argumenten in die Datenhaltung
		///kopiert wird.<br/>
		///Mit dem Aufruf wird die von <code>IDomainObjectExtension.ObjectId</code> abgeleitete
		///Id des Objektes auf Null gesetzt.
		///</summary>
		public ControllerSafetyDescription(ControllerSafetyDescription original, AutomationComposite parent, CopyArguments args) : base(original, parent, args)
		{
			// Base copy first, then SafetyId and both flags through SetState, raising
			// PropertyChanged only for values that differ.
			SetState(original);
		}
	
		///<summary> 
		/// Kopierkonstruktor für Clone
		/// </summary>
		public ControllerSafetyDescription(ControllerSafetyDescription original) : base(original)
		{
			SetState(original);
		}
	
		///<summary>
		///Konstruktor für die Deserialisierung.
		///</summary>
		public ControllerSafetyDescription( SerializationInfo info, StreamingContext context ) : base( info, context )
		{
			// Keys must match GetObjectData; the base constructor has already restored inherited
			// state.
			_SafetyId = info.GetInt32( "_SafetyId" );
			_IndependentEmergencyStop = info.GetBoolean( "_IndependentEmergencyStop" );
			_IndependentOperatorSafety = info.GetBoolean( "_IndependentOperatorSafety" );
		}
	
	
		///<summary>
		///Komposition der safety-Devices.
		///</summary>
		public virtual IDomainObjectList<ISafetyDeviceDescription> SafetyDevices
		{
			// A new wrapper over the "SafetyDevices" composition on each get; the devices
			// themselves are owned by the composition, not by this property.
			get { return new CompositionList<ISafetyDeviceDescription>( this, "SafetyDevices" ); }
			set { }
		}

		///<summary>
		///Einfache Eigenschaft der eindeutigen Identifizierung des Moduls.
		///@Remarks ProgramReference ByValue hex hexid
		///</summary>
		[PersistentAttribute( )]
		private int _SafetyId;
		///<summary>
		///Einfache Eigenschaft der eindeutigen Identifizierung des Moduls.
		///@Remarks ProgramReference ByValue hex hexid
		///</summary>
		public virtual int SafetyId
		{
			// Stored as a plain int with no range check; SetField is the only place that raises
			// PropertyChanged for it.
			get { return _SafetyId; }
			set { SetField<int>( "SafetyId", ref _SafetyId, value ); }
		}

		///<summary>
		///Einfache Eigenschaft eines zusätzlich angeschlossenen Sicherheitsgerätes, welches durch das
		///Betätigen des Notausschalters die Bewegung im System stoppt.<br/>
		///(Falls ein codierter MFK arbeitet oder ein NAS an einer RDW eingesetzt ist)
		///</summary>
		[PersistentAttribute( )]
		private bool _IndependentEmergencyStop;
		///<summary>
		///Einfache Eigenschaft eines zusätzlich angeschlossenen Sicherheitsgerätes, welches durch das
		///Betätigen des Notausschalters die Bewegung im System stoppt.<br/>
		///(Falls ein codierter MFK arbeitet oder ein NAS an einer RDW eingesetzt ist)
		///</summary>
		public virtual bool IndependentEmergencyStop
		{
			get { return _IndependentEmergencyStop; }
			// Both flags are independent; setting one never changes the other.
			set { SetField<bool>( "IndependentEmergencyStop", ref _IndependentEmergencyStop, value ); }
		}

		///<summary>
		///Einfache Eigenschaft eines zusätzlich angeschlossenen Sicherheitsgerätes, welches durch das
		/// Öffnen der Schutzeinrichtung die Bewegung im System stoppt.
		///(Falls ein codierter MFK arbeitet oder ein NAS an einer RDW eingesetzt ist)
		///</summary>
		[PersistentAttribute( )]
		private bool _IndependentOperatorSafety;
		///<summary>
		///Einfache Eigenschaft eines zusätzlich angeschlossenen Sicherheitsgerätes, welches durch das
		/// Öffnen der Schutzeinrichtung die Bewegung im System stoppt.
		///(Falls ein codierter MFK arbeitet oder ein NAS an einer RDW eingesetzt ist)
		///</summary>
		public virtual bool IndependentOperatorSafety
		{
			get { return _IndependentOperatorSafety; }
			set { SetField<bool>( "IndependentOperatorSafety", ref _IndependentOperatorSafety, value ); }
		}

		/// <summary>
		/// Der Interface-Typ des Objektes, der bei der Registrierung in der Datenhaltung verwendet wird.
		/// </summary>
		public override System.Type InterfaceType
		{
			get
			{
				// The store registers this object under the interface type, not the concrete
				// class.
				return typeof(IControllerSafetyDescription);
			}
		}
	
		/// <summary>
		/// Der Typinformation als <code>string</code> der Klasse, die vom AOP-Runtime benutzt wird,
		/// um bei der Deserialisierung ein Objekt zu erstellen.
		/// </summary>
		private static readonly string TypeInfoString = typeof ( ControllerSafetyDescription ).FullName + ", BelneVel.AtomsImpl";
	
		///<summary> 
		/// Explict implementation for IPersistentObject.TypeInfo.
		/// </summary>
		[KeepImplementation( )]
		string IPersistentObject.TypeInfo
		{
			get
			{
				// Renaming the class or namespace changes this string and thus how stored objects
				// are recreated.
				return TypeInfoString;
			}
		}
	
		public override AutomationObject Clone()
		{
			return new ControllerSafetyDescription( this );
		}
	
		protected override void SetState( AutomationObject original )
		{
			base.SetState( original );
			SetState( original as ControllerSafetyDescription );
		}
	
		private void SetState( ControllerSafetyDescription original)
		{
			// Comparing before assigning keeps change notifications to fields whose value actually
			// differs.
			if ( _SafetyId != original._SafetyId)
			{
				_SafetyId = original._SafetyId;
				OnPropertyChanged( "SafetyId" );
			}
			if ( _IndependentEmergencyStop != original._IndependentEmergencyStop)
			{
				_IndependentEmergencyStop = original._IndependentEmergencyStop;
				OnPropertyChanged( "IndependentEmergencyStop" );
			}
			if ( _IndependentOperatorSafety != original._IndependentOperatorSafety)
			{
				_IndependentOperatorSafety = original._IndependentOperatorSafety;
				OnPropertyChanged( "IndependentOperatorSafety" );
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
			return new ControllerSafetyDescription( root, container, id, name, index, switches, parent );
		}
	
		public override AutomationObject Create(AutomationObject original, AutomationComposite parent, CopyArguments args)
		{
			// The as cast passes null to the copy constructor when the original is of another
			// type.
			return new ControllerSafetyDescription(original as ControllerSafetyDescription, parent, args);
		}

		public override AutomationObject Create( AutomationRoot root, string name, InitializeArgs args )
		{
			return new ControllerSafetyDescription( root, name, args );
		}

		public override void GetObjectData( SerializationInfo info, StreamingContext context )
		{
			base.GetObjectData( info, context );
			info.AddValue( "_SafetyId", _SafetyId );
			info.AddValue( "_IndependentEmergencyStop", _IndependentEmergencyStop );
			info.AddValue( "_IndependentOperatorSafety", _IndependentOperatorSafety );
		}

		protected override void OnReading( IFieldReader reader )
		{	// Reihenfolge durch Vertrag zur Reihenfolge der Felder in der FBT-Datei festgelegt.
			// Base fields first, then SafetyId and the two flags; OnWriting must keep the same
			// sequence.
			base.OnReading( reader );
			_SafetyId = reader.ReadValue<int>( "_SafetyId" );
			_IndependentEmergencyStop = reader.ReadValue<bool>( "_IndependentEmergencyStop" );
			_IndependentOperatorSafety = reader.ReadValue<bool>( "_IndependentOperatorSafety" );
		}

		protected override void OnWriting( IFieldWriter writer )
		{
			base.OnWriting( writer );
			// Order mirrors OnReading exactly; a new field has to be appended at the same position
			// in both.
			writer.Write( "_SafetyId", _SafetyId );
			writer.Write( "_IndependentEmergencyStop", _IndependentEmergencyStop );
			writer.Write( "_IndependentOperatorSafety", _IndependentOperatorSafety );
		}
	}
}
