using System;
using System.Runtime.Serialization;
using Syritia;
using Syritia.ObjectStore;
using Syritia.Internal.ObjectStore;
using Syritia.Internal.ObjectStore.Data;
using Syritia.Internal.ObjectStore.Model;
using Syritia.ObjectStore.DomainObjects;
using Syritia.Internal.ObjectStore.DomainObjects;

namespace BelneVel.Atoms.Device
{
    /// <summary>
    /// This class implements the automation object 'SafetyDeviceDescription'.
    /// </summary>
    [Serializable()]
    public class SafetyDeviceDescription : DomainObject, IPersistentObject, ISafetyDeviceDescription
    {
    #region ctor's and automation object delegates

        /// <summary>
        /// This constructor is called by the automation root in order to create a new object 
        /// which is not initialized with some identifiers. It is called while reading and initializing 
        /// a project (e.g. an ATM archive).
        /// </summary>
        public SafetyDeviceDescription()
        {
        }

        /// <summary>
        /// This constructor is called by the automation root in order to create a new object with the 
        /// specified identifiers. It is called by the constructors and begin/commit invokes. The attribute
        /// 'container' is the composite which contains this object, the attribute 'parent' is the parent
        /// of this object in automation (e.g. a module). 
        /// This is a persistent object.
        /// </summary>
        public SafetyDeviceDescription(
            AutomationRoot root,
            AutomationComposite container,
            int id,
            string name, int index, short switches,
            AutomationComposite parent)
            : base(root, container, id, name, index, switches, parent)
        {
        }

        /// <summary>
        /// This constructor is called by the automation root in order to create a new object with the specified 
        /// name and with the specified user relevant initialization values. It is called by the constructors
        /// of this class and the CreateObject method of AutomationRoot. The attribute 'parent' is the parent
        /// of this object in automation.
        /// </summary>
        public SafetyDeviceDescription(
            AutomationRoot root,
            string name,
            InitializeArgs args)
            : base(root, name, args)
        {
        }

        /// <summary>
        /// This copy constructor is called by the automation root while copying or moving an object. A copy 
        /// may be complete (copying a whole ATM archive) or partial (duplicating an object). The attribute 
        /// 'parent' is the parent of this object used for automation. The 'context' argument contains the 
        /// chosen behaviour and the CopyRoot.
        /// </summary>
        public SafetyDeviceDescription(SafetyDeviceDescription original, AutomationComposite parent, CopyArguments args)
            : base(original, parent, args)
        {
            // Base state first, then the device id and safety id.
            SetState(original);
        }

        /// <summary>
        /// This copy constructor is called by the automation root while cloning an object. The clone function
        /// is called within an atomic transaction. While executing 'Commit' the object to be clone is
        /// cloned completely together the aggregated objects, while executing 'Roleback' and afterwards 'Accepted'
        /// these clones are used to restore the root composite to the state before the failed transaction. The main
        /// difference is that references to composites are not resolved. Use assembly protected constructors in order
        /// to ensure that those copy constructors are not used by external code.
        /// </summary>
        public SafetyDeviceDescription(SafetyDeviceDescription original)
            : base(original)
        {
            // The clone carries the same ids as the original, so a restored clone matches the
            // object it replaces.
            SetState(original);
        }

        /// <summary>
        /// Copy constructor for the de-/serializer and cross platform remting.
        /// </summary>
        public SafetyDeviceDescription(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // GetObjectData stores the Guid as its string form; a missing or malformed string
            // throws here.
            _DeviceGuid = new System.Guid(info.GetString("_DeviceGuid"));
            // Key must match the name written in GetObjectData.
            _SafetyId = info.GetInt32("_SafetyId");
        }

        /// <summary>
        /// This static string returns type information needed while remoting across MS app domains and platforms.
        /// </summary>
        private static readonly string TypeInfoString = typeof(SafetyDeviceDescription).FullName + ", BelneVel.AtomsImpl";

        /// <summary>
        /// This property returns the type information of this object.
        /// </summary>
        [KeepImplementation()]
        string IPersistentObject.TypeInfo { get { return TypeInfoString; } }

    #endregion

    #region fields, properties and automation methods

        /// <summary>
        /// This get accessor property returns the field _DeviceGuid.
        /// </summary>
        virtual public System.Guid DeviceGuid 
        { 
            // Plain value; Guid is a struct, so the caller receives a copy.
            get { return _DeviceGuid; }
            // SetField raises the change under the name "DeviceGuid".
            set { SetField<System.Guid>("DeviceGuid", ref _DeviceGuid, value); } 
        }
        /// <summary>
        /// Persistent marks the field for the object store; OnReading and OnWriting still list it
        /// by name.
        /// </summary>
        [Persistent()]
        private System.Guid _DeviceGuid;

