/*
 * Domain object for a drive that holds five product-data strings and composes one motor, one
 * sensor and one servo, along with lists of slave drives and machine-data parameters. GetNode
 * walks up the parent chain through nested drives until it reaches an IKinematicNode, so a drive
 * nested under other drives finds the same node as its outer drive. The string fields travel
 * through copy construction via SetState, binary serialization via GetObjectData and the
 * SerializationInfo constructor, and the store's field reader and writer, all under the same keys.
 * The three single compositions are declared only when a new drive is initialized by name.
 */
namespace BelneVel.Atoms.KinematicMachine
{
    using System;
    using System.ComponentModel;
    using System.Drawing.Design;
    using System.Runtime.Serialization;
    using Syritia.Internal.ObjectStore.Data;
    using Syritia.Internal.ObjectStore.DomainObjects;
    using Syritia.Internal.ObjectStore.Model;
    using Syritia.ObjectStore.DomainObjects;
    using BelneVel.Atoms.Device;


    /// <summary>
    /// The Serializable attribute pairs with GetObjectData and the SerializationInfo constructor,
    /// whose key strings must match.
    /// </summary>
    [Serializable]
    public class Drive
          : NamedDomainObject
            , IDrive, IProductData, IPersistentObject
    {
        /// <summary>
        /// Returned by IPersistentObject.TypeInfo, this joins the full class name with the fixed
        /// assembly name BelneVel.AtomsImpl, so moving or renaming the class changes it.
        /// </summary>
        private static readonly string
            TypeInfoString = typeof (Drive).FullName + ", BelneVel.AtomsImpl";

        /// <summary>
        /// Each product-data string may be null, and the != checks in SetState treat null and empty
        /// as different values.
        /// </summary>
        [Persistent]
        private string _SerialNumber;

        [Persistent]
        private string _ProductName;

        [Persistent]
        private string _ProductRevision;

        [Persistent]
        private string _MaterialNumber;

        [Persistent]
        private string _Vendor;

        /// <summary>
        /// Starts the recursive parent walk from this drive.
        /// </summary>
        public IKinematicNode GetNode()
        {
            return GetNode(this);
        }

        [KeepImplementation]
        string IPersistentObject.TypeInfo
        {
            get
            {
                return TypeInfoString;
            }
        }

        /// <summary>
        /// Returns the parent when it is an IKinematicNode; otherwise it recurses with the parent
        /// taken as a drive. For a drive under a drive under a node, the second step returns the
        /// node. If a parent is neither a node nor a drive, the as cast gives null and the next
        /// call returns null.
        /// </summary>
        private IKinematicNode GetNode(IDrive drive)
        {
            if (drive == null)
                return null;

            // The as cast to IDomainObject assumes every IDrive passed in is also a domain object.
            var node = (drive as IDomainObject).Parent as IKinematicNode;
            if (node != null)
                return node;

            return GetNode((drive as IDomainObject).Parent as IDrive);
        }

        /// <exclude/>
        public Drive()
        {}

        /// <exclude/>
        public Drive(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent)
           : base(root, container, id, name, index, switches, parent)
        {}
        /// <exclude/>
        public Drive(AutomationRoot root, string name, InitializeArgs args)
           : base(root, name, args)
        {
            // Declares the three single-valued compositions, each with a count of one; the other
            // constructors do not call InitializeComposition.
            this.InitializeComposition("Motor", typeof(IMotor), 1);
            this.InitializeComposition("Sensor", typeof(ISensor), 1);
            this.InitializeComposition("Servo", typeof(IServo), 1);
        }
        /// <exclude/>
        public Drive(Drive original, AutomationComposite parent, Syritia.Internal.ObjectStore.Model.CopyArguments args)
           : base(original, parent, args)
        {
            // The base constructor copies inherited state; this copies the five strings.
            this.SetState(original);
        }

        /// <exclude/>
        public Drive(Drive original)
           : base(original)
        {
            this.SetState(original);
        }

        /// <exclude/>
        public Drive(SerializationInfo info, StreamingContext context)
           : base(info, context)
        {
            // These keys must match GetObjectData, and GetString throws if a key is absent.
            this._SerialNumber = info.GetString("_SerialNumber");
            this._ProductName = info.GetString("_ProductName");
            this._ProductRevision = info.GetString("_ProductRevision");
            this._MaterialNumber = info.GetString("_MaterialNumber");
            this._Vendor = info.GetString("_Vendor");
        }

        /// <exclude/>
        public virtual IKinematicNode KinematicNode
        {
            get
            {
                // Unlike GetNode, this checks only the direct parent, so it returns null for a
                // drive whose parent is another drive.
                return this.Parent as IKinematicNode;
            }
        }

        /// <exclude/>
        [Editor(typeof(CompositionEditor), typeof(UITypeEditor))]
        [Obsolete("Obsolete since WoV 3.0")]
        public virtual IDomainObjectList<IMadaParameter> MachineData
        {
           get
           {
              // A new CompositionList bound to this drive and the name MachineData is built on
              // every access.
              return new CompositionList<IMadaParameter>(this, "MachineData");
           }
        }

        /// <exclude/>
        [Editor(typeof(CompositionEditor), typeof(UITypeEditor))]
        public virtual IMotor Motor
        {
           get
           {
              // The composition name must match the string declared in the initializing
              // constructor.
              return this.GetComposition<IMotor>("Motor");
           }
           set
           {
              this.SetComposition<IMotor>("Motor", value);
           }
        }

        /// <exclude/>
        [Editor(typeof(CompositionEditor), typeof(UITypeEditor))]
        public virtual ISensor Sensor
        {
           get
           {
              return this.GetComposition<ISensor>("Sensor");
           }
           set
           {
              this.SetComposition<ISensor>("Sensor", value);
           }
        }

        /// <exclude/>
        [Editor(typeof(CompositionEditor), typeof(UITypeEditor))]
        public virtual IServo Servo
        {
           get
           {
              return this.GetComposition<IServo>("Servo");
           }
           set
           {
              this.SetComposition<IServo>("Servo", value);
           }
        }

        /// <exclude/>
        [Editor(typeof(CompositionEditor), typeof(UITypeEditor))]
        public virtual IDomainObjectList<IDrive> SlaveDrives
        {
           get
           {
              // A new list object is returned on every read, so two reads cannot be compared by
              // reference.
              return new CompositionList<IDrive>(this, "SlaveDrives");
           }
        }

        public virtual string SerialNumber
        {
            get
            {
                return this._SerialNumber;
            }
            set
            {
                // The generic type is inferred from the field; the name string must match the
                // property name used in SetState.
                this.SetField("SerialNumber", ref this._SerialNumber, value);
            }
        }

        public virtual string ProductName
        {
            get
            {
                return this._ProductName;
            }
            set
            {
                this.SetField("ProductName", ref this._ProductName, value);
            }
        }

        public virtual string ProductRevision
        {
            get
            {
                return this._ProductRevision;
            }
            set
            {
                this.SetField("ProductRevision", ref this._ProductRevision, value);
            }
        }

        public virtual string MaterialNumber
        {
            get
            {
                return this._MaterialNumber;
            }
            set
            {
                this.SetField("MaterialNumber", ref this._MaterialNumber, value);
            }
        }

        public virtual string Vendor
        {
            get
            {
                return this._Vendor;
            }
            set
            {
                this.SetField("Vendor", ref this._Vendor, value);
            }
        }

        public override Type InterfaceType
        {
            get
            {
                return typeof(IDrive);
            }
        }


        #region Cloning

        /// <exclude/>
        public override AutomationObject Clone()
        {
            return new Drive(this);
        }

        /// <exclude/>
        protected override void SetState(AutomationObject original)
        {
            base.SetState(original);
            this.SetState(original as Drive);
        }

        /// <exclude/>
        private void SetState(Drive original)
        {
            // Strings are compared by value, and a field is copied and announced only when it
            // differs; for example, changing only Vendor raises only Vendor.
            if (this._SerialNumber != original._SerialNumber)
            {
                this._SerialNumber = original._SerialNumber;
                this.OnPropertyChanged("SerialNumber");
            }
            if (this._ProductName != original._ProductName)
            {
                this._ProductName = original._ProductName;
                this.OnPropertyChanged("ProductName");
            }
            if (this._ProductRevision != original._ProductRevision)
            {
                this._ProductRevision = original._ProductRevision;
                this.OnPropertyChanged("ProductRevision");
            }
            if (this._MaterialNumber != original._MaterialNumber)
            {
                this._MaterialNumber = original._MaterialNumber;
                this.OnPropertyChanged("MaterialNumber");
            }
            if (this._Vendor != original._Vendor)
            {
                this._Vendor = original._Vendor;
                this.OnPropertyChanged("Vendor");
            }
        }

        #endregion


        #region Factory

        /// <exclude/>
        public override AutomationObject Create(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent)
        {
            // Each Create overload forwards to the constructor with the same parameters, so an
            // existing Drive can produce new ones without the caller naming the type.
            return new Drive(root, container, id, name, index, switches, parent);
        }

        /// <exclude/>
        public override AutomationObject Create(AutomationObject original, AutomationComposite parent, Syritia.Internal.ObjectStore.Model.CopyArguments args)
        {
            // The direct cast throws if original is not a Drive.
            return new Drive((Drive) original, parent, args);
        }

        /// <exclude/>
        public override AutomationObject Create(AutomationRoot root, string name, InitializeArgs args)
        {
            return new Drive(root, name, args);
        }

        #endregion


        #region SerializationInfo

        /// <exclude/>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The base writes its fields first; the five keys below must match the
            // SerializationInfo constructor.
            base.GetObjectData(info, context);

            info.AddValue("_SerialNumber", this._SerialNumber);
            info.AddValue("_ProductName", this._ProductName);
            info.AddValue("_ProductRevision", this._ProductRevision);
            info.AddValue("_MaterialNumber", this._MaterialNumber);
            info.AddValue("_Vendor", this._Vendor);
        }

        #endregion


        #region Persistence

        /// <exclude/>
        protected override void OnReading(IFieldReader reader)
        {
            base.OnReading(reader);

            // Reads the same five keys that OnWriting writes, after the base has read its fields.
            this._SerialNumber = reader.ReadValue<string>("_SerialNumber");
            this._ProductName = reader.ReadValue<string>("_ProductName");
            this._ProductRevision = reader.ReadValue<string>("_ProductRevision");
            this._MaterialNumber = reader.ReadValue<string>("_MaterialNumber");
            this._Vendor = reader.ReadValue<string>("_Vendor");
        }

        /// <exclude/>
        protected override void OnWriting(IFieldWriter writer)
        {
            base.OnWriting(writer);

            // These key names are what OnReading looks up, so renaming one breaks reading of data
            // already written.
            writer.Write("_SerialNumber", this._SerialNumber);
            writer.Write("_ProductName", this._ProductName);
            writer.Write("_ProductRevision", this._ProductRevision);
            writer.Write("_MaterialNumber", this._MaterialNumber);
            writer.Write("_Vendor", this._Vendor);
        }

        #endregion
    }
}
