/*
 * Defines a named tool-centre-point object owned by a physical object. It holds an obsolete
 * ModelFrame, a Frame offset and default load data. Like the frame class, its three fields move in
 * step through SetState for copies, GetObjectData and the SerializationInfo constructor for binary
 * serialization, and OnWriting and OnReading for the store. The Create overloads are factories for
 * the constructors. Type classifies the TCP as a reference pin, a measurement pin or the default,
 * checking properties first and the display name last.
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
    public class GeometricTcp : NamedDomainObject, IPersistentObject, IGeometricTcp
    {
        /// <summary>
        /// The assembly part is a fixed literal, so the persisted type name does not depend on
        /// which assembly actually holds the class.
        /// </summary>
        private static readonly string TypeInfoString = typeof(GeometricTcp).FullName + ", " + "BelneVel.AtomsImpl";

        [KeepImplementation]
        string IPersistentObject.TypeInfo { get { return TypeInfoString; } }

        [KeepImplementation]
        public IPhysicalObject PhysicalRootObject
        {
            get
            {
                // Null when there is no IPhysicalObject parent to ask for its root.
                if (PhysicalObject == null)
                    return null;

                return PhysicalObject.PhysicalRootObject;
            }
        }

        [Persistent]
        private ModelFrame _Tcp;

        [Persistent]
        private Frame _Offset;

        [Persistent]
        private LoadData _DefaultLoadData;

        [KeepImplementation]
        public TcpType Type
        {
            // The order decides the result: IsRefPin wins over everything else. Example: IsRefPin
            // true and IsMeasurementPin true gives IsRefPin. IsRefPin missing, IsMeasurementPin
            // false and DisplayName "Measurement Pin" gives IsMeasurementPin. The reference-pin
            // test uses ContainsProperty and GetPropertyValue, while the measurement-pin test
            // reads PropertiesRoot directly.
            get
            {
                // test for refpin, measurement pin

                if (this.ContainsProperty("IsRefPin") && this.GetPropertyValue<bool>("IsRefPin"))
                    return TcpType.IsRefPin;

                var propertiesRoot = this.PropertiesRoot;

                if (propertiesRoot != null)
                {
                    IDomainObjectList<BelneVel.Atoms.IPropertyDescription> propdescs = propertiesRoot.Properties;

                    if (propdescs.Contains("IsMeasurementPin"))
                    {
                        // Unboxed directly, so the property value has to be a bool. A null or
                        // another type throws.
                        bool isMeasurementPin = (bool)propdescs["IsMeasurementPin"].Value;

                        if (isMeasurementPin)
                            return TcpType.IsMeasurementPin;
                    }
                }

                // Fallback: old measurements versions use the property name "Measurement Pin".
                if ("Measurement Pin".Equals(this.DisplayName))
                    return TcpType.IsMeasurementPin;

                // applies also for the null propertiesRoot.

                return TcpType.Default;
            }
        }

        public GeometricTcp()
        {
        }

        public GeometricTcp(AutomationRoot root, AutomationComposite container,
            int id, string name, int index, short switches, AutomationComposite parent)
            : base(root, container, id, name, index, switches, parent)
        {
        }

        public GeometricTcp(AutomationRoot root, string name, InitializeArgs args)
            : base(root, name, args)
        {
        }

        public GeometricTcp(GeometricTcp original, AutomationComposite parent, CopyArguments args)
            : base(original, parent, args)
        {
            SetState(original);
        }

        public GeometricTcp(GeometricTcp original)
            : base(original)
        {
            SetState(original);
        }

        public GeometricTcp(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            _Tcp = (ModelFrame)info.GetValue("_Tcp", typeof(ModelFrame));
            _Offset = (Frame)info.GetValue("_Offset", typeof(Frame));
            // Reads the same three keys that GetObjectData writes, each with a direct cast.
            _DefaultLoadData = (LoadData)info.GetValue("_DefaultLoadData", typeof(LoadData));
        }

        /// <summary>
        /// The field behind this property is still copied, serialized and stored, so existing data
        /// keeps its value.
        /// </summary>
        [Obsolete("Not used anymore. Use Offset instead. Will be removed in 3.0")]
        public virtual ModelFrame Tcp
        {
            get { return _Tcp; }
            set { SetField("Tcp", ref _Tcp, value); }
        }

        public virtual Frame Offset
        {
            get { return _Offset; }
            set { SetField("Offset", ref _Offset, value); }
        }

        public virtual LoadData DefaultLoadData
        {
            get { return _DefaultLoadData; }
            set { SetField("DefaultLoadData", ref _DefaultLoadData, value); }
        }

        public virtual IPhysicalObject PhysicalObject
        {
            get { return Parent as IPhysicalObject; }
        }

        public override Type InterfaceType
        {
            get { return typeof(IGeometricTcp); }
        }

        public override AutomationObject Clone()
        {
            return new GeometricTcp(this);
        }

        /// <summary>
        /// The original has to be a GeometricTcp, because the typed overload dereferences the
        /// result of the "as" cast.
        /// </summary>
        protected override void SetState(AutomationObject original)
        {
            base.SetState(original);
            SetState(original as GeometricTcp);
        }

        /// <summary>
        /// A field is assigned, and its change reported, only when it differs under !=. All three
        /// fields are assigned directly.
        /// </summary>
        void SetState(GeometricTcp original)
        {
            if (_Tcp != original._Tcp)
            {
                _Tcp = original._Tcp;
                OnPropertyChanged("Tcp");
            }
            if (_Offset != original._Offset)
            {
                _Offset = original._Offset;
                OnPropertyChanged("Offset");
            }
            if (_DefaultLoadData != original._DefaultLoadData)
            {
                _DefaultLoadData = original._DefaultLoadData;
                OnPropertyChanged("DefaultLoadData");
            }
        }

        public override AutomationObject Create(AutomationRoot root, AutomationComposite container,
            int id, string name, int index,
            short switches, AutomationComposite parent)
        {
            return new GeometricTcp(root, container, id, name, index, switches, parent);
        }

        /// <summary>
        /// The cast throws for an original of any other type.
        /// </summary>
        public override AutomationObject Create(AutomationObject original, AutomationComposite parent,
            CopyArguments args)
        {
            return new GeometricTcp((GeometricTcp)original, parent, args);
        }

        public override AutomationObject Create(AutomationRoot root, string name, InitializeArgs args)
        {
            return new GeometricTcp(root, name, args);
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            info.AddValue("_Tcp", _Tcp);
            info.AddValue("_Offset", _Offset);
            info.AddValue("_DefaultLoadData", _DefaultLoadData);
        }

        /// <summary>
        /// Key names have to stay identical to those in OnWriting and in data already stored.
        /// </summary>
        protected override void OnReading(IFieldReader reader)
        {
            base.OnReading(reader);

            _Tcp = reader.ReadValue<ModelFrame>("_Tcp");
            _Offset = reader.ReadValue<Frame>("_Offset");
            _DefaultLoadData = reader.ReadValue<LoadData>("_DefaultLoadData");
        }

        protected override void OnWriting(IFieldWriter writer)
        {
            base.OnWriting(writer);

            writer.Write("_Tcp", _Tcp);
            writer.Write("_Offset", _Offset);
            writer.Write("_DefaultLoadData", _DefaultLoadData);
        }

    }
}
