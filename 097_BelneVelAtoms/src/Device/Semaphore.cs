///
/// File: Semaphore.cs
/// Summary: The implementation of the Semaphore class.
///

using System;
using System.ComponentModel;
using System.Runtime.Serialization;

using Syritia.Internal.ObjectStore;
using Syritia.Internal.ObjectStore.Data;
using Syritia.Internal.ObjectStore.DomainObjects;
using Syritia.Internal.ObjectStore.Model;

using Syritia.ObjectStore.DomainObjects;

namespace BelneVel.Atoms.Device
{
    /// <summary>
    /// Semaphore for control to determine Master Controller
    /// </summary>
    /// <include file='Semaphore.cs.doc' path='atoms/cs/doc[@for="Semaphore"]'/>
    [Serializable]
    //
    // DO NOT MANUALLY CHANGE THIS FILE, IT IS GENERATED AUTOMATICALLY AND
    // ANY CHANGES MADE MANUALLY WILL LIKELY BE OVERWRITTEN.
    //
    // You may implement your own functionality in the partial class:
    //     BelneVel.Atoms.Device.Semaphore
    //
    public class Semaphore : NamedDomainObject, ISemaphore, IPersistentObject
    {
        #region Construction and destruction

        /// <summary>
        /// Creates a new instance of the Semaphore class.
        /// </summary>
        /// <include file='Semaphore.cs.doc' path='atoms/cs/doc[@for="Semaphore.Semaphore"]'/>
        public Semaphore() : base()
        {
        }

        /// <summary>
        /// Creates a new instance of the Semaphore class.
        /// </summary>
        /// <include file='Semaphore.cs.doc' path='atoms/cs/doc[@for="Semaphore.Semaphore1"]'/>
        public Semaphore(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent) :
            base(root, container, id, name, index, switches, parent)
        {
        }

        /// <summary>
        /// Creates a new instance of the Semaphore class.
        /// </summary>
        /// <include file='Semaphore.cs.doc' path='atoms/cs/doc[@for="Semaphore.Semaphore2"]'/>
        public Semaphore(AutomationRoot root, string name, InitializeArgs args) :
            base(root, name, args)
        {
        }

        /// <summary>
        /// Initializes a new instance of the Semaphore class.
        /// </summary>
        /// <include file='Semaphore.cs.doc' path='atoms/cs/doc[@for="Semaphore.Semaphore3"]'/>
        public Semaphore(Semaphore original, AutomationComposite parent, CopyArguments args) :
            base(original, parent, args)
        {
            // Copies Master, PriorityList and SequenceValue onto the new object after the base
            // copy; each changed field also raises OnPropertyChanged.
            SetState(original);
        }

        /// <summary>
        /// Initializes a new instance of the Semaphore class.
        /// </summary>
        /// <include file='Semaphore.cs.doc' path='atoms/cs/doc[@for="Semaphore.SemaphoreCC"]'/>
        public Semaphore(Semaphore original) :
            base(original)
        {
            SetState(original);
        }

        /// <summary>
        /// Initializes a new instance of the Semaphore class.
        /// </summary>
        /// <include file='Semaphore.cs.doc' path='atoms/cs/doc[@for="Semaphore.SemaphoreCS"]'/>
        public Semaphore(SerializationInfo info, StreamingContext context) :
            base(info, context)
        {
            // The three keys read here must stay the same as the ones written in GetObjectData, or
            // a stream saved earlier will not load.
            _Master = info.GetValue("_Master", typeof(ObjectReference)) as ObjectReference;
            _PriorityList = info.GetValue("_PriorityList", typeof(ObjectReferenceList)) as ObjectReferenceList;
            // A null value is written for an unset sequence, so this cast has to stay to the
            // nullable type and not to int.
            _SequenceValue = (System.Nullable<int>)info.GetValue("_SequenceValue", typeof(System.Nullable<int>));
        }

        #endregion

        #region Methods, properties and events

        /// <summary>
        /// Gets or sets the Master associated with this Semaphore.
        /// </summary>
        /// <include file='Semaphore.cs.doc' path='atoms/cs/doc[@for="Semaphore.Master"]'/>
        [DebuggerSymbol(Description="Gets or sets the Master associated with this Semaphore.")]
        public virtual IDeviceController Master
        {
            get
            {
                // The field holds an ObjectReference and not the controller itself; the supplier
                // is looked up from the reference on each read.
                return GetSupplier<IDeviceController>(_Master);
            }
            set
            {
                // Goes through SetSupplier instead of assigning the field, so the property name
                // "Master" is passed on with the change.
                SetSupplier<IDeviceController>("Master", ref _Master, value);
            }
        }

