/*
 * Holds a persistable calibration record: position and orientation frames, a primitive type,
 * calibrated and outlier flags, and a link to a virtual calibration primitive kept as an
 * ObjectReference. Each value sits in a private field that is set through SetField or SetSupplier
 * and copied by SetState. Each field is also carried by both persistence routes: the ISerializable
 * pair (serialization constructor and GetObjectData) and the IFieldReader/IFieldWriter pair
 * (OnReading and OnWriting), all keyed by the field's name string. The reference field also takes
 * part in the removal and reference-resolution hooks, which either re-point it or clear it.
 */
namespace BelneVel.Atoms.Kinematic {
    using System;
    using System.ComponentModel;
    using System.Drawing.Design;
    using System.Reflection;
    using System.Runtime.Serialization;
    using Syritia.Internal.ObjectStore.Data;
    using Syritia.Internal.ObjectStore.Model;
    using Syritia.ObjectStore.DomainObjects;
    using Syritia.Internal.ObjectStore.DomainObjects;

    [Serializable]
    public class CalibrationPrimitive : NamedDomainObject, ICalibrationPrimitive, IPersistentObject {

        /// <summary>
        /// Stored under the key "_Position" in all four persistence methods; changing the key in
        /// one of them without the others breaks round-tripping.
        /// </summary>
        [Persistent()]
        private Frame _Position;

        [Persistent()]
        private Frame _Orientation;

        [Persistent()]
        private CalibrationPrimitiveType _Type;

        [Persistent()]
        private bool _Calibrated;

        [Persistent()]
        private bool _Outlier;

        /// <summary>
        /// Holds the link rather than the object; the VirtualCalibrationPrimitive property resolves
        /// it through GetSupplier, and OnSupplierRemoved sets it to null.
        /// </summary>
        [Persistent()]
        private ObjectReference _VirtualCalibrationPrimitive;

        [KeepImplementation()]
        string IPersistentObject.TypeInfo {
            get { return TypeInfoString; }
        }

        public CalibrationPrimitive()
            : base() {
        }

        public CalibrationPrimitive(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent) 
            : base(root, container, id, name, index, switches, parent) {
        }

        public CalibrationPrimitive(AutomationRoot root, string name, InitializeArgs args) : base(root, name, args) {
        }

        /// <summary>
        /// The argument's static type makes overload resolution pick the private
        /// SetState(CalibrationPrimitive). This class's fields are therefore copied once, after the
        /// base copy constructor has run.
        /// </summary>
        public CalibrationPrimitive(CalibrationPrimitive original, AutomationComposite parent, CopyArguments args)
            : base(original, parent, args) {
            SetState(original);
        }

        public CalibrationPrimitive(CalibrationPrimitive original)
             : base(original) {
            SetState(original);
        }

        /// <summary>
        /// Reads each field back by the keys GetObjectData writes. GetValue throws
        /// SerializationException if a key is absent, and the as cast leaves the reference null
        /// when null was stored.
        /// </summary>
        public CalibrationPrimitive(SerializationInfo info, StreamingContext context)
            : base(info, context) {
            _Position = (Frame)info.GetValue("_Position", typeof(Frame));
            _Orientation = (Frame)info.GetValue("_Orientation", typeof(Frame));
            _Type = (CalibrationPrimitiveType)info.GetValue("_Type", typeof(CalibrationPrimitiveType));
            _Calibrated = info.GetBoolean("_Calibrated");
            _Outlier = info.GetBoolean("_Outlier");
            _VirtualCalibrationPrimitive = info.GetValue("_VirtualCalibrationPrimitive", typeof(ObjectReference)) as ObjectReference;
        }

        public virtual Frame Position {
            get { 
                return _Position;
            }
            set {
                // Setters go through SetField with the public property name, the same name
                // SetState passes to OnPropertyChanged, instead of assigning the field directly.
                SetField<Frame>("Position", ref _Position, value);
            }
        }

        public virtual Frame Orientation {
            get { 
                return _Orientation;
            }
            set {
                SetField<Frame>("Orientation", ref _Orientation, value);
            }
        }

        public virtual CalibrationPrimitiveType Type {
            get { 
                return _Type;
            }
            set {
                SetField<CalibrationPrimitiveType>("Type", ref _Type, value);
            }
        }

        public virtual bool Calibrated {
            get { 
                return _Calibrated;
            }
            set {
                SetField<bool>("Calibrated", ref _Calibrated, value);
            }
        }

        public virtual bool Outlier {
            get { 
                return _Outlier;
            }
            set {
                SetField<bool>("Outlier", ref _Outlier, value);
            }
        }

        [Editor(typeof(AssociationEditor), typeof(UITypeEditor))]
        public virtual IVirtualCalibrationPrimitive VirtualCalibrationPrimitive {
            get {
                // GetSupplier is called on every read; no resolved object is cached.
                return GetSupplier<IVirtualCalibrationPrimitive>(_VirtualCalibrationPrimitive);
            }
            set {
                SetSupplier<IVirtualCalibrationPrimitive>("VirtualCalibrationPrimitive", ref _VirtualCalibrationPrimitive, value);
            }
        }

        public override Type InterfaceType {
            get {
                return typeof(ICalibrationPrimitive);
            }
        }

        public override AutomationObject Clone() {
            return new CalibrationPrimitive(this);
        }

        protected override void SetState(AutomationObject original) {
            base.SetState(original);
            SetState(original as CalibrationPrimitive);
        }

