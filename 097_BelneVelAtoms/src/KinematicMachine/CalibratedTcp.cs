/*
 * Domain object that stores a position frame, a calibrated flag and a reference to a geometric
 * frame, and keeps those three fields in step across every path used to create or move instances.
 * The fields travel through four channels that must agree: the copy constructors via SetState,
 * binary serialization via GetObjectData and the SerializationInfo constructor, the store's field
 * reader and writer via OnReading and OnWriting, and reference resolution after a copy. The
 * geometric frame is held as an ObjectReference rather than as the object itself, so the removal
 * and copy callbacks adjust that reference. The owning kinematic machine is not stored but read
 * from Parent.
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
    using BelneVel.Atoms.Kinematic;


    /// <summary>
    /// The Serializable attribute pairs with GetObjectData and the SerializationInfo constructor
    /// below, and the keys written there must match the keys read there exactly.
    /// </summary>
    [Serializable]
    public class CalibratedTcp
          : NamedDomainObject
            , ICalibratedTcp, IPersistentObject
    {
        /// <summary>
        /// Returned by IPersistentObject.TypeInfo, this joins the full class name with the fixed
        /// assembly name BelneVel.AtomsImpl, so renaming or moving the class changes the string
        /// reported.
        /// </summary>
        private static readonly string
            TypeInfoString = typeof (CalibratedTcp).FullName + ", BelneVel.AtomsImpl";

        /// <summary>
        /// Resolved through GetSupplier on every read of GeometricFrame; it is null when no frame
        /// is set or after the frame has been removed.
        /// </summary>
        [Persistent]
        private ObjectReference _GeometricFrame;

        [Persistent]
        private Frame    _Position;

        [Persistent]
        private bool     _Calibrated;

        [KeepImplementation]
        string IPersistentObject.TypeInfo
        {
            get
            {
                return TypeInfoString;
            }
        }


        /// <exclude/>
        public CalibratedTcp()
        {}

        /// <exclude/>
        public CalibratedTcp(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent)
           : base(root, container, id, name, index, switches, parent)
        {}
        /// <exclude/>
        public CalibratedTcp(AutomationRoot root, string name, InitializeArgs args)
           : base(root, name, args)
        {}
        /// <exclude/>
        public CalibratedTcp(CalibratedTcp original, AutomationComposite parent, Syritia.Internal.ObjectStore.Model.CopyArguments args)
           : base(original, parent, args)
        {
            // The base constructor copies inherited state; this call copies only the three fields
            // declared here.
            this.SetState(original);
        }

        /// <exclude/>
        public CalibratedTcp(CalibratedTcp original)
           : base(original)
        {
            this.SetState(original);
        }

        /// <exclude/>
        public CalibratedTcp(SerializationInfo info, StreamingContext context)
           : base(info, context)
        {
            // The as cast leaves the reference null if the stored value is not an ObjectReference,
            // while the two direct casts below throw on a mismatched type.
            this._GeometricFrame = info.GetValue("_GeometricFrame", typeof (ObjectReference)) as ObjectReference;

            this._Position    = (Frame)info.GetValue("_Position", typeof(Frame));
            this._Calibrated  = info.GetBoolean("_Calibrated");
        }

        /// <exclude/>
        [Editor(typeof(AssociationEditor), typeof(UITypeEditor))]
        public virtual IGeometricFrame GeometricFrame
        {
           get
           {
              // The reference is resolved to the live object on each read; this class keeps no
              // resolved object of its own.
              return this.GetSupplier<IGeometricFrame>(_GeometricFrame);
           }
           set
           {
              // The field is passed by ref so SetSupplier can replace the stored reference itself,
              // and the name string must match the property name.
              this.SetSupplier<IGeometricFrame>("GeometricFrame", ref _GeometricFrame, value);
           }
        }

        /// <exclude/>
        public virtual Frame Position
        {
           get
           {
              return this._Position;
           }
           set
           {
              // The name string must match the property name, the same name that SetState uses
              // when it raises a change.
              SetField<Frame>("Position", ref this._Position, value);
           }
        }

        /// <exclude/>
        public virtual bool Calibrated
        {
           get
           {
              return this._Calibrated;
           }
           set
           {
              SetField<bool>("Calibrated", ref this._Calibrated, value);
           }
        }

        /// <exclude/>
        public virtual IKinematicMachine KinematicMachine
        {
            get
            {
                // Derived rather than stored: this is null when the parent is not an
                // IKinematicMachine.
                return this.Parent as IKinematicMachine;
            }
        }

        public override Type InterfaceType
        {
            get
            {
                return typeof(ICalibratedTcp);
            }
        }


        #region Cloning

        /// <exclude/>
        public override AutomationObject Clone()
        {
            // Goes through the single-argument copy constructor, which copies base state and then
            // the three own fields via SetState.
            return new CalibratedTcp(this);
        }

        /// <exclude/>
        protected override void SetState(AutomationObject original)
        {
            base.SetState(original);
            // The base call copies inherited state first, then this forwards to the typed overload
            // for the fields declared here.
            this.SetState(original as CalibratedTcp);
        }

        /// <exclude/>
        private void SetState(CalibratedTcp original)
        {
            // Each field is copied only when it differs, so a notification fires only for fields
            // that change; for example, copying Calibrated true onto false while the other two
            // already match raises only Calibrated.
            if (this._GeometricFrame != original._GeometricFrame)
            {
                // The reference is cloned with this object as its owner instead of being shared
                // with the original.
                this._GeometricFrame = ObjectReference.Clone(original._GeometricFrame, this);
                this.OnPropertyChanged("GeometricFrame");
            }
            if (this._Position != original._Position)
            {
                this._Position = original._Position;
                this.OnPropertyChanged("Position");
            }
            if (this._Calibrated != original._Calibrated)
            {
                this._Calibrated = original._Calibrated;
                this.OnPropertyChanged("Calibrated");
            }
        }

        #endregion


        #region Factory

        /// <exclude/>
        public override AutomationObject Create(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent)
        {
            return new CalibratedTcp(root, container, id, name, index, switches, parent);
        }

        /// <exclude/>
        public override AutomationObject Create(AutomationObject original, AutomationComposite parent, Syritia.Internal.ObjectStore.Model.CopyArguments args)
        {
            return new CalibratedTcp((CalibratedTcp) original, parent, args);
        }

        /// <exclude/>
        public override AutomationObject Create(AutomationRoot root, string name, InitializeArgs args)
        {
            return new CalibratedTcp(root, name, args);
        }

        #endregion


        #region SerializationInfo

        /// <exclude/>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            // These keys must match those read in the SerializationInfo constructor.
            info.AddValue("_GeometricFrame", this._GeometricFrame, typeof(ObjectReference));
            info.AddValue("_Position", this._Position);
            info.AddValue("_Calibrated", this._Calibrated);
        }

        #endregion


        #region Persistence

        /// <exclude/>
        protected override void OnReading(IFieldReader reader)
        {
            base.OnReading(reader);

            // Reads the same three keys that OnWriting writes, after the base has read its own
            // fields.
            this._GeometricFrame = ObjectReference.Read(this, reader, "_GeometricFrame");
            this._Position = reader.ReadValue<BelneVel.Atoms.Kinematic.Frame>("_Position");
            this._Calibrated = reader.ReadValue<bool>("_Calibrated");
        }

        /// <exclude/>
        protected override void OnWriting(IFieldWriter writer)
        {
            base.OnWriting(writer);

            ObjectReference.Write(writer, "_GeometricFrame", this._GeometricFrame);
            writer.Write("_Position", this._Position);
            writer.Write("_Calibrated", this._Calibrated);
        }

        #endregion


        #region Handle supplier removed

        /// <exclude/>
        protected override void OnRemoved(AutomationComposite obj)
        {
            // The reference handles removal of obj before the base handler runs.
            ObjectReference.OnSourceRemoved(_GeometricFrame, obj);
            base.OnRemoved(obj);
        }

        /// <exclude/>
        protected override void OnSupplierRemoved(AutomationObject obj)
        {
            base.OnSupplierRemoved(obj);

            // Compares with the resolved frame, so this matches only when obj is the object the
            // reference currently points to.
            if (obj == this.GeometricFrame)
            {
                // The memento is taken before the reference is cleared, so it records the state
                // that still holds the frame.
                this.CreateMemento();
                this._GeometricFrame = null;
                this.OnPropertyChanged("GeometricFrame");
            }
        }

        #endregion


        #region Resolve outgoing and incoming references

        /// <exclude/>
        protected override void OnResolveReferences(AutomationObject copyRoot, AutomationObject originalRoot, AutomationObject original)
        {
            base.OnResolveReferences(copyRoot, originalRoot, original);
            // Maps the original's frame reference into the copied tree; the cast assumes that
            // original is a CalibratedTcp.
            this._GeometricFrame = ObjectReference.OnResolveReference(copyRoot, this, originalRoot, (original as CalibratedTcp)._GeometricFrame);
        }

        #endregion
    }
}
