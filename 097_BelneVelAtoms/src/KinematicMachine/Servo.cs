/*
 * Models a servo as a named domain object carrying five persisted text fields: serial number,
 * product name, product revision, material number and vendor. The fields are kept in step across
 * three paths. .NET serialization uses the SerializationInfo constructor and GetObjectData. The
 * object store's reader and writer use OnReading and OnWriting. Copying goes through SetState,
 * used by Clone and the copy constructors. Properties read fields directly and write via SetField.
 * The Create overloads are factories over the matching constructors, and MachineData exposes a
 * composition list of IMadaParameter items.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Runtime.Serialization;

using Syritia.ObjectStore.DomainObjects;
using Syritia.Internal.ObjectStore.Model;
using Syritia.Internal.ObjectStore.Data;
using Syritia.Internal.ObjectStore.DomainObjects;
using BelneVel.Atoms.Device;

namespace BelneVel.Atoms.KinematicMachine
{
    [Serializable]
    public class Servo : NamedDomainObject, IServo, IPersistentObject
  {
        /// <summary>
        /// Follows the class's full name, so moving or renaming the class changes what TypeInfo
        /// returns.
        /// </summary>
        private static readonly string TypeInfoString = typeof(BelneVel.Atoms.KinematicMachine.Servo).FullName + ", BelneVel.AtomsImpl";

        [KeepImplementation]
        string IPersistentObject.TypeInfo
        {
            get
            {
                return TypeInfoString;
            }
        }
        /// <summary>
        /// Field names, underscore included, are repeated as string keys in the serialization
        /// constructor, GetObjectData, OnReading and OnWriting, so a rename must update all of them
        /// together.
        /// </summary>
        [Persistent]
        private String _SerialNumber;
        [Persistent]
        private String _ProductName;
        [Persistent]
        private String _ProductRevision;
        [Persistent]
        private String _MaterialNumber;
        [Persistent]
        private String _Vendor;

        public Servo()
        {
        }

        public Servo(AutomationRoot root, AutomationComposite container, Int32 id, String name, Int32 index, Int16 switches, AutomationComposite parent) : base(root, container, id, name, index, switches, parent)
        {
            
        }

        public Servo(AutomationRoot root, String name, InitializeArgs args) : base(root, name, args)
        {
        }

        /// <summary>
        /// The base constructor copies inherited state. SetState(original) then binds to the
        /// private overload, since the argument is typed Servo, and copies the five fields.
        /// </summary>
        public Servo(BelneVel.Atoms.KinematicMachine.Servo original, AutomationComposite parent, CopyArguments args) : base(original, parent, args)
        {
            SetState(original);
        }

        public Servo(BelneVel.Atoms.KinematicMachine.Servo original) : base(original)
        {
            SetState(original);
        }

        /// <summary>
        /// Reads the same keys GetObjectData adds; GetString throws SerializationException when a
        /// key is missing.
        /// </summary>
        public Servo(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            _SerialNumber = info.GetString("_SerialNumber");
            _ProductName = info.GetString("_ProductName");
            _ProductRevision = info.GetString("_ProductRevision");
            _MaterialNumber = info.GetString("_MaterialNumber");
            _Vendor = info.GetString("_Vendor");
       
        }

        /// <summary>
        /// DescriptionElements anpassbar
        /// </summary>
        
        [Editor(typeof(CompositionEditor), typeof(UITypeEditor))]
        [Obsolete("Obsolete since WoV 3.0")]
        public virtual IDomainObjectList<IMadaParameter> MachineData
        {
            get
            {
                // A new CompositionList over "MachineData" is made on each read; the Editor
                // attribute assigns CompositionEditor as its property-grid editor.
                return new CompositionList<IMadaParameter>(this, "MachineData");
            }
        }

   

        public virtual String SerialNumber
        {
            get
            {
                return _SerialNumber;
            }
            set
            {
                // SetField receives the property name without the underscore, which is also the
                // name SetState passes to OnPropertyChanged; the other setters match this.
                this.SetField<String>("SerialNumber", ref _SerialNumber, value);
            }
        }

        public virtual String ProductName
        {
            get
            {
                return _ProductName;
            }
            set
            {
                this.SetField<String>("ProductName", ref _ProductName, value);
            }
        }

        public virtual String ProductRevision
        {
            get
            {
                return _ProductRevision;
            }
            set
            {
                this.SetField<String>("ProductRevision", ref _ProductRevision, value);
            }
        }

        public virtual String MaterialNumber
        {
            get
            {
                return _MaterialNumber;
            }
            set
            {
                this.SetField<String>("MaterialNumber", ref _MaterialNumber, value);
            }
        }

        public virtual String Vendor
        {
            get
            {
                return _Vendor;
            }
            set
            {
                this.SetField<String>("Vendor", ref _Vendor, value);
            }
        }



        public override Type InterfaceType
        {
            get
            {
                return typeof(IServo);
            }
        }



        public override AutomationObject Clone()
        {
            return new BelneVel.Atoms.KinematicMachine.Servo(this);
        }
     
        protected override void SetState(AutomationObject original)
        {
            base.SetState(original);
            // The as cast picks the private overload below after the base class has copied its
            // part.
            SetState(original as BelneVel.Atoms.KinematicMachine.Servo);
        }
   
        private void SetState(BelneVel.Atoms.KinematicMachine.Servo original)
        {
			// Each field is copied and reported via OnPropertyChanged only when its text differs
			// by string value equality. For example, a source servo with a different serial number
			// alone yields one notification, "SerialNumber".
			if(_SerialNumber != original._SerialNumber)
			{
				_SerialNumber = original._SerialNumber;
				OnPropertyChanged("SerialNumber");
			}
			if(_ProductName != original._ProductName)
			{
				_ProductName = original._ProductName;
				OnPropertyChanged("ProductName");
			}
			if(_ProductRevision != original._ProductRevision)
			{
				_ProductRevision = original._ProductRevision;
				OnPropertyChanged("ProductRevision");
			}
			if(_MaterialNumber != original._MaterialNumber)
			{
				_MaterialNumber = original._MaterialNumber;
				OnPropertyChanged("MaterialNumber");
			}
			if(_Vendor != original._Vendor)
			{
				_Vendor = original._Vendor;
				OnPropertyChanged("Vendor");
			}

        }

        public override AutomationObject Create(AutomationRoot root, AutomationComposite container, Int32 id, String name, Int32 index, Int16 switches, AutomationComposite parent)
        {
            return new BelneVel.Atoms.KinematicMachine.Servo(root, container, id, name, index, switches, parent);
        }

        
        public override AutomationObject Create(AutomationObject original, AutomationComposite parent, CopyArguments args)
        {
            // Throws InvalidCastException when original is not a Servo.
            return new BelneVel.Atoms.KinematicMachine.Servo((BelneVel.Atoms.KinematicMachine.Servo)original, parent, args);
        }

        public override AutomationObject Create(AutomationRoot root, String name, InitializeArgs args)
        {
            return new BelneVel.Atoms.KinematicMachine.Servo(root, name, args);
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Base data is stored before the five keys read by the serialization constructor.
            base.GetObjectData(info, context);
            info.AddValue("_SerialNumber", _SerialNumber);
            info.AddValue("_ProductName", _ProductName);
            info.AddValue("_ProductRevision", _ProductRevision);
            info.AddValue("_MaterialNumber", _MaterialNumber);
            info.AddValue("_Vendor", _Vendor);
        }




         protected override void OnReading(IFieldReader reader)
         {
             // The base class reads first; the keys match those OnWriting uses.
             base.OnReading(reader);
             _SerialNumber = reader.ReadValue<String>("_SerialNumber");
             _ProductName = reader.ReadValue<String>("_ProductName");
             _ProductRevision = reader.ReadValue<String>("_ProductRevision");
             _MaterialNumber = reader.ReadValue<String>("_MaterialNumber");
             _Vendor = reader.ReadValue<String>("_Vendor");
         }

         protected override void OnWriting(IFieldWriter writer)
         {
             // Writes the five fields after base data, under the keys OnReading reads back.
             base.OnWriting(writer);
             writer.Write("_SerialNumber", _SerialNumber);
             writer.Write("_ProductName", _ProductName);
             writer.Write("_ProductRevision", _ProductRevision);
             writer.Write("_MaterialNumber", _MaterialNumber);
             writer.Write("_Vendor", _Vendor);
         }
    }
}