        /// <summary>
        /// Copies only the fields that differ from original and raises OnPropertyChanged for each
        /// one it copies, so copying an equal object raises nothing. For example, if only _Outlier
        /// differs, a single "Outlier" notification is raised.
        /// </summary>
        private void SetState(CalibrationPrimitive original) {
            if (_Position != original._Position) {
                _Position = original._Position;
                OnPropertyChanged("Position");
            }
            if (_Orientation != original._Orientation) {
                _Orientation = original._Orientation;
                OnPropertyChanged("Orientation");
            }
            if (_Type != original._Type) {
                _Type = original._Type;
                OnPropertyChanged("Type");
            }
            if (_Calibrated != original._Calibrated) {
                _Calibrated = original._Calibrated;
                OnPropertyChanged("Calibrated");
            }
            if (_Outlier != original._Outlier) {
                _Outlier = original._Outlier;
                OnPropertyChanged("Outlier");
            }
            if (_VirtualCalibrationPrimitive != original._VirtualCalibrationPrimitive) {
                // Stores the result of ObjectReference.Clone, which is given this object, instead
                // of taking the original's ObjectReference instance.
                _VirtualCalibrationPrimitive = ObjectReference.Clone(original._VirtualCalibrationPrimitive, this);
                OnPropertyChanged("VirtualCalibrationPrimitive");
            }
        }

        public override AutomationObject Create(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent) {
            return new CalibrationPrimitive(root, container, id, name, index, switches, parent);
        }

        public override AutomationObject Create(AutomationObject original, AutomationComposite parent, CopyArguments args) {
            return new CalibrationPrimitive((CalibrationPrimitive)original, parent, args);
        }

        public override AutomationObject Create(AutomationRoot root, string name, InitializeArgs args) {
            return new CalibrationPrimitive(root, name, args);
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context) {
            base.GetObjectData(info, context);
            info.AddValue("_Position", _Position);
            info.AddValue("_Orientation", _Orientation);
            info.AddValue("_Type", _Type);
            info.AddValue("_Calibrated", _Calibrated);
            info.AddValue("_Outlier", _Outlier);
            info.AddValue("_VirtualCalibrationPrimitive", _VirtualCalibrationPrimitive, typeof(ObjectReference));
        }

        /// <summary>
        /// Reads the same keys OnWriting writes; base.OnReading runs first, so inherited fields are
        /// filled before this class's own.
        /// </summary>
        protected override void OnReading(IFieldReader reader) {
            base.OnReading(reader);
            _Position = reader.ReadValue<Frame>("_Position");
            _Orientation = reader.ReadValue<Frame>("_Orientation");
            _Type = reader.ReadValue<CalibrationPrimitiveType>("_Type");
            _Calibrated = reader.ReadValue<bool>("_Calibrated");
            _Outlier = reader.ReadValue<bool>("_Outlier");
            // The reference goes through ObjectReference.Read with this object, not ReadValue,
            // matching ObjectReference.Write in OnWriting.
            _VirtualCalibrationPrimitive = ObjectReference.Read(this, reader, "_VirtualCalibrationPrimitive");
        }

        protected override void OnWriting(IFieldWriter writer) {
            base.OnWriting(writer);
            writer.Write("_Position", _Position);
            writer.Write("_Orientation", _Orientation);
            writer.Write("_Type", _Type);
            writer.Write("_Calibrated", _Calibrated);
            writer.Write("_Outlier", _Outlier);
            ObjectReference.Write(writer, "_VirtualCalibrationPrimitive", _VirtualCalibrationPrimitive);
        }

        protected override void OnRemoved(AutomationComposite obj) {
            ObjectReference.OnSourceRemoved(_VirtualCalibrationPrimitive, obj);
            base.OnRemoved(obj);
        }

        /// <summary>
        /// After base handling, the removed object is compared with what the property currently
        /// resolves to. On a match, CreateMemento is called while the field still holds the
        /// reference; only then is the field cleared and a "VirtualCalibrationPrimitive" change
        /// raised.
        /// </summary>
        protected override void OnSupplierRemoved(AutomationObject obj) {
            base.OnSupplierRemoved(obj);
            if (obj == VirtualCalibrationPrimitive) {
                CreateMemento();
                _VirtualCalibrationPrimitive = null;
                OnPropertyChanged("VirtualCalibrationPrimitive");
            }
        }

        /// <summary>
        /// During a copy, replaces the reference with what ObjectReference.OnResolveReference
        /// returns for the original's reference, given both copy and original roots. The cast
        /// requires original to be a CalibrationPrimitive.
        /// </summary>
        protected override void OnResolveReferences(AutomationObject copyRoot, AutomationObject originalRoot, AutomationObject original) {
            base.OnResolveReferences(copyRoot, originalRoot, original);
            _VirtualCalibrationPrimitive = ObjectReference.OnResolveReference(copyRoot, this, originalRoot, ((CalibrationPrimitive)original)._VirtualCalibrationPrimitive);
        }
 
        /// <summary>
        /// Evaluates to "BelneVel.Atoms.Kinematic.CalibrationPrimitive, BelneVel.AtomsImpl" for
        /// IPersistentObject.TypeInfo.
        /// </summary>
        private static readonly string TypeInfoString = typeof(CalibrationPrimitive).FullName + ", BelneVel.AtomsImpl";
    }
}