        /// <summary>
        /// This get accessor property returns the field _SafetyId.
        /// </summary>
        virtual public int SafetyId 
        { 
            // Plain int; there is no range check on the value.
            get { return _SafetyId; }
            // The property name string must stay in step with SetState and with listeners.
            set { SetField<int>("SafetyId", ref _SafetyId, value); } 
        }
        [Persistent()]
        private int _SafetyId;

        /// <summary>
        /// This overridden property returns the interface type of this object.
        /// </summary>
        public override Type InterfaceType
        {
            // The interface type identifies this object in the object store.
            get { return typeof(ISafetyDeviceDescription); }
        }

        /// <summary>
        /// This egt accessor property returns a new clone instance of this object.
        /// </summary>
        public override AutomationObject Clone()
        {
            // Clone copies only values, since this class holds no references.
            return new SafetyDeviceDescription(this);
        }

        /// <summary>
        /// This protected virtual Setter Method is called by the three copy constructors, the property originial
        /// contains the copied, moved or cloned object to be copied from. While overriding this method the derived
        /// clas may call this baseclass function in order to save bytes.
        /// </summary>
        protected override void SetState(AutomationObject original)
        {
            // Base state first, then the two value fields.
            base.SetState(original);
            // Passing another type yields null, and the typed SetState then throws on its first
            // field access.
            SafetyDeviceDescription clone = original as SafetyDeviceDescription;
            SetState(clone);
        }

        /// <summary>
        /// This private function is called by all constructors which take 'SafetyDeviceDescription' as argument.
        /// </summary>
        private void SetState(SafetyDeviceDescription original)
        {
            // Guid equality compares values, so copying an equal id raises no change event.
            if (! _DeviceGuid.Equals(original._DeviceGuid))
            {
                _DeviceGuid = original._DeviceGuid;
                OnPropertyChanged("DeviceGuid");
            }
            // Changes are announced only when the value differs.
            if (_SafetyId != original._SafetyId)
            {
                _SafetyId = original._SafetyId;
                OnPropertyChanged("SafetyId");
            }
        }

        /// <summary>
        /// This overridden function is used by the AAL, seldom it is used by the programmer. Its like a proxy for the constructor,
        /// it is delegated within the constructor executed while executing 'Commit' or 'OnUnRemove'. In rare cases this function may
        /// be called by the programmer, too.
        /// </summary>
        public override AutomationObject Create(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent)
        {
            // Factory for the engine's create, commit and undo-remove paths.
            return new SafetyDeviceDescription(root, container, id, name, index, switches, parent);
        }

        /// <summary>
        /// This overridden function is used by the AAL, seldom it is used by the programmer. Its like a proxy for the copy constructor,
        /// it is delegated within the copy or move constructor, the clone method or while executing 'OnUnRemove'. In rare cases this 
        /// function may be called by the programmer, too. While copying a complete project the 'args' CopyType indicates the 'CopyRoot'.
        /// If a partial object is copied or moved args contains e.g. a 'CopyDomainObject'.
        /// </summary>
        public override AutomationObject Create(AutomationObject original, AutomationComposite parent, CopyArguments args)
        {
            // The original must be a SafetyDeviceDescription, or null reaches the copy
            // constructor.
            return new SafetyDeviceDescription(original as SafetyDeviceDescription, parent, args);
        }

        /// <summary>
        /// This overridden function is used by the AAL, it is used by the programmer, too.
        /// </summary>
        public override AutomationObject Create(AutomationRoot root, string name, InitializeArgs args)
        {
            // Factory for creating a new named object with initial values.
            return new SafetyDeviceDescription(root, name, args);
        }

        /// <summary>
        /// This method is called by the de-/serializer while packing an object.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // Written as a string, and the deserializing constructor parses it back with the Guid
            // string constructor.
            info.AddValue("_DeviceGuid", _DeviceGuid.ToString());
            info.AddValue("_SafetyId", _SafetyId);
        }

        /// <summary>
        /// This overridden method is called by the automation engine while reading the object from persistency.
        /// </summary>
        protected override void OnReading(IFieldReader reader)
        {
            base.OnReading(reader);
            // The object store reads the Guid as a typed value, unlike the string form used for
            // serialization.
            _DeviceGuid = reader.ReadValue<System.Guid>("_DeviceGuid");
            _SafetyId = reader.ReadValue<int>("_SafetyId");
        }

        /// <summary>
        /// This overridden method is called by the automation engine while writing the object into persistency.
        /// </summary>
        protected override void OnWriting(IFieldWriter writer)
        {
            base.OnWriting(writer);
            // Keys here must match those read in OnReading.
            writer.Write("_DeviceGuid", _DeviceGuid);
            writer.Write("_SafetyId", _SafetyId);
        }

    #endregion
    }
}
