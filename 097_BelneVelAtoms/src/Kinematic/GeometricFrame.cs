/*
 * Defines a named frame object for the object store. It holds a visibility flag, an obsolete
 * ModelFrame reference and a Frame offset, and it is owned by a physical object as its parent. The
 * three fields move through three paths: the copy constructors and Clone use SetState, binary
 * serialization uses GetObjectData and the SerializationInfo constructor, and the store uses
 * OnWriting and OnReading. All three paths use the same field keys, so a new field has to be added
 * to each of them. The Create overloads are factories that map onto the matching constructors.
 * Type marks the frame as a flange base, using a property first and the display name second.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Runtime.Serialization;
using Syritia.Internal.ObjectStore.Data;
using Syritia.Internal.ObjectStore.DomainObjects;
using Syritia.Internal.ObjectStore.Model;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms.PhysicalObject;

namespace BelneVel.Atoms.Kinematic
{
    [Serializable]
    public class GeometricFrame : NamedDomainObject, IPersistentObject, IGeometricFrame
    {
        /// <summary>
        /// The assembly part is the literal "BelneVel.AtomsImpl" rather than a value read from the
        /// type. The persisted type name therefore stays the same whichever assembly actually holds
        /// the class.
        /// </summary>
        private static readonly string TypeInfoString = typeof(GeometricFrame).FullName + ", " + "BelneVel.AtomsImpl";

        [KeepImplementation]
        string IPersistentObject.TypeInfo { get { return TypeInfoString; } }

        [KeepImplementation]
        public IPhysicalObject PhysicalRootObject
        {
            get
            {
                // A frame whose parent is not an IPhysicalObject has no root, so the result is
                // null instead of an exception.
                if (PhysicalObject == null)
                    return null;

                return PhysicalObject.PhysicalRootObject;
            }
        }

        [Persistent]
        private bool _InvisibleToUser = false;

        /// <summary>
        /// Still read, written and copied so that stored data keeps its value, even though the
        /// property that exposes it is marked obsolete in favour of Offset.
        /// </summary>
        [Persistent]
        private ModelFrame _FrameOfReference;

        [Persistent]
        private Frame _Offset;

        [KeepImplementation]
        public GeometricFrameType Type
        {
            // Checks in order: the IsFlangeBase property, then the display name, then the default.
            // An IsFlangeBase of false does not stop the check. With IsFlangeBase false and
            // DisplayName "Flange Base", the result is still IsFlangeBaseGeometricFrame.
            get
            {
                var propertiesRoot = this.PropertiesRoot;

                if (propertiesRoot != null)
                {
                    IDomainObjectList<BelneVel.Atoms.IPropertyDescription> propdescs = propertiesRoot.Properties;

                    if (propdescs.Contains("IsFlangeBase"))
                    {
                        // The value is unboxed directly, so the stored value has to be a bool. A
                        // null or any other type throws.
                        bool isFlangeBase = (bool)propdescs["IsFlangeBase"].Value;

                        if (isFlangeBase)
                            return GeometricFrameType.IsFlangeBaseGeometricFrame;
                    }
                }

                // Fallback: old measurements versions use the property name "Flange Base".
                if ("Flange Base".Equals(this.DisplayName))
                    return GeometricFrameType.IsFlangeBaseGeometricFrame;

                // applies also for the null propertiesRoot.

                return GeometricFrameType.Default;
            }
        }

        public GeometricFrame()
        {
        }

        public GeometricFrame(AutomationRoot root, AutomationComposite container, int id, string name, int index,
            short switches,
            AutomationComposite parent)
            : base(root, container, id, name, index, switches, parent)
        {
        }

        public GeometricFrame(AutomationRoot root, string name, InitializeArgs args)
            : base(root, name, args)
        {
        }

        /// <summary>
        /// The base constructor copies the inherited state first. SetState then copies this class's
        /// three fields from the original.
        /// </summary>
        public GeometricFrame(GeometricFrame original, AutomationComposite parent, CopyArguments args)
            : base(original, parent, args)
        {
            SetState(original);
        }

        public GeometricFrame(GeometricFrame original)
            : base(original)
        {
            SetState(original);
        }

        /// <summary>
        /// Reads back the three keys that GetObjectData writes. If one side is renamed, the other
        /// has to be renamed with it.
        /// </summary>
        public GeometricFrame(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            _InvisibleToUser = info.GetBoolean("_InvisibleToUser");
            _FrameOfReference = (ModelFrame)info.GetValue("_FrameOfReference", typeof(ModelFrame));
            _Offset = (Frame)info.GetValue("_Offset", typeof(Frame));
        }

        public virtual bool InvisibleToUser
        {
            get { return _InvisibleToUser; }
            set { SetField("InvisibleToUser", ref _InvisibleToUser, value); }
        }

        [Obsolete("Not used anymore. Use Offset instead.")]
        public virtual ModelFrame FrameOfReference
        {
            get { return _FrameOfReference; }
            set { SetField("FrameOfReference", ref _FrameOfReference, value); }
        }

        public virtual Frame Offset
        {
            get { return _Offset; }
            set { SetField("Offset", ref _Offset, value); }
        }

        [Editor(typeof(CompositionEditor), typeof(UITypeEditor))]
        public virtual IDomainObjectList<IGeometricPosition> GeometricPositions
        {
            // A new CompositionList wrapper is built on each get, bound to this object and the
            // "GeometricPositions" key. Two reads give different wrapper instances.
            get { return new CompositionList<IGeometricPosition>(this, "GeometricPositions"); }
        }

        public virtual IPhysicalObject PhysicalObject
        {
            // Null when the parent is missing or is not an IPhysicalObject; PhysicalRootObject
            // depends on this.
            get { return Parent as IPhysicalObject; }
        }

        public override Type InterfaceType
        {
            get { return typeof(IGeometricFrame); }
        }

        public override AutomationObject Clone()
        {
            return new GeometricFrame(this);
        }

        /// <summary>
        /// The "as" cast gives null for any other type, and the typed overload reads its fields
        /// directly, so the original has to be a GeometricFrame.
        /// </summary>
        protected override void SetState(AutomationObject original)
        {
            base.SetState(original);
            SetState(original as GeometricFrame);
        }

        /// <summary>
        /// Each field is assigned, and its change reported, only when it differs under !=. Copying
        /// from an original with equal values raises no notifications. The fields are assigned
        /// directly, not passed through CloneField as in JointsPosition.
        /// </summary>
        void SetState(GeometricFrame original)
        {
            if (_InvisibleToUser != original._InvisibleToUser)
            {
                _InvisibleToUser = original._InvisibleToUser;
                OnPropertyChanged("InvisibleToUser");
            }
            if (_FrameOfReference != original._FrameOfReference)
            {
                _FrameOfReference = original._FrameOfReference;
                OnPropertyChanged("FrameOfReference");
            }
            if (_Offset != original._Offset)
            {
                _Offset = original._Offset;
                OnPropertyChanged("Offset");
            }
        }

        public override AutomationObject Create(AutomationRoot root, AutomationComposite container, int id,
            string name, int index, short switches, AutomationComposite parent)
        {
            return new GeometricFrame(root, container, id, name, index, switches, parent);
        }

        /// <summary>
        /// The cast throws if the original is not a GeometricFrame.
        /// </summary>
        public override AutomationObject Create(AutomationObject original, AutomationComposite parent,
            CopyArguments args)
        {
            return new GeometricFrame((GeometricFrame)original, parent, args);
        }

        public override AutomationObject Create(AutomationRoot root, string name, InitializeArgs args)
        {
            return new GeometricFrame(root, name, args);
        }

        /// <summary>
        /// The base data is written first. The three keys match those read by the SerializationInfo
        /// constructor.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            info.AddValue("_InvisibleToUser", _InvisibleToUser);
            info.AddValue("_FrameOfReference", _FrameOfReference);
            info.AddValue("_Offset", _Offset);
        }

        /// <summary>
        /// The keys have to match those written in OnWriting and those already in stored data, or
        /// the fields load as whatever ReadValue returns for a missing key.
        /// </summary>
        protected override void OnReading(IFieldReader reader)
        {
            base.OnReading(reader);

            _InvisibleToUser = reader.ReadValue<bool>("_InvisibleToUser");
            _FrameOfReference = reader.ReadValue<ModelFrame>("_FrameOfReference");
            _Offset = reader.ReadValue<Frame>("_Offset");
        }

        protected override void OnWriting(IFieldWriter writer)
        {
            base.OnWriting(writer);

            writer.Write("_InvisibleToUser", _InvisibleToUser);
            writer.Write("_FrameOfReference", _FrameOfReference);
            writer.Write("_Offset", _Offset);
        }
    }
}
