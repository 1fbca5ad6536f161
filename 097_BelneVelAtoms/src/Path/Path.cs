/*
 * Describes a path as a persistable named module holding a path type and two supplier references,
 * FrameReference and TcpReference, plus child collections: start and end statements, motion nodes,
 * action nodes, global variables, parameter profiles and synchronized motions. The type and
 * reference fields flow through SetField or SetSupplier, SetState, both persistence routes and the
 * removal and resolution hooks. The collections are not fields here; they are CompositionList
 * views built on each access from this object and a name key.
 */
namespace BelneVel.Atoms.Path {
    using System;
    using System.Drawing.Design;
    using System.ComponentModel;
    using System.Reflection;
    using System.Runtime.Serialization;
    using Syritia.Internal.ObjectStore.Data;
    using Syritia.Internal.ObjectStore.Model;
    using Syritia.ObjectStore.DomainObjects;
    using Syritia.Internal.ObjectStore.DomainObjects;

    [Serializable]
    public class Path : NamedDomainModule, IPath, IPersistentObject {

        /// <summary>
        /// Persisted under "_PathType" in the serialization constructor, GetObjectData, OnReading
        /// and OnWriting; the four keys have to agree.
        /// </summary>
        [Persistent()]
        private PathType _PathType;

        /// <summary>
        /// Link to the frame-reference supplier; the FrameReference getter resolves it, and
        /// OnSupplierRemoved sets it to null when that supplier goes away.
        /// </summary>
        [Persistent()]
        private ObjectReference _FrameReference;

        [Persistent()]
        private ObjectReference _TcpReference;

        [KeepImplementation()]
        string IPersistentObject.TypeInfo {
            get { return TypeInfoString; }
        }

        public Path() : base() {
        }

        public Path(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent) 
            : base(root, container, id, name, index, switches, parent) {
        }

        public Path(AutomationRoot root, string name, InitializeArgs args) : base(root, name, args) {
        }

        /// <summary>
        /// Overload resolution binds this call to the private SetState(Path), so only this class's
        /// fields are copied here, after the base copy constructor has run.
        /// </summary>
        public Path(Path original, AutomationComposite parent, CopyArguments args)
            : base(original, parent, args) {
            SetState(original);
        }

        public Path(Path original)
             : base(original) {
            SetState(original);
        }

        /// <summary>
        /// Reads the keys GetObjectData writes; the as casts leave a reference null when null was
        /// stored, and a missing key makes GetValue throw SerializationException.
        /// </summary>
        public Path(SerializationInfo info, StreamingContext context)
            : base(info, context) {
            _PathType = (PathType)info.GetValue("_PathType", typeof(PathType));
            _FrameReference = info.GetValue("_FrameReference", typeof(ObjectReference)) as ObjectReference;
            _TcpReference = info.GetValue("_TcpReference", typeof(ObjectReference)) as ObjectReference;
        }

        public virtual PathType PathType {
            get { 
                return _PathType;
            }
            set {
                SetField<PathType>("PathType", ref _PathType, value);
            }
        }

        /// <summary>
        /// Every read returns a new CompositionList bound to this object and the key
        /// "StartStatements". The class keeps no field for it, so the distinct key strings are what
        /// separate this list from EndStatements and the others.
        /// </summary>
        [Editor(typeof(CompositionEditor), typeof(UITypeEditor))]
        public virtual IDomainObjectList<BelneVel.Atoms.Actions.IStatement> StartStatements {
            get {
                return new CompositionList<BelneVel.Atoms.Actions.IStatement>(this, "StartStatements");
            }
        }

        [Editor(typeof(CompositionEditor), typeof(UITypeEditor))]
        public virtual IDomainObjectList<BelneVel.Atoms.Actions.IStatement> EndStatements {
            get {
                return new CompositionList<BelneVel.Atoms.Actions.IStatement>(this, "EndStatements");
            }
        }

        /// <summary>
        /// Because each access creates a new wrapper, two reads of the same collection are never
        /// the same object by reference.
        /// </summary>
        [Editor(typeof(CompositionEditor), typeof(UITypeEditor))]
        public virtual IDomainObjectList<IMotionNode> MotionNodes {
            get {
                return new CompositionList<IMotionNode>(this, "MotionNodes");
            }
        }

        [Editor(typeof(CompositionEditor), typeof(UITypeEditor))]
        public virtual IDomainObjectList<IActionNode> ActionNodes {
            get {
                return new CompositionList<IActionNode>(this, "ActionNodes");
            }
        }

        [Editor(typeof(CompositionEditor), typeof(UITypeEditor))]
        public virtual IDomainObjectList<IDomainProperty> GlobalVariables {
            get {
                return new CompositionList<IDomainProperty>(this, "GlobalVariables");
            }
        }

        [Editor(typeof(CompositionEditor), typeof(UITypeEditor))]
        public virtual IDomainObjectList<BelneVel.Atoms.Actions.IParameterProfile> ParameterProfiles {
            get {
                return new CompositionList<BelneVel.Atoms.Actions.IParameterProfile>(this, "ParameterProfiles");
            }
        }

        [Editor(typeof(AssociationEditor), typeof(UITypeEditor))]
        public virtual PhysicalObject.IFrameReference FrameReference {
            get {
                return GetSupplier<PhysicalObject.IFrameReference>(_FrameReference);
            }
            set {
                SetSupplier<PhysicalObject.IFrameReference>("FrameReference", ref _FrameReference, value);
            }
        }

