namespace BelneVel.Atoms.KinematicMachine
{
    using Syritia.Internal.ObjectStore.Data;
    using Syritia.Internal.ObjectStore.DomainObjects;
    using Syritia.Internal.ObjectStore.Model;
    using Syritia.ObjectStore.DomainObjects;
    using System;
    using System.ComponentModel;
    using System.Drawing.Design;
    using System.Runtime.Serialization;

    /// <summary>
    /// The impl for IKinematicJoint
    /// </summary>
    [Serializable]
    public class KinematicJoint: NamedDomainObject, IPersistentObject, IKinematicJoint
    {
        /// <summary>
        /// The type info names the implementing assembly explicitly rather than the assembly this
        /// type is compiled into. It is returned unchanged through IPersistentObject.TypeInfo, so
        /// changing it alters the type name stored for saved joints.
        /// </summary>
        private static readonly String TypeInfoString = typeof(KinematicJoint).FullName + ", " + "BelneVel.AtomsImpl";

        [Persistent]
        private Double _CurrentValue;

        [Persistent]
        private Double _InitialValue;

        [Persistent]
        private Double _LagTime;

        [Persistent]
        private Boolean _Linear;

        [Persistent]
        private AxisTypeEnum _AxisType;

        [Persistent]
        private Double _MaxAcceleration;

        [Persistent]
        private Double _MaxDeceleration;

        [Persistent]
        private Double _MaxSpeed;

        [Persistent]
        private String _MaxValue;

        [Persistent]
        private String _MinValue;

        [Persistent]
        private Double _SettleTime;

        [Persistent]
        private String _SupplyChannel;

        [Persistent]
        private String _DriveID;

        [Persistent]
        private AxisModeExecution _AxisMode;

        [Persistent]
        private Boolean _Simulation;

        [Persistent]
        private Boolean _Coupling;
        
        /// <summary>
        /// Gets the <see cref="IKinematicMachine"/>.
        /// </summary>
        /// <returns>The <see cref="IKinematicMachine"/>.</returns>
        [KeepImplementation]
        public virtual global::BelneVel.Atoms.KinematicMachine.IKinematicMachine KinematicMachine 
        { 
            get  
            { 
                // Returns null when the joint has no parent or its parent is not an
                // IKinematicNode, so a detached joint has no machine.
                return KinematicNode == null ? null : KinematicNode.KinematicMachine; 
            }
        }

        #region IPersistentObject Members

