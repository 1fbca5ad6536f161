using System;
using System.Drawing.Design;
using System.ComponentModel;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using Syritia;
using Syritia.ObjectStore;
using Syritia.Internal.ObjectStore;
using Syritia.Internal.ObjectStore.Data;
using Syritia.Internal.ObjectStore.Model;
using Syritia.ObjectStore.DomainObjects;
using Syritia.Internal.ObjectStore.DomainObjects;
using BelneVel.Atoms;

namespace BelneVel.Atoms.Device
{
    /// <summary>
    /// This class implements the automation object 'RoboTeam'.
    /// </summary>
    [Serializable()]
    public class RoboTeam : NamedDomainObject, IPersistentObject, IRoboTeam
    {
    #region ctor's and automation object delegates

        /// <summary>
        /// This constructor is called by the automation root in order to create a new object 
        /// which is not initialized with some identifiers. It is called while reading and initializing 
        /// a project (e.g. an ATM archive).
        /// </summary>
        public RoboTeam()
        {
        }

        /// <summary>
        /// This constructor is called by the automation root in order to create a new object with the 
        /// specified identifiers. It is called by the constructors and begin/commit invokes. The attribute
        /// 'container' is the composite which contains this object, the attribute 'parent' is the parent
        /// of this object in automation (e.g. a module). 
        /// This is a persistent object.
        /// </summary>
        public RoboTeam(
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
        public RoboTeam(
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
        public RoboTeam(RoboTeam original, AutomationComposite parent, CopyArguments args)
            : base(original, parent, args)
        {
            // Copies the team's own fields after the base class has copied its state, so change
            // notifications fire against a fully built base object.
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
        public RoboTeam(RoboTeam original)
            : base(original)
        {
            // The clone path uses the same state copy as the copy and move path, so a clone
            // restored after a rollback carries the same flags and controller list.
            SetState(original);
        }

        /// <summary>
        /// Copy constructor for the de-/serializer and cross platform remting.
        /// </summary>
        public RoboTeam(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // These keys must match the names written in GetObjectData exactly, or deserialization
            // fails for that field.
            _WorkspaceRestore = info.GetBoolean("_WorkspaceRestore");
            _IsSharedPendantDisabled = info.GetBoolean("_IsSharedPendantDisabled");
            // The "as" cast yields null rather than throwing when the stored value is of another
            // type; the Controllers getter then recreates an empty list.
            _Controllers = info.GetValue("_Controllers", typeof(ObjectReferenceList)) as ObjectReferenceList;
        }

        /// <summary>
        /// This static string returns type information needed while remoting across MS app domains and platforms.
        /// </summary>
        private static readonly string TypeInfoString = typeof(RoboTeam).FullName + ", BelneVel.AtomsImpl";

        /// <summary>
        /// This property returns the type information of this object.
        /// </summary>
        [KeepImplementation()]
        string IPersistentObject.TypeInfo { get { return TypeInfoString; } }

    #endregion

    #region fields, properties and automation methods

        /// <summary>
        /// This get accessor property returns the field _WorkspaceRestore.
        /// </summary>
        virtual public bool WorkspaceRestore 
        { 
            // Plain field read; the setter goes through SetField so that change notification and
            // any undo tracking happen in one place.
            get { return _WorkspaceRestore; }
            // The property name passed here is the name listeners receive, so it must match the
            // property name and the name used in SetState.
            set { SetField<bool>("WorkspaceRestore", ref _WorkspaceRestore, value); } 
        }
        /// <summary>
        /// Persistent marks the field for the object store; OnReading and OnWriting still read and
        /// write it by name explicitly.
        /// </summary>
        [Persistent()]
        private bool _WorkspaceRestore;

        /// <summary>
        /// This get accessor property returns the field _IsSharedPendantDisabled.
        /// </summary>
        virtual public bool IsSharedPendantDisabled 
        { 
            get { return _IsSharedPendantDisabled; }
            // Same SetField pattern as WorkspaceRestore; the string has to stay in step with the
            // property name.
            set { SetField<bool>("IsSharedPendantDisabled", ref _IsSharedPendantDisabled, value); } 
        }
        [Persistent()]
        private bool _IsSharedPendantDisabled;

        /// <summary>
        /// This get accessor property returns the field _Controllers.
        /// </summary>
        [Editor(typeof(AssociationEditor), typeof(UITypeEditor))]
        virtual public IDomainObjectList<IDeviceController> Controllers
        {
            get 
            { 
                // The reference list is created lazily, so a team that was never given controllers
                // can hold null here until first access.
                if (_Controllers == null)
                    _Controllers = new ObjectReferenceList(this);
                // Each access returns a new wrapper over the same stored list, so changes through
                // any returned list reach _Controllers.
                return new AssociationList<IDeviceController>(_Controllers, "Controllers"); 
            }
        }
        /// <summary>
        /// This is an association: the team only references controllers and does not own them.
        /// Removing a controller elsewhere reaches this list through OnSupplierRemoved.
        /// </summary>
        [Persistent()]
        private ObjectReferenceList _Controllers;

        /// <summary>
        /// This get accessor property returns the composed semaphores.
        /// </summary>
        [Editor(typeof(CompositionEditor), typeof(UITypeEditor))]
        virtual public IDomainObjectList<ISemaphore> Semaphores
        {
            // Semaphores are composed children, so the list is built from this object's own
            // children and needs no backing field.
            get { return new CompositionList<ISemaphore>(this, "Semaphores"); }
        }

        /// <summary>
        /// This get accessor property returns the parent network.
        /// </summary>
        virtual public IRobotsNetwork Network
        {
            // Null when the team is not placed directly under a network.
            get { return Parent as IRobotsNetwork; }
        }

        /// <summary>
        /// This overridden property returns the interface type of this object.
        /// </summary>
        public override Type InterfaceType
        {
            get { return typeof(IRoboTeam); }
        }

        /// <summary>
        /// This egt accessor property returns a new clone instance of this object.
        /// </summary>
        public override AutomationObject Clone()
        {
            // Goes through the clone constructor, which keeps references as they are instead of
            // resolving them into a copied project.
            return new RoboTeam(this);
        }

        /// <summary>
        /// This protected virtual Setter Method is called by the three copy constructors, the property originial
        /// contains the copied, moved or cloned object to be copied from. While overriding this method the derived
        /// clas may call this baseclass function in order to save bytes.
        /// </summary>
        protected override void SetState(AutomationObject original)
        {
            // Base state is copied first so that the typed copy below works on an object whose
            // inherited state is already set.
            base.SetState(original);
            // The cast yields null if original is another type, and the typed SetState then throws
            // on its first field access; callers must pass a RoboTeam.
            RoboTeam clone = original as RoboTeam;
            SetState(clone);
        }

        /// <summary>
        /// This private function is called by all constructors which take 'RoboTeam' as argument.
        /// </summary>
        private void SetState(RoboTeam original)
        {
            // Each field is assigned and announced only when it differs, so copying equal values
            // raises no change events.
            if (_WorkspaceRestore != original._WorkspaceRestore)
            {
                _WorkspaceRestore = original._WorkspaceRestore;
                OnPropertyChanged("WorkspaceRestore");
            }
            if (_IsSharedPendantDisabled != original._IsSharedPendantDisabled)
            {
                _IsSharedPendantDisabled = original._IsSharedPendantDisabled;
                OnPropertyChanged("IsSharedPendantDisabled");
            }
            // This compares list references, not contents. A distinct list is always cloned, even
            // with equal entries, and the event fires.
            if (_Controllers != original._Controllers)
            {
                // The clone is built with this team as owner, so the copy never shares the
                // original's list instance.
                _Controllers = ObjectReferenceList.Clone(original._Controllers, this, _Controllers);
                OnPropertyChanged("Controllers");
            }
        }

        /// <summary>
        /// This overridden function is used by the AAL, seldom it is used by the programmer. Its like a proxy for the constructor,
        /// it is delegated within the constructor executed while executing 'Commit' or 'OnUnRemove'. In rare cases this function may
        /// be called by the programmer, too.
        /// </summary>
        public override AutomationObject Create(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent)
        {
            // Factory overrides let the engine create the right concrete type without knowing the
            // class.
            return new RoboTeam(root, container, id, name, index, switches, parent);
        }

        /// <summary>
        /// This overridden function is used by the AAL, seldom it is used by the programmer. Its like a proxy for the copy constructor,
        /// it is delegated within the copy or move constructor, the clone method or while executing 'OnUnRemove'. In rare cases this 
        /// function may be called by the programmer, too. While copying a complete project the 'args' CopyType indicates the 'CopyRoot'.
        /// If a partial object is copied or moved args contains e.g. a 'CopyDomainObject'.
        /// </summary>
        public override AutomationObject Create(AutomationObject original, AutomationComposite parent, CopyArguments args)
        {
            // The original is cast to RoboTeam; passing another type sends null into the copy
            // constructor.
            return new RoboTeam(original as RoboTeam, parent, args);
        }

        /// <summary>
        /// This overridden function is used by the AAL, it is used by the programmer, too.
        /// </summary>
        public override AutomationObject Create(AutomationRoot root, string name, InitializeArgs args)
        {
            return new RoboTeam(root, name, args);
        }

        /// <summary>
        /// This method is called by the de-/serializer while packing an object.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Base data is written first, and the deserializing constructor reads the base first
            // too, so both sides keep the same order.
            base.GetObjectData(info, context);
            info.AddValue("_WorkspaceRestore", _WorkspaceRestore);
            info.AddValue("_IsSharedPendantDisabled", _IsSharedPendantDisabled);
            // The declared type is given explicitly so a null list can still be stored and read
            // back by type.
            info.AddValue("_Controllers", _Controllers, typeof(ObjectReferenceList));
        }

        /// <summary>
        /// This overridden method is called by the automation engine while reading the object from persistency.
        /// </summary>
        protected override void OnReading(IFieldReader reader)
        {
            // Field names here are the storage keys and must match the ones written in OnWriting.
            base.OnReading(reader);
            _WorkspaceRestore = reader.ReadValue<bool>("_WorkspaceRestore");
            _IsSharedPendantDisabled = reader.ReadValue<bool>("_IsSharedPendantDisabled");
            // Reading the list with this team as owner binds the restored references to it.
            _Controllers = ObjectReferenceList.Read(this, reader, "_Controllers");
        }

        /// <summary>
        /// This overridden method is called by the automation engine while writing the object into persistency.
        /// </summary>
        protected override void OnWriting(IFieldWriter writer)
        {
            base.OnWriting(writer);
            writer.Write("_WorkspaceRestore", _WorkspaceRestore);
            writer.Write("_IsSharedPendantDisabled", _IsSharedPendantDisabled);
            ObjectReferenceList.Write(writer, "_Controllers", _Controllers);
        }

        /// <summary>
        /// This overridden method is called by the automation engine after removing the object or its parent.
        /// </summary>
        protected override void OnRemoved(AutomationComposite obj)
        {
            // References are released before the base removal runs, while this object is still
            // fully attached.
            ObjectReferenceList.OnSourceRemoved(_Controllers, obj);

            base.OnRemoved(obj);
        }

        /// <summary>
        /// This overridden method is called by the automation engine after removing an object which is aggregated by this object.
        /// </summary>
        protected override void OnSupplierRemoved(AutomationObject obj)
        {
            base.OnSupplierRemoved(obj);

            // Guards against a list that was never created, and skips suppliers this team does not
            // reference.
            if (_Controllers != null && _Controllers.Contains(obj))
            {
                // The memento is taken before the list changes, so the removal can be undone as
                // part of the transaction.
                CreateMemento();
                _Controllers.Remove(obj);
            }
        }

        /// <summary>
        /// This overridden method is called while cloning the complete project to resolve references to another object. The 
        /// parameter copyRoot contains the copied complpete project. The other parameters describes the original project which
        /// allows to relate objects of the original project with objects (to be resolved) in the cloned project.
        /// </summary>
        protected override void OnResolveReferences(AutomationObject copyRoot, AutomationObject originalRoot, AutomationObject original)
        {
            base.OnResolveReferences(copyRoot, originalRoot, original);

            // Maps each controller reference from the original project onto the matching object in
            // the copied project; the original is assumed to be a RoboTeam.
            _Controllers = ObjectReferenceList.OnResolveReference(copyRoot, this, originalRoot, (original as RoboTeam)._Controllers);
        }

    #endregion
    }
}