        [Editor(typeof(AssociationEditor), typeof(UITypeEditor))]
        public virtual PhysicalObject.ITcpReference TcpReference {
            get {
                return GetSupplier<PhysicalObject.ITcpReference>(_TcpReference);
            }
            set {
                SetSupplier<PhysicalObject.ITcpReference>("TcpReference", ref _TcpReference, value);
            }
        }

        /// <summary>
        /// Still returns a live CompositionList keyed "SynchronizedMotions" like the other
        /// collections, despite the Obsolete marking.
        /// </summary>
        [Obsolete("Use AxesPositions of motionnode instead. " +
             "Will be removed in 3.0.")]
        public virtual IDomainObjectList<IMotionSynchronization> SynchronizedMotions {
            get {
                return new CompositionList<IMotionSynchronization>(this, "SynchronizedMotions");
            }
        }

        public override Type InterfaceType {
            get {
                return typeof(IPath);
            }
        }

        public override AutomationObject Clone() {
            return new Path(this);
        }

        protected override void SetState(AutomationObject original) {
            base.SetState(original);
            SetState(original as Path);
        }

        /// <summary>
        /// Copies PathType and the two references only when they differ from original, raising
        /// OnPropertyChanged for each copied field. For example, a Path that differs only in
        /// TcpReference raises one "TcpReference" notification. The collections are not touched
        /// here.
        /// </summary>
        private void SetState(Path original) {
            if (_PathType != original._PathType) {
                _PathType = original._PathType;
                OnPropertyChanged("PathType");
            }
            if (_FrameReference != original._FrameReference) {
                // References are rebuilt with ObjectReference.Clone for this object instead of
                // taking the original's instances.
                _FrameReference = ObjectReference.Clone(original._FrameReference, this);
                OnPropertyChanged("FrameReference");
            }
            if (_TcpReference != original._TcpReference) {
                _TcpReference = ObjectReference.Clone(original._TcpReference, this);
                OnPropertyChanged("TcpReference");
            }
        }

        public override AutomationObject Create(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent) {
            return new Path(root, container, id, name, index, switches, parent);
        }

        public override AutomationObject Create(AutomationObject original, AutomationComposite parent, CopyArguments args) {
            // original must be a Path; the cast throws InvalidCastException otherwise.
            return new Path((Path)original, parent, args);
        }

        public override AutomationObject Create(AutomationRoot root, string name, InitializeArgs args) {
            return new Path(root, name, args);
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context) {
            base.GetObjectData(info, context);
            info.AddValue("_PathType", _PathType);
            info.AddValue("_FrameReference", _FrameReference, typeof(ObjectReference));
            info.AddValue("_TcpReference", _TcpReference, typeof(ObjectReference));
        }

        /// <summary>
        /// base.OnReading runs first. The two references go through ObjectReference.Read to match
        /// ObjectReference.Write in OnWriting, while PathType uses ReadValue.
        /// </summary>
        protected override void OnReading(IFieldReader reader) {
            base.OnReading(reader);
            _PathType = reader.ReadValue<PathType>("_PathType");
            _FrameReference = ObjectReference.Read(this, reader, "_FrameReference");
            _TcpReference = ObjectReference.Read(this, reader, "_TcpReference");
        }

        protected override void OnWriting(IFieldWriter writer) {
            base.OnWriting(writer);
            writer.Write("_PathType", _PathType);
            ObjectReference.Write(writer, "_FrameReference", _FrameReference);
            ObjectReference.Write(writer, "_TcpReference", _TcpReference);
        }

        /// <summary>
        /// Both references are handed to ObjectReference.OnSourceRemoved, Tcp first and then Frame,
        /// before base.OnRemoved runs.
        /// </summary>
        protected override void OnRemoved(AutomationComposite obj) {
            ObjectReference.OnSourceRemoved(_TcpReference, obj);
            ObjectReference.OnSourceRemoved(_FrameReference, obj);
            base.OnRemoved(obj);
        }

        /// <summary>
        /// After base handling, both references are checked independently; each match calls
        /// CreateMemento while its field is still set, then clears it and raises a change. If one
        /// object supplies both, both are cleared and CreateMemento is called twice.
        /// </summary>
        protected override void OnSupplierRemoved(AutomationObject obj) {
            base.OnSupplierRemoved(obj);
            if (obj == FrameReference) {
                CreateMemento();
                _FrameReference = null;
                OnPropertyChanged("FrameReference");
            }
            if (obj == TcpReference) {
                CreateMemento();
                _TcpReference = null;
                OnPropertyChanged("TcpReference");
            }
        }

        /// <summary>
        /// During a copy, each reference is replaced by what ObjectReference.OnResolveReference
        /// returns for the original's matching reference, given both roots; original must be a Path
        /// for the cast.
        /// </summary>
        protected override void OnResolveReferences(AutomationObject copyRoot, AutomationObject originalRoot, AutomationObject original) {
            base.OnResolveReferences(copyRoot, originalRoot, original);
            _FrameReference = ObjectReference.OnResolveReference(copyRoot, this, originalRoot, ((Path)original)._FrameReference);
            _TcpReference = ObjectReference.OnResolveReference(copyRoot, this, originalRoot, ((Path)original)._TcpReference);
        }
 
        /// <summary>
        /// Evaluates to "BelneVel.Atoms.Path.Path, BelneVel.AtomsImpl" and backs
        /// IPersistentObject.TypeInfo.
        /// </summary>
        private static readonly string TypeInfoString = typeof(Path).FullName + ", BelneVel.AtomsImpl";
    }
}
