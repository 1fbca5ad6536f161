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
    /// This class implements the automation object 'RobotsNetwork'.
    /// </summary>
    [Serializable()]
    public class RobotsNetwork : NamedDomainModule, IPersistentObject, IRobotsNetwork
    {
    #region ctor's and automation object delegates

        /// <summary>
        /// This constructor is called by the automation root in order to create a new object 
        /// which is not initialized with some identifiers. It is called while reading and initializing 
        /// a project (e.g. an ATM archive).
        /// </summary>
        public RobotsNetwork()
        {
        }

        /// <summary>
        /// This constructor is called by the automation root in order to create a new object with the 
        /// specified identifiers. It is called by the constructors and begin/commit invokes. The attribute
        /// 'container' is the composite which contains this object, the attribute 'parent' is the parent
        /// of this object in automation (e.g. a module). 
        /// This is a persistent object.
        /// </summary>
        public RobotsNetwork(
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
        public RobotsNetwork(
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
        public RobotsNetwork(RobotsNetwork original, AutomationComposite parent, CopyArguments args)
            : base(original, parent, args)
        {
            // Base state is copied first, then the network's own references.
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
        public RobotsNetwork(RobotsNetwork original)
            : base(original)
        {
            // Clone path shares the same state copy as the copy and move path.
            SetState(original);
        }

        /// <summary>
        /// Copy constructor for the de-/serializer and cross platform remting.
        /// </summary>
        public RobotsNetwork(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Keys must match GetObjectData; a wrong type yields null instead of an exception.
            _Controllers = info.GetValue("_Controllers", typeof(ObjectReferenceList)) as ObjectReferenceList;
            // The time master is stored as a single reference and may be null when none is set.
            _TimeMaster = info.GetValue("_TimeMaster", typeof(ObjectReference)) as ObjectReference;
        }

        /// <summary>
        /// This static string returns type information needed while remoting across MS app domains and platforms.
        /// </summary>
        private static readonly string TypeInfoString = typeof(RobotsNetwork).FullName + ", BelneVel.AtomsImpl";

        /// <summary>
        /// This property returns the type information of this object.
        /// </summary>
        [KeepImplementation()]
        string IPersistentObject.TypeInfo { get { return TypeInfoString; } }

    #endregion

    #region fields, properties and automation methods

        /// <summary>
        /// This get accessor property returns the composed robot teams.
        /// </summary>
        [Editor(typeof(CompositionEditor), typeof(UITypeEditor))]
        virtual public IDomainObjectList<IRoboTeam> RoboTeams
        {
            // Robot teams are owned children of the network, so the list comes from the children
            // and has no backing field.
            get { return new CompositionList<IRoboTeam>(this, "RoboTeams"); }
        }

        /// <summary>
        /// This get accessor property returns the field _Controllers.
        /// </summary>
        virtual public IDomainObjectList<IDeviceController> Controllers
        {
            get 
            { 
                // Created lazily, so _Controllers can be null until first read.
                if (_Controllers == null)
                    _Controllers = new ObjectReferenceList(this);
                return new AssociationList<IDeviceController>(_Controllers, "Controllers"); 
            }
            // The setter is empty: assigning Controllers has no effect, and the list can change
            // only through the returned wrapper.
            set
            {
            }
        }
        [Persistent()]
        private ObjectReferenceList _Controllers;

        /// <summary>
        /// This get accessor property returns the parent cell.
        /// </summary>
        virtual public ICell Cell
        {
            get { return Parent as ICell; }
        }

        /// <summary>
        /// This get accessor property returns the field _TimeMaster.
        /// </summary>
        virtual public IDeviceController TimeMaster
        {
            // Resolves the stored reference to the controller; the result depends on how
            // GetSupplier handles an unset reference.
            get { return GetSupplier<IDeviceController>(_TimeMaster); }
            // SetSupplier updates the reference and raises the change under the name "TimeMaster".
            set { SetSupplier<IDeviceController>("TimeMaster", ref _TimeMaster, value); }
        }
        [Persistent()]
        private ObjectReference _TimeMaster;

        /// <summary>
        /// This overridden property returns the interface type of this object.
        /// </summary>
        public override Type InterfaceType
        {
            // The interface type is what the object store uses to identify this object.
            get { return typeof(IRobotsNetwork); }
        }

        /// <summary>
        /// This egt accessor property returns a new clone instance of this object.
        /// </summary>
        public override AutomationObject Clone()
        {
            // Cloning does not resolve references; only the copy path does that in
            // OnResolveReferences.
            return new RobotsNetwork(this);
        }

        /// <summary>
        /// This protected virtual Setter Method is called by the three copy constructors, the property originial
        /// contains the copied, moved or cloned object to be copied from. While overriding this method the derived
        /// clas may call this baseclass function in order to save bytes.
        /// </summary>
        protected override void SetState(AutomationObject original)
        {
            // Base state first, so the typed copy below runs on a fully initialised base.
            base.SetState(original);
            RobotsNetwork clone = original as RobotsNetwork;
            SetState(clone);
        }

        /// <summary>
        /// This private function is called by all constructors which take 'RobotsNetwork' as argument.
        /// </summary>
        private void SetState(RobotsNetwork original)
        {
            // Reference comparison: any distinct list is cloned and announced, even with equal
            // contents.
            if (_Controllers != original._Controllers)
            {
                _Controllers = ObjectReferenceList.Clone(original._Controllers, this, _Controllers);
                OnPropertyChanged("Controllers");
            }
            // A fresh reference owned by this network is made, so the time master reference is
            // never shared with the original.
            if (_TimeMaster != original._TimeMaster)
            {
                _TimeMaster = ObjectReference.Clone(original._TimeMaster, this);
                OnPropertyChanged("TimeMaster");
            }
        }

        /// <summary>
        /// This overridden function is used by the AAL, seldom it is used by the programmer. Its like a proxy for the constructor,
        /// it is delegated within the constructor executed while executing 'Commit' or 'OnUnRemove'. In rare cases this function may
        /// be called by the programmer, too.
        /// </summary>
        public override AutomationObject Create(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent)
        {
            // Lets the engine build a RobotsNetwork while restoring or committing.
            return new RobotsNetwork(root, container, id, name, index, switches, parent);
        }

        /// <summary>
        /// This overridden function is used by the AAL, seldom it is used by the programmer. Its like a proxy for the copy constructor,
        /// it is delegated within the copy or move constructor, the clone method or while executing 'OnUnRemove'. In rare cases this 
        /// function may be called by the programmer, too. While copying a complete project the 'args' CopyType indicates the 'CopyRoot'.
        /// If a partial object is copied or moved args contains e.g. a 'CopyDomainObject'.
        /// </summary>
        public override AutomationObject Create(AutomationObject original, AutomationComposite parent, CopyArguments args)
        {
            // The original must be a RobotsNetwork, or null reaches the copy constructor.
            return new RobotsNetwork(original as RobotsNetwork, parent, args);
        }

        /// <summary>
        /// This overridden function is used by the AAL, it is used by the programmer, too.
        /// </summary>
        public override AutomationObject Create(AutomationRoot root, string name, InitializeArgs args)
        {
            return new RobotsNetwork(root, name, args);
        }

        /// <summary>
        /// This method is called by the de-/serializer while packing an object.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Base data first, so the order matches the deserializing constructor.
            base.GetObjectData(info, context);
            info.AddValue("_Controllers", _Controllers, typeof(ObjectReferenceList));
            info.AddValue("_TimeMaster", _TimeMaster, typeof(ObjectReference));
        }

        /// <summary>
        /// This overridden method is called by the automation engine while reading the object from persistency.
        /// </summary>
        protected override void OnReading(IFieldReader reader)
        {
            base.OnReading(reader);
            // Both references are read with this network as owner, so they bind to it on load.
            _Controllers = ObjectReferenceList.Read(this, reader, "_Controllers");
            _TimeMaster = ObjectReference.Read(this, reader, "_TimeMaster");
        }

        /// <summary>
        /// This overridden method is called by the automation engine while writing the object into persistency.
        /// </summary>
        protected override void OnWriting(IFieldWriter writer)
        {
            base.OnWriting(writer);
            ObjectReferenceList.Write(writer, "_Controllers", _Controllers);
            ObjectReference.Write(writer, "_TimeMaster", _TimeMaster);
        }

        /// <summary>
        /// This overridden method is called by the automation engine after removing the object or its parent.
        /// </summary>
        protected override void OnRemoved(AutomationComposite obj)
        {
            // Both references are released before the base removal runs.
            ObjectReference.OnSourceRemoved(_TimeMaster, obj);
            ObjectReferenceList.OnSourceRemoved(_Controllers, obj);

            base.OnRemoved(obj);
        }

        /// <summary>
        /// This overridden method is called by the automation engine after removing an object which is aggregated by this object.
        /// </summary>
        protected override void OnSupplierRemoved(AutomationObject obj)
        {
            base.OnSupplierRemoved(obj);

            // Guards against a missing list and against suppliers not in it.
            if (_Controllers != null && _Controllers.Contains(obj))
            {
                // The memento is taken before the list changes, so the removal can be undone.
                CreateMemento();
                _Controllers.Remove(obj);
            }
            // The getter resolves the current time master, so a removed controller that held this
            // role is detected here.
            if (obj == this.TimeMaster)
            {
                CreateMemento();
                // The reference is cleared and announced by hand instead of through SetSupplier,
                // so the undo snapshot just taken stays the only state recorded.
                _TimeMaster = null;
                OnPropertyChanged("TimeMaster");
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

            // Maps controller and time master references from the original project onto the copied
            // project.
            _Controllers = ObjectReferenceList.OnResolveReference(copyRoot, this, originalRoot, (original as RobotsNetwork)._Controllers);
            _TimeMaster = ObjectReference.OnResolveReference(copyRoot, this, originalRoot, (original as RobotsNetwork)._TimeMaster);
        }

    #endregion
    }
}
