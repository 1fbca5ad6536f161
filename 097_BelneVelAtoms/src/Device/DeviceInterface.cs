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
	/// Stellt die Schnittstelle dar die zwischen dem VBCode und den IEC61131 Plc-Code konfiguriert werden kann.
	///</summary>
	[Serializable]
	public class DeviceInterface : NamedDomainModule, IPersistentObject, IDeviceInterface
	{
		///<summary>
		/// Default-Konstruktor.
		///</summary>
		public DeviceInterface()
		{
		}
	
		/// <summary>
		/// Factory form used by Create; PLCProjectName starts as null.
		/// </summary>
		public DeviceInterface( AutomationRoot root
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
		public DeviceInterface( AutomationRoot root, string name, InitializeArgs args ) : base( root, name, args )
		{
		}

		///<summary>
		///Konstruktor für die Erzeugung eines Objekts auf der PC-Seite,
		///welches gemäß den im Parameterliste übergebenen Argumenten in die Datenhaltung
		///kopiert wird.<br/>
		///Mit dem Aufruf wird die von <code>IDomainObjectExtension.ObjectId</code> abgeleitete
		///Id des Objektes auf Null gesetzt.
		///</summary>
		public DeviceInterface(DeviceInterface original, AutomationComposite parent, CopyArguments args) : base(original, parent, args)
		{
			// Base copy first, then PLCProjectName through SetState; the Parameters, Commands and
			// Libraries lists are not copied in this class.
			SetState(original);
		}
	
		///<summary> 
		/// Kopierkonstruktor für Clone
		/// </summary>
		public DeviceInterface(DeviceInterface original) : base(original)
		{
			SetState(original);
		}
	
		///<summary>
		///Konstruktor für die Deserialisierung.
		///</summary>
		public DeviceInterface( SerializationInfo info, StreamingContext context ) : base( info, context )
		{
			// Only PLCProjectName is restored here; the key must match GetObjectData.
			_PLCProjectName = info.GetString( "_PLCProjectName" );
		}
	
	
		///<summary>
		///Einfache Eigenschaft des Namens des Inline-Programm, welches PLC-Code beinhaltet, der mit der VB-Variable
		/// verbunden ist.
		///</summary>
		[PersistentAttribute( )]
		private string _PLCProjectName;
		///<summary>
		///Einfache Eigenschaft des Namens des Inline-Programm, welches PLC-Code beinhaltet, der mit der VB-Variable
		/// verbunden ist.
		///</summary>
		public virtual string PLCProjectName
		{
			// Null until set, copied or read; no check on the name is made here.
			get { return _PLCProjectName; }
			set { SetField<string>( "PLCProjectName", ref _PLCProjectName, value ); }
		}

		///<summary>
		///Komposition der Parameter.
		///</summary>
		[System.ComponentModel.Editor( typeof( Syritia.ObjectStore.DomainObjects.CompositionEditor), typeof( System.Drawing.Design.UITypeEditor))]
		public virtual IDomainObjectList<IParameterDescription> Parameters
		{
			// Parameters, Commands and Libraries are each a new wrapper over a composition named
			// by the string; that name must match the composition key used by the store.
			get { return new CompositionList<IParameterDescription>( this, "Parameters" ); }
		}

		///<summary>
		///Komposition der Kommandos.
		///</summary>
		[System.ComponentModel.Editor( typeof( Syritia.ObjectStore.DomainObjects.CompositionEditor), typeof( System.Drawing.Design.UITypeEditor))]
		public virtual IDomainObjectList<BelneVel.Atoms.Actions.ICommandSubroutineDescription> Commands
		{
			get { return new CompositionList<BelneVel.Atoms.Actions.ICommandSubroutineDescription>( this, "Commands" ); }
		}

		///<summary>
		///Komposition der Bibliotheken.
		///</summary>
		[System.ComponentModel.Editor( typeof( Syritia.ObjectStore.DomainObjects.CompositionEditor), typeof( System.Drawing.Design.UITypeEditor))]
		public virtual IDomainObjectList<IExternalFile> Libraries
		{
			get { return new CompositionList<IExternalFile>( this, "Libraries" ); }
		}

		/// <summary>
		/// Der Interface-Typ des Objektes, der bei der Registrierung in der Datenhaltung verwendet wird.
		/// </summary>
		public override System.Type InterfaceType
		{
			get
			{
				// The store registers this object under IDeviceInterface, not the concrete class.
				return typeof(IDeviceInterface);
			}
		}
	
		/// <summary>
		/// Der Typinformation als <code>string</code> der Klasse, die vom AOP-Runtime benutzt wird,
		/// um bei der Deserialisierung ein Objekt zu erstellen.
		/// </summary>
		private static readonly string TypeInfoString = typeof ( DeviceInterface ).FullName + ", BelneVel.AtomsImpl";
	
		///<summary> 
		/// Explict implementation for IPersistentObject.TypeInfo.
		/// </summary>
		[KeepImplementation( )]
		string IPersistentObject.TypeInfo
		{
			get
			{
				// Renaming the class, its namespace or the BelneVel.AtomsImpl assembly changes this
				// string and how stored objects are recreated.
				return TypeInfoString;
			}
		}
	
		public override AutomationObject Clone()
		{
			return new DeviceInterface( this );
		}
	
		protected override void SetState( AutomationObject original )
		{
			base.SetState( original );
			SetState( original as DeviceInterface );
		}
	
		private void SetState( DeviceInterface original)
		{
			// Only the project name is compared and copied; notification fires only if it differs.
			if ( _PLCProjectName != original._PLCProjectName)
			{
				_PLCProjectName = original._PLCProjectName;
				OnPropertyChanged( "PLCProjectName" );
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
			return new DeviceInterface( root, container, id, name, index, switches, parent );
		}
	
		public override AutomationObject Create(AutomationObject original, AutomationComposite parent, CopyArguments args)
		{
			return new DeviceInterface(original as DeviceInterface, parent, args);
		}

		public override AutomationObject Create( AutomationRoot root, string name, InitializeArgs args )
		{
			return new DeviceInterface( root, name, args );
		}

		public override void GetObjectData( SerializationInfo info, StreamingContext context )
		{
			base.GetObjectData( info, context );
			// The three composition lists are not written here; only PLCProjectName is this
			// class's own stored field.
			info.AddValue( "_PLCProjectName", _PLCProjectName );
		}

		protected override void OnReading( IFieldReader reader )
		{	// Reihenfolge durch Vertrag zur Reihenfolge der Felder in der FBT-Datei festgelegt.
			// Base fields first, then PLCProjectName; OnWriting must keep the same order.
			base.OnReading( reader );
			_PLCProjectName = reader.ReadValue<string>( "_PLCProjectName" );
		}

		protected override void OnWriting( IFieldWriter writer )
		{
			base.OnWriting( writer );
			// Same position as the read in OnReading; any new field goes after it in both methods.
			writer.Write( "_PLCProjectName", _PLCProjectName );
		}
	}
}