        [KeepImplementation]
        String Syritia.Internal.ObjectStore.Data.IPersistentObject.TypeInfo 
        {
            // Reports the fixed type name stored with persisted objects, identical for every
            // instance.
            get { return TypeInfoString; }
        }
        #endregion
                
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="KinematicJoint" /> class.
        /// </summary>
        public KinematicJoint() 
        {
        
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="KinematicJoint" /> class.
        /// </summary>
        /// <param name="root">The root.</param>
        /// <param name="container">The container.</param>
        /// <param name="id">The id.</param>
        /// <param name="name">The name.</param>
        /// <param name="index">The index.</param>
        /// <param name="switches">The switches.</param>
        /// <param name="parent">The parent.</param>
        public KinematicJoint(AutomationRoot root, AutomationComposite container, Int32 id, string name, Int32 index, Int16 switches, AutomationComposite parent) : base(root, container, id, name, index, switches, parent)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="KinematicJoint" /> class.
        /// </summary>
        /// <param name="root">The root.</param>
        /// <param name="name">The name.</param>
        /// <param name="args">The args.</param>
        public KinematicJoint(AutomationRoot root, String name, InitializeArgs args) : base(root, name, args)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="KinematicJoint" /> class.
        /// </summary>
        /// <param name="original">The original.</param>
        /// <param name="parent">The parent.</param>
        /// <param name="args">The args.</param>
        public KinematicJoint(KinematicJoint original, AutomationComposite parent, CopyArguments args) : base(original, parent, args)
        {
            // The base constructor copies the inherited state, then this call copies the joint's
            // own fields from original.
            SetState(original);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="KinematicJoint"/> class.
        /// Clone constructor.
        /// </summary>
        /// <param name="original">The original.</param>
        public KinematicJoint(KinematicJoint original) : base(original)
        {
            // Clone constructor: the joint's own fields are copied here after the base copy. Clone
            // relies on this to produce a full copy.
            SetState(original);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="KinematicJoint"/> class.
        /// Serialization constructor for xml serialization.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        public KinematicJoint(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // Keys and types must match those written in GetObjectData exactly. A missing or
            // renamed key makes GetDouble, GetString or GetValue throw during deserialization, so
            // renaming a field needs both places changed together.
            _CurrentValue = info.GetDouble("_CurrentValue");
            _InitialValue = info.GetDouble("_InitialValue");
            _LagTime = info.GetDouble("_LagTime");
            _Linear = info.GetBoolean("_Linear");
            // Enums are stored as boxed values by AddValue, so they are read back with GetValue
            // and a cast rather than a typed getter.
            _AxisType = (AxisTypeEnum)info.GetValue("_AxisType", typeof(AxisTypeEnum));
            _MaxAcceleration = info.GetDouble("_MaxAcceleration");
            _MaxDeceleration = info.GetDouble("_MaxDeceleration");
            _MaxSpeed = info.GetDouble("_MaxSpeed");
            _MaxValue = info.GetString("_MaxValue");
            _MinValue = info.GetString("_MinValue");
            _SettleTime = info.GetDouble("_SettleTime");
            _SupplyChannel = info.GetString("_SupplyChannel");
            _DriveID = info.GetString("_DriveID");
            _AxisMode = (AxisModeExecution)info.GetValue("_AxisMode", typeof(AxisModeExecution));
            _Simulation = info.GetBoolean("_Simulation");
            _Coupling = info.GetBoolean("_Coupling");
        }
        #endregion

        /// <summary>
        /// CurrentValue
        /// </summary>
        public virtual Double CurrentValue {
            get { return _CurrentValue; }
            // SetField is given the property name as a string, so renaming the property requires
            // updating this literal to keep change notifications correct.
            set { SetField("CurrentValue", ref _CurrentValue, value); }
        }


        /// <summary>
        /// InitialValue
        /// </summary>
        public virtual Double InitialValue {
            get { return _InitialValue; }
            set { SetField("InitialValue", ref _InitialValue, value); }
        }
        
        
        /// <summary>
        /// Gets the KinematicNode.
        /// </summary>
        public virtual IKinematicNode KinematicNode 
        {
            // The node is the parent itself. The as cast gives null for any other parent type
            // instead of throwing.
            get { return Parent as IKinematicNode; }
        }

        /// <summary>
        /// needet time for comunication round trip 
        /// </summary>
        public virtual Double LagTime { get { return _LagTime; } set { SetField("LagTime", ref _LagTime, value); } }

        /// <summary>
        /// linear
        /// </summary>
        [Obsolete("Use property AxisType", false)]
        public virtual Boolean Linear 
        { 
            get 
            { 
                return _Linear; 
            } 
            set 
            { 
                // Linear is kept and persisted alongside AxisType, and the two are stored
                // independently. Setting one does not update the other.
                SetField("Linear", ref _Linear, value); 
            } 
        }   
        
        /// <summary>
        /// Axis type
        /// </summary>
        public virtual AxisTypeEnum AxisType 
        { 
            get 
            { 
                return _AxisType; 
            } 
            set 
            { 
                SetField("AxisType", ref _AxisType, value); 
            } 
        }

        /// <summary>
        /// MaxAcceleration
        /// </summary>
        public virtual Double MaxAcceleration {get { return _MaxAcceleration; } set { SetField("MaxAcceleration", ref _MaxAcceleration, value); } }


        /// <summary>
        /// MaxDeceleration
        /// </summary>
        public virtual Double MaxDeceleration {get { return _MaxDeceleration; } set { SetField("MaxDeceleration", ref _MaxDeceleration, value); } }


        /// <summary>
        /// MaxSpeed
        /// </summary>
        public virtual Double MaxSpeed {get { return _MaxSpeed; } set { SetField("MaxSpeed", ref _MaxSpeed, value); } }


        /// <summary>
        /// MaxValue
        /// </summary>
        public virtual String MaxValue {get { return _MaxValue; } set { SetField("MaxValue", ref _MaxValue, value); } }


        /// <summary>
        /// MinValue
        /// </summary>
        public virtual String MinValue {get { return _MinValue; } set { SetField("MinValue", ref _MinValue, value); } }


        /// <summary>
        /// SettleTime
        /// </summary>
        public virtual Double SettleTime {get { return _SettleTime; } set { SetField("SettleTime", ref _SettleTime, value); } }


        /// <summary>
        /// MachineData
        /// </summary>
        [Editor(typeof(CompositionEditor), typeof(UITypeEditor))]
        public virtual IDomainObjectList<IMadaParameter> MachineData  
        { 
            get
            {
                // A new list wrapper is built on every get, so two reads never return the same
                // instance. The string names the composition and must match the relation name the
                // list binds to.
                return new CompositionList<IMadaParameter>(this, "MachineData");
            }
        }

        /// <summary>
        /// "drives of kinematic joint" Each Joint consists normaly of more than one drive. <p>Not all drives use one drive could also obtain more than one servo</p>
        /// </summary>
        [Editor(typeof(CompositionEditor), typeof(UITypeEditor))]
        public virtual IDomainObjectList<IDrive> Drives  
        { 
            get
            {
                // As with MachineData, each read creates a fresh CompositionList bound to the
                // "Drives" composition, so references to an older list are not the same object as
                // a newer one.
                return new CompositionList<IDrive>(this, "Drives");
            }
        }


        /// <summary>
        /// SupplyChannel
        /// </summary>
        public virtual String SupplyChannel {get { return _SupplyChannel; } set { SetField("SupplyChannel", ref _SupplyChannel, value); } }


        /// <summary>
        /// DriveID
        /// </summary>
        public virtual String DriveID {get { return _DriveID; } set { SetField("DriveID", ref _DriveID, value); } }


        /// <summary>
        /// AxisMode
        /// </summary>
        public virtual AxisModeExecution AxisMode {get { return _AxisMode; } set { SetField("AxisMode", ref _AxisMode, value); } }


        /// <summary>
        /// Simulation
        /// </summary>
        public virtual Boolean Simulation {get { return _Simulation; } set { SetField("Simulation", ref _Simulation, value); } }


        /// <summary>
        /// Coupling
        /// </summary>
        public virtual Boolean Coupling {get { return _Coupling; } set { SetField("Coupling", ref _Coupling, value); } }


        /// <summary>
        /// Gets the type of the interface this object implements.
        /// </summary>
        /// <value>The type of the interface.</value>
        public override Type InterfaceType 
        {
            // The interface type reported for this object is IKinematicJoint, not this class.
            get { return typeof(IKinematicJoint); }
        }

        /// <summary>
        /// Creates a copy of the instance
        /// </summary>
        public override AutomationObject Clone()
        {
            // The copy is made through the clone constructor, so its change notifications come
            // from SetState comparing against default field values.
            return new KinematicJoint(this);
        }

        /// <summary>
        /// Transfers all data members to the original instance.
        /// </summary>
        /// <param name="original">The original.</param>
        protected override void SetState(AutomationObject original) 
        {
            base.SetState(original);

            // The cast yields null when original is not a KinematicJoint, and the private overload
            // then dereferences it, so callers must pass a KinematicJoint. The base state is
            // copied first, so base properties are already updated when the joint's own change
            // notifications fire.
            SetState(original as KinematicJoint);
        }

        /// <summary>
        /// Copies each field from original and raises OnPropertyChanged only for fields whose value
        /// actually differs, so copying an identical joint raises no notifications. The clone
        /// constructors rely on this, and a newly built instance raises events only for fields that
        /// differ from their defaults.
        /// </summary>
        private void SetState(KinematicJoint original) 
        {
            // Double comparison with != treats NaN as unequal to itself, so a NaN value is
            // reassigned and reported on every copy.
            if(_CurrentValue != original._CurrentValue) 
            {
                _CurrentValue = original._CurrentValue;
                OnPropertyChanged("CurrentValue");
            }
            if(_InitialValue != original._InitialValue) 
            {
                _InitialValue = original._InitialValue;
                OnPropertyChanged("InitialValue");
            }
            if(_LagTime != original._LagTime) 
            {
                _LagTime = original._LagTime;
                OnPropertyChanged("LagTime");
            }
            if(_Linear != original._Linear) 
            {
                _Linear = original._Linear;
                OnPropertyChanged("Linear");
            }
            if(_AxisType != original._AxisType) 
            {
                _AxisType = original._AxisType;
                OnPropertyChanged("AxisType");
            }
            if(_MaxAcceleration != original._MaxAcceleration) 
            {
                _MaxAcceleration = original._MaxAcceleration;
                OnPropertyChanged("MaxAcceleration");
            }
            if(_MaxDeceleration != original._MaxDeceleration) 
            {
                _MaxDeceleration = original._MaxDeceleration;
                OnPropertyChanged("MaxDeceleration");
            }
            if(_MaxSpeed != original._MaxSpeed) 
            {
                _MaxSpeed = original._MaxSpeed;
                OnPropertyChanged("MaxSpeed");
            }
            // String comparison here is by value through the string equality operator. Null and
            // empty count as different, so copying an empty range over a null one raises a change.
            if(_MaxValue != original._MaxValue) 
            {
                _MaxValue = original._MaxValue;
                OnPropertyChanged("MaxValue");
            }
            if(_MinValue != original._MinValue) 
            {
                _MinValue = original._MinValue;
                OnPropertyChanged("MinValue");
            }
            if(_SettleTime != original._SettleTime) 
            {
                _SettleTime = original._SettleTime;
                OnPropertyChanged("SettleTime");
            }
            if(_SupplyChannel != original._SupplyChannel) 
            {
                _SupplyChannel = original._SupplyChannel;
                OnPropertyChanged("SupplyChannel");
            }
            if(_DriveID != original._DriveID) 
            {
                _DriveID = original._DriveID;
                OnPropertyChanged("DriveID");
            }
            if(_AxisMode != original._AxisMode) 
            {
                _AxisMode = original._AxisMode;
                OnPropertyChanged("AxisMode");
            }
            if(_Simulation != original._Simulation) 
            {
                _Simulation = original._Simulation;
                OnPropertyChanged("Simulation");
            }
            if(_Coupling != original._Coupling) 
            {
                _Coupling = original._Coupling;
                OnPropertyChanged("Coupling");
            }
        }

        /// <summary>
        /// Creates a new object of type <see cref="IKinematicJoint"/> attached to the specified parent.
        /// </summary>
        public override AutomationObject Create(AutomationRoot root, AutomationComposite container, Int32 id, string name, Int32 index, Int16 switches, AutomationComposite parent) 
        {
            return new KinematicJoint(root, container, id, name, index, switches, parent);
        }
        
        /// <summary>
        /// Creates a clone of 'original' as a new object attached to the specified parent.
        /// </summary>
        public override AutomationObject Create(AutomationObject original, AutomationComposite parent, CopyArguments args) 
        {
            // The cast throws InvalidCastException if original is not a KinematicJoint.
            return new KinematicJoint((KinematicJoint)original, parent, args);
        }
        
        /// <summary>
        /// Creates a new object of type <see cref="IKinematicJoint"/>.
        /// </summary>
        public override AutomationObject Create(AutomationRoot root, string name, InitializeArgs args) 
        {
            return new KinematicJoint(root, name, args);
        }

        /// <summary>
        /// Writes the serializable properties of this instance to the specified <see cref="SerializationInfo"/> object.
        /// </summary>
        /// <param name="info">Indicates where to store the properties.</param>
        /// <param name="context">Context for coping and persisting.</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context) 
        {
            // Base data is added first. Every Persistent field of this class is listed below, so a
            // new persistent field must be added here, in the serialization constructor, in
            // OnReading, OnWriting and SetState.
            base.GetObjectData(info, context);
            info.AddValue("_CurrentValue", _CurrentValue);
            info.AddValue("_InitialValue", _InitialValue);
            info.AddValue("_LagTime", _LagTime);
            info.AddValue("_Linear", _Linear);
            info.AddValue("_AxisType", _AxisType);
            info.AddValue("_MaxAcceleration", _MaxAcceleration);
            info.AddValue("_MaxDeceleration", _MaxDeceleration);
            info.AddValue("_MaxSpeed", _MaxSpeed);
            info.AddValue("_MaxValue", _MaxValue);
            info.AddValue("_MinValue", _MinValue);
            info.AddValue("_SettleTime", _SettleTime);
            info.AddValue("_SupplyChannel", _SupplyChannel);
            info.AddValue("_DriveID", _DriveID);
            info.AddValue("_AxisMode", _AxisMode);
            info.AddValue("_Simulation", _Simulation);
            info.AddValue("_Coupling", _Coupling);
        }

        /// <summary>
        /// Implements the read of all data members of <see cref="KinematicJoint"/> not declared in this class.
        /// Is called by  <see cref="AutomationObject.Read"/>.
        /// </summary>
        /// <param name="reader">Abstraction for reading the object.</param>
        protected override void OnReading(IFieldReader reader) 
        {
            // Base members are read first, so the base state is in place before this class's
            // fields are filled. The fields are assigned directly, so loading raises no property
            // change notifications, unlike SetState and the property setters.
            base.OnReading(reader);
            // The field names read here must match the names written in OnWriting. The read order
            // mirrors the write order, so keep both lists in step when adding or removing a field.
            _CurrentValue = reader.ReadValue<Double>("_CurrentValue");
            _InitialValue = reader.ReadValue<Double>("_InitialValue");
            _LagTime = reader.ReadValue<Double>("_LagTime");
            _Linear = reader.ReadValue<Boolean>("_Linear");
            _AxisType = reader.ReadValue<AxisTypeEnum>("_AxisType");
            _MaxAcceleration = reader.ReadValue<Double>("_MaxAcceleration");
            _MaxDeceleration = reader.ReadValue<Double>("_MaxDeceleration");
            _MaxSpeed = reader.ReadValue<Double>("_MaxSpeed");
            _MaxValue = reader.ReadValue<String>("_MaxValue");
            _MinValue = reader.ReadValue<String>("_MinValue");
            _SettleTime = reader.ReadValue<Double>("_SettleTime");
            _SupplyChannel = reader.ReadValue<String>("_SupplyChannel");
            _DriveID = reader.ReadValue<String>("_DriveID");
            _AxisMode = reader.ReadValue<AxisModeExecution>("_AxisMode");
            _Simulation = reader.ReadValue<Boolean>("_Simulation");
            _Coupling = reader.ReadValue<Boolean>("_Coupling");
        }

        /// <summary>
        /// Implements the write of all data members of <see cref="KinematicJoint"/> not declared in this class.
        /// Is called by <see cref="AutomationObject.Write"/>. 
        /// </summary>
        /// <param name="writer">Abstraction for writing the object.</param>
        protected override void OnWriting(IFieldWriter writer) 
        {
            // Base members are written before this class's fields, matching the order in
            // OnReading.
            base.OnWriting(writer);
            writer.Write("_CurrentValue", _CurrentValue);
            writer.Write("_InitialValue", _InitialValue);
            writer.Write("_LagTime", _LagTime);
            writer.Write("_Linear", _Linear);
            writer.Write("_AxisType", _AxisType);
            writer.Write("_MaxAcceleration", _MaxAcceleration);
            writer.Write("_MaxDeceleration", _MaxDeceleration);
            writer.Write("_MaxSpeed", _MaxSpeed);
            writer.Write("_MaxValue", _MaxValue);
            writer.Write("_MinValue", _MinValue);
            writer.Write("_SettleTime", _SettleTime);
            writer.Write("_SupplyChannel", _SupplyChannel);
            writer.Write("_DriveID", _DriveID);
            writer.Write("_AxisMode", _AxisMode);
            writer.Write("_Simulation", _Simulation);
            writer.Write("_Coupling", _Coupling);
        }
    }
}
