/*
 * Defines a persistent position with an obsolete ModelFrame, its replacement Frame Position2, and
 * a link to the ITcpReference it was taught by. The two frames are plain fields that are copied,
 * serialized and stored the same way as in the other kinematic objects. TaughtBy is held as an
 * ObjectReference and read through GetSupplier. The lifecycle overrides keep that link consistent:
 * it is cloned on copy, reported when this object is removed, cleared when its supplier is
 * removed, and remapped by OnResolveReferences after a copy. The parent is read as an
 * IGeometricFrame.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Runtime.Serialization;
using Syritia.Internal.ObjectStore.Data;
using Syritia.Internal.ObjectStore.DomainObjects;
using Syritia.Internal.ObjectStore.Model;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;

namespace BelneVel.Atoms.Kinematic
{
    [Serializable]
    public class GeometricPosition : BasePosition, IPersistentObject, IGeometricPosition
    {
        private static readonly string TypeInfoString = typeof(GeometricPosition).FullName + ", " + "BelneVel.AtomsImpl";

        [KeepImplementation]
        string IPersistentObject.TypeInfo { get { return TypeInfoString; } }

        [Persistent]
        private ModelFrame _Position;

        [Persistent]
        private Frame _Position2;

        /// <summary>
        /// Holds a reference object, not the ITcpReference itself. The TaughtBy property resolves
        /// it on each get.
        /// </summary>
        [Persistent()]
        private ObjectReference _TaughtBy;

        public GeometricPosition()
        {
        }

        public GeometricPosition(AutomationRoot root, AutomationComposite container,
            int id, string name, int index,
            short switches, AutomationComposite parent)
            : base(root, container, id, name, index, switches, parent)
        {
        }

        public GeometricPosition(AutomationRoot root, string name, InitializeArgs args)
            : base(root, name, args)
        {
        }

        public GeometricPosition(GeometricPosition original, AutomationComposite parent, CopyArguments args)
            : base(original, parent, args)
        {
            SetState(original);
        }

        public GeometricPosition(GeometricPosition original)
            : base(original)
        {
            SetState(original);
        }

        public GeometricPosition(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            _Position = (ModelFrame)info.GetValue("_Position", typeof(ModelFrame));
            _Position2 = (Frame)info.GetValue("_Position2", typeof(Frame));
            // The "as" cast turns a stored value of another type into null rather than throwing,
            // unlike the two casts above.
            _TaughtBy = info.GetValue("_TaughtBy", typeof(ObjectReference)) as ObjectReference;
        }

        [Obsolete("Not used anymore. Use Position2 instead.")]
        public virtual ModelFrame Position
        {
            get { return _Position; }
            set { SetField("Position", ref _Position, value); }
        }

        public virtual Frame Position2
        {
            get { return _Position2; }
            set { SetField("Position2", ref _Position2, value); }
        }

        [Editor(typeof(AssociationEditor), typeof(UITypeEditor))]
        public virtual ITcpReference TaughtBy
        {
            // GetSupplier turns the stored ObjectReference into the live supplier, and SetSupplier
            // stores a new one under the "TaughtBy" name.
            get { return GetSupplier<ITcpReference>(_TaughtBy); }
            set { SetSupplier("TaughtBy", ref _TaughtBy, value); }
        }

        public virtual IGeometricFrame ParentFrame
        {
            // Null when the parent is missing or is not an IGeometricFrame.
            get { return Parent as IGeometricFrame; }
        }

        public override Type InterfaceType
        {
            get { return typeof(IGeometricPosition); }
        }

        public override AutomationObject Clone()
        {
            return new GeometricPosition(this);
        }

        protected override void SetState(AutomationObject original)
        {
            base.SetState(original);
            // The typed overload reads the original's fields directly, so the original has to be a
            // GeometricPosition.
            SetState(original as GeometricPosition);
        }

        void SetState(GeometricPosition original)
        {
            if (_Position != original._Position)
            {
                _Position = original._Position;
                OnPropertyChanged("Position");
            }
            if (_Position2 != original._Position2)
            {
                _Position2 = original._Position2;
                OnPropertyChanged("Position2");
            }
            // The frames are assigned directly, but the link goes through ObjectReference.Clone
            // with this object passed in, rather than sharing the original's ObjectReference
            // field.
            if (_TaughtBy != original._TaughtBy)
            {
                _TaughtBy = ObjectReference.Clone(original._TaughtBy, this);
                OnPropertyChanged("TaughtBy");
            }
        }

        public override AutomationObject Create(AutomationRoot root, AutomationComposite container,
            int id, string name,
            int index, short switches, AutomationComposite parent)
        {
            return new GeometricPosition(root, container, id, name, index, switches, parent);
        }

        public override AutomationObject Create(AutomationObject original, AutomationComposite parent,
            CopyArguments args)
        {
            return new GeometricPosition((GeometricPosition)original, parent, args);
        }

        public override AutomationObject Create(AutomationRoot root, string name, InitializeArgs args)
        {
            return new GeometricPosition(root, name, args);
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            info.AddValue("_Position", _Position);
            info.AddValue("_Position2", _Position2);
            // The declared type ObjectReference is given explicitly, so a null link is still
            // recorded with that type.
            info.AddValue("_TaughtBy", _TaughtBy, typeof(ObjectReference));
        }

        protected override void OnReading(IFieldReader reader)
        {
            base.OnReading(reader);

            _Position = reader.ReadValue<ModelFrame>("_Position");
            _Position2 = reader.ReadValue<Frame>("_Position2");

            // The link is read and written through ObjectReference helpers, not through ReadValue
            // and Write like the frames, and this object is passed in as the owner.
            this._TaughtBy = ObjectReference.Read(this, reader, "_TaughtBy");
        }

        protected override void OnWriting(IFieldWriter writer)
        {
            base.OnWriting(writer);

            writer.Write("_Position", _Position);
            writer.Write("_Position2", _Position2);

            ObjectReference.Write(writer, "_TaughtBy", _TaughtBy);
        }

        /// <summary>
        /// The link is told about the removal before the base class handles it.
        /// </summary>
        protected override void OnRemoved(AutomationComposite obj)
        {
            ObjectReference.OnSourceRemoved(_TaughtBy, obj);
            base.OnRemoved(obj);
        }

        /// <summary>
        /// The removed object is compared with the resolved TaughtBy supplier. CreateMemento runs
        /// while the old link is still set. The field is then cleared and the change is reported.
        /// </summary>
        protected override void OnSupplierRemoved(AutomationObject obj)
        {
            base.OnSupplierRemoved(obj);

            if (obj == TaughtBy)
            {
                CreateMemento();
                _TaughtBy = null;
                this.OnPropertyChanged("TaughtBy");
            }
        }

        /// <summary>
        /// After a copy, the original's link is remapped relative to the copy and original roots.
        /// The original has to be a GeometricPosition, because it is dereferenced after an "as"
        /// cast.
        /// </summary>
        protected override void OnResolveReferences(AutomationObject copyRoot, AutomationObject originalRoot, AutomationObject original)
        {
            base.OnResolveReferences(copyRoot, originalRoot, original);

            _TaughtBy = ObjectReference.OnResolveReference(copyRoot, this, originalRoot, (original as GeometricPosition)._TaughtBy);
        }
    }
}