        /// <summary>
        /// Gets the PriorityList associated with this Semaphore.
        /// </summary>
        /// <include file='Semaphore.cs.doc' path='atoms/cs/doc[@for="Semaphore.PriorityList"]'/>
        [DebuggerSymbol(Description="Gets the PriorityList associated with this Semaphore.")]
        [Editor(typeof(AssociationEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public virtual IDomainObjectList<IDeviceController> PriorityList
        {
            get
            {
                // The list is created lazily on first read, so a Semaphore that never touched
                // PriorityList keeps a null field and writes a null.
                if (_PriorityList == null)
                {
                    _PriorityList = new ObjectReferenceList(this);
                }

                // Every read returns a new wrapper over the same reference list; edits made
                // through any wrapper land in _PriorityList.
                return new AssociationList<IDeviceController>(_PriorityList, "PriorityList");
            }
        }

        /// <summary>
        /// Gets or sets the SequenceValue associated with this Semaphore.
        /// </summary>
        /// <include file='Semaphore.cs.doc' path='atoms/cs/doc[@for="Semaphore.SequenceValue"]'/>
        [DebuggerSymbol(Description="Gets or sets the SequenceValue associated with this Semaphore.")]
        public virtual System.Nullable<int> SequenceValue
        {
            get
            {
                return _SequenceValue;
            }
            set
            {
                SetField<System.Nullable<int>>("SequenceValue", ref _SequenceValue, value);
            }
        }

        /// <summary>
        /// Gets or sets the sequence number of this Semaphore. Without an explicit
        /// SequenceValue it is the one-based position of the Master in the PriorityList.
        /// </summary>
        [KeepImplementation]
        public int SequenceNumber
        {
            get
            {
                // An explicit SequenceValue always wins, even when it is 0 or negative.
                if (SequenceValue.HasValue)
                {
                    return SequenceValue.Value;
                }

                IDomainObjectList<IDeviceController> controllers = PriorityList;
                if (Master != null && controllers != null)
                {
                    // IndexOf gives -1 when Master is not in the list, so the result is 0 in that
                    // case, the same as having no Master; position 0 in the list gives 1, position
                    // 2 gives 3.
                    return controllers.IndexOf(Master) + 1;
                }

                // Zero means no sequence number: no explicit value and no Master.
                return 0;
            }
            set
            {
                // After any set, SequenceValue has a value, and the position of Master in
                // PriorityList no longer affects the getter.
                SequenceValue = value;
            }
        }

        /// <summary>
        /// Built once per type as "full type name, assembly name"; it must match this type for
        /// persisted data to map back to Semaphore.
        /// </summary>
        static readonly string TypeInfoString = typeof(Semaphore).FullName + ", " + typeof(Semaphore).Assembly.GetName().Name;
        [KeepImplementation]
        string IPersistentObject.TypeInfo
        {
            get { return TypeInfoString; }
        }
        /// <summary>
        /// Gets the interface type corresponding to this AutomationObject.
        /// </summary>
        /// <include file='Semaphore.cs.doc' path='atoms/cs/doc[@for="Semaphore.InterfaceType"]'/>
        [DebuggerSymbol(Description="Gets the interface type corresponding to this AutomationObject.")]
        public override Type InterfaceType { get { return typeof(ISemaphore); } }

        /// <summary>
        /// Creates an exact copy of this Semaphore.
        /// </summary>
        /// <include file='Semaphore.cs.doc' path='atoms/cs/doc[@for="Semaphore.Clone"]'/>
        [DebuggerSymbol(Description="Creates an exact copy of this Semaphore.")]
        public override AutomationObject Clone()
        {
            return new Semaphore(this);
        }

        #endregion

        #region Object cloning and life

        #region Object creation methods

        /// <summary>
        /// Creates a new object but not of this actual type.
        /// </summary>
        /// <include file='Semaphore.cs.doc' path='atoms/cs/doc[@for="Semaphore.Create"]'/>
        public override AutomationObject Create(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent)
        {
            return new Semaphore(root, container, id, name, index, switches, parent);
        }

        /// <summary>
        /// Creates an exact copy of an object but not of this actual type.
        /// </summary>
        /// <include file='Semaphore.cs.doc' path='atoms/cs/doc[@for="Semaphore.Create1"]'/>
        public override AutomationObject Create(AutomationObject original, AutomationComposite parent, CopyArguments args)
        {
            return new Semaphore((Semaphore)original, parent, args);
        }

        /// <summary>
        /// Creates a new object but not of this actual type.
        /// </summary>
        /// <include file='Semaphore.cs.doc' path='atoms/cs/doc[@for="Semaphore.Create2"]'/>
        public override AutomationObject Create(AutomationRoot root, string name, InitializeArgs args)
        {
            return new Semaphore(root, name, args);
        }

        #endregion

        #region Serialization methods

        /// <summary>
        /// Returns data necessary to serialize attribute values.
        /// </summary>
        /// <include file='Semaphore.cs.doc' path='atoms/cs/doc[@for="Semaphore.GetObjectData"]'/>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // The declared types are given so the serializer keeps the expected types when a field
            // is null.
            info.AddValue("_Master", _Master, typeof(ObjectReference));
            info.AddValue("_PriorityList", _PriorityList, typeof(ObjectReferenceList));
            // Null is kept as a value here, which lets the deserializing constructor tell an unset
            // sequence from 0.
            info.AddValue("_SequenceValue", _SequenceValue);
        }

        #endregion

        #region Reading and writing

        /// <summary>
        /// Called after all attributes and associations have been read with this object
        /// being current.
        /// </summary>
        /// <include file='Semaphore.cs.doc' path='atoms/cs/doc[@for="Semaphore.OnReading"]'/>
        protected override void OnReading(IFieldReader reader)
        {
            base.OnReading(reader);
            // The base fields are read first; each of the three fields must keep the same name as
            // in OnWriting.
            _Master = ObjectReference.Read(this, reader, "_Master");
            _PriorityList = ObjectReferenceList.Read(this, reader, "_PriorityList");
            _SequenceValue = reader.ReadValue<System.Nullable<int>>("_SequenceValue");
        }

        /// <summary>
        /// Called before any attributes or associations have been written with this
        /// object being current.
        /// </summary>
        /// <include file='Semaphore.cs.doc' path='atoms/cs/doc[@for="Semaphore.OnWriting"]'/>
        protected override void OnWriting(IFieldWriter writer)
        {
            base.OnWriting(writer);
            ObjectReference.Write(writer, "_Master", _Master);
            ObjectReferenceList.Write(writer, "_PriorityList", _PriorityList);
            writer.Write("_SequenceValue", _SequenceValue);
        }

        #endregion

        #region Copy methods

        /// <summary>
        /// Copies the state information from an original object.
        /// </summary>
        /// <include file='Semaphore.cs.doc' path='atoms/cs/doc[@for="Semaphore.SetState"]'/>
        protected override void SetState(AutomationObject original)
        {
            base.SetState(original);
            // The "as" cast gives null for any other type, and the private overload then throws on
            // original; the framework only passes a Semaphore here.
            SetState(original as Semaphore);
        }

        private void SetState(Semaphore original)
        {
            // This compares references, so a copy made from a different but equal reference still
            // clones and still raises a change.
            if (_Master != original._Master)
            {
                // The reference is cloned with this object as its owner, so the copy never shares
                // the original's ObjectReference.
                _Master = ObjectReference.Clone(original._Master, this);
                OnPropertyChanged("Master");
            }

            if (_PriorityList != original._PriorityList)
            {
                // The current list is passed in as well, so it can be reused when the clone is
                // built.
                _PriorityList = ObjectReferenceList.Clone(original._PriorityList, this, _PriorityList);
                OnPropertyChanged("PriorityList");
            }

            if (_SequenceValue != original._SequenceValue)
            {
                _SequenceValue = original._SequenceValue;
                OnPropertyChanged("SequenceValue");
            }
        }

        #endregion

        #region Reference and deletion methods

        /// <summary>
        /// Deletes a reference in this object if the source has been removed.
        /// </summary>
        /// <include file='Semaphore.cs.doc' path='atoms/cs/doc[@for="Semaphore.OnRemoved"]'/>
        protected override void OnRemoved(AutomationComposite obj)
        {
            // The list is cleared before the single reference and both before the base call, so
            // the base sees this object already cleaned up.
            ObjectReferenceList.OnSourceRemoved(_PriorityList, obj);
            ObjectReference.OnSourceRemoved(_Master, obj);
            base.OnRemoved(obj);
        }

        /// <summary>
        /// Resets reference if the supplier has been removed.
        /// </summary>
        /// <include file='Semaphore.cs.doc' path='atoms/cs/doc[@for="Semaphore.OnSupplierRemoved"]'/>
        protected override void OnSupplierRemoved(AutomationObject obj)
        {
            base.OnSupplierRemoved(obj);

            // A memento is taken before each change, so the reset of Master and the removal from
            // the list can be undone.
            if (obj == Master)
            {
                CreateMemento();
                _Master = null;
                OnPropertyChanged("Master");
            }

            // A controller can be the Master and also in PriorityList, and both checks run for the
            // same removed supplier.
            if (_PriorityList != null && _PriorityList.Contains(obj))
            {
                CreateMemento();
                // Unlike the Master reset, this step raises no property change.
                _PriorityList.Remove(obj);
            }
        }

        /// <summary>
        /// Updates associations of this object after the objects it has references to
        /// have been copied.
        /// </summary>
        /// <include file='Semaphore.cs.doc' path='atoms/cs/doc[@for="Semaphore.OnResolveReferences"]'/>
        protected override void OnResolveReferences(AutomationObject copyRoot, AutomationObject originalRoot, AutomationObject original)
        {
            base.OnResolveReferences(copyRoot, originalRoot, original);
            // Points the references at the copied controllers when they are inside the copied
            // tree; the original's fields are the source.
            _Master = ObjectReference.OnResolveReference(copyRoot, this, originalRoot, ((Semaphore)original)._Master);
            _PriorityList = ObjectReferenceList.OnResolveReference(copyRoot, this, originalRoot, ((Semaphore)original)._PriorityList);
        }

        #endregion

        #region Attribute fields

        [Persistent]
        private ObjectReference _Master;

        [Persistent]
        private ObjectReferenceList _PriorityList;

        [Persistent]
        private System.Nullable<int> _SequenceValue;

        #endregion

        #endregion

    }
}
