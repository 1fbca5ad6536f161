/*
 * Stores a kinematic node group as a persistent object: a list of references to kinematic nodes,
 * the node selected as its root, and the machine that owns it. The reference list
 * `_KinematicNodes` is the only state the class persists. It moves through the serialization
 * constructor and `GetObjectData`, through `OnReading` and `OnWriting` for the object store,
 * through `SetState` when copying, and through `OnResolveReferences` when references are remapped.
 * Removal callbacks also update the list, so it never holds nodes that have been removed.
 */
using Syritia;
using Syritia.ObjectStore.DomainObjects;
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace BelneVel.Atoms.KinematicMachine
{
    [Serializable]
    public class KinematicNodeGroup : NamedDomainObject, Syritia.Internal.ObjectStore.Data.IPersistentObject, IKinematicNodeGroup
    {
        /// <summary>
        /// The field can be null. It stays null until the `KinematicNodes` getter creates it or a
        /// read or copy assigns it, so code that uses it directly must allow for null.
        /// </summary>
        [Persistent]
        private Syritia.Internal.ObjectStore.Model.ObjectReferenceList _KinematicNodes;

        string Syritia.Internal.ObjectStore.Data.IPersistentObject.TypeInfo
        {
            get
            {
                // The type info is built again on every access, from the type's full name and the
                // simple name of its defining assembly, joined by a comma and a space.
                System.Type type = typeof(KinematicNodeGroup);
                return type.FullName + ", " + type.Assembly.GetName().Name;
            }
        }

        public KinematicNodeGroup()
        {
        }

        public KinematicNodeGroup(Syritia.Internal.ObjectStore.Model.AutomationRoot root, Syritia.Internal.ObjectStore.Model.AutomationComposite container, int id, string name, int index, short switches, Syritia.Internal.ObjectStore.Model.AutomationComposite parent)
            : base(root, container, id, name, index, switches, parent)
        {
        }

        public KinematicNodeGroup(Syritia.Internal.ObjectStore.Model.AutomationRoot root, string name, Syritia.Internal.ObjectStore.Model.InitializeArgs args)
            : base(root, name, args)
        {
        }

        public KinematicNodeGroup(KinematicNodeGroup original, Syritia.Internal.ObjectStore.Model.AutomationComposite parent, Syritia.Internal.ObjectStore.Model.CopyArguments args)
            : base(original, parent, args)
        {
            SetState(original);
        }

        public KinematicNodeGroup(KinematicNodeGroup original)
            : base(original)
        {
            SetState(original);
        }

        public KinematicNodeGroup(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            _KinematicNodes = info.GetValue("_KinematicNodes", typeof(Syritia.Internal.ObjectStore.Model.ObjectReferenceList)) as Syritia.Internal.ObjectStore.Model.ObjectReferenceList;
        }

        /// <summary>
        /// Gets a list of all kinematic nodes associated with this group.
        /// </summary>
        [Editor(typeof(AssociationEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public virtual IDomainObjectList<IKinematicNode> KinematicNodes
        {
            get
            {
                // The empty list is created lazily so the getter never wraps null. As a result,
                // the first read of the property changes the object's state.
                if (this._KinematicNodes == null)
                {
                    this._KinematicNodes = new Syritia.Internal.ObjectStore.Model.ObjectReferenceList(this);
                }
                // Each access returns a new wrapper around the same backing list. Edits made
                // through any wrapper land in `_KinematicNodes`.
                return new Syritia.Internal.ObjectStore.DomainObjects.AssociationList<IKinematicNode>(this._KinematicNodes, "KinematicNodes");
            }
        }

        /// <summary>
        /// Selects the root node of this kinematic node group.
        /// </summary>
        [Select("KinematicNodes/KinematicNode")]
        public virtual IKinematicNode RootNode
        {
            get
            {
                // The root node is found by querying the path in the `Select` attribute above, not
                // by reading a stored field.
                return this.SelectSingleObject<IKinematicNode>("KinematicNodes/KinematicNode");
            }
        }

        /// <summary>
        /// Selects the kinematic system that this group is part of, or <see langword="null"/> if there is no such kinematic system.
        /// </summary>
        public virtual IKinematicMachine KinematicMachine
        {
            get
            {
                // Returns null whenever the parent is not a kinematic machine, including when
                // there is no parent.
                return base.Parent as IKinematicMachine;
            }
        }

        /// <summary>
        /// Gets actual interface type.
        /// </summary>
        public override System.Type InterfaceType
        {
            get
            {
                return typeof(IKinematicNodeGroup);
            }
        }

        public override Syritia.Internal.ObjectStore.Model.AutomationObject Clone()
        {
            return new KinematicNodeGroup(this);
        }

        protected override void SetState(Syritia.Internal.ObjectStore.Model.AutomationObject original)
        {
            base.SetState(original);
            // The private overload copies only this class's field. The base state has already been
            // copied in the line above.
            SetState(original as KinematicNodeGroup);
        }

        private void SetState(KinematicNodeGroup original)
        {
            // This compares references. When both objects share the same list instance, nothing is
            // copied and no change event is raised.
            if (_KinematicNodes != original._KinematicNodes)
            {
                // `Clone` receives the original's list, this group as the new owner, and the
                // current list. Its result replaces the field.
                _KinematicNodes = Syritia.Internal.ObjectStore.Model.ObjectReferenceList.Clone(original._KinematicNodes, this, _KinematicNodes);
                base.OnPropertyChanged("KinematicNodes");
            }
        }

        public override Syritia.Internal.ObjectStore.Model.AutomationObject Create(Syritia.Internal.ObjectStore.Model.AutomationRoot root, Syritia.Internal.ObjectStore.Model.AutomationComposite container, int id, string name, int index, short switches, Syritia.Internal.ObjectStore.Model.AutomationComposite parent)
        {
            return new KinematicNodeGroup(root, container, id, name, index, switches, parent);
        }

        public override Syritia.Internal.ObjectStore.Model.AutomationObject Create(Syritia.Internal.ObjectStore.Model.AutomationObject original, Syritia.Internal.ObjectStore.Model.AutomationComposite parent, Syritia.Internal.ObjectStore.Model.CopyArguments args)
        {
            return new KinematicNodeGroup((KinematicNodeGroup)original, parent, args);
        }

        public override Syritia.Internal.ObjectStore.Model.AutomationObject Create(Syritia.Internal.ObjectStore.Model.AutomationRoot root, string name, Syritia.Internal.ObjectStore.Model.InitializeArgs args)
        {
            return new KinematicNodeGroup(root, name, args);
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // The declared type and key must match what the deserializing constructor reads back,
            // or the list will not round-trip.
            info.AddValue("_KinematicNodes", _KinematicNodes, typeof(Syritia.Internal.ObjectStore.Model.ObjectReferenceList));
        }

        protected override void OnReading(Syritia.Internal.ObjectStore.Data.IFieldReader reader)
        {
            base.OnReading(reader);
            // The key "_KinematicNodes" must stay identical in `OnReading` and `OnWriting`.
            _KinematicNodes = Syritia.Internal.ObjectStore.Model.ObjectReferenceList.Read(this, reader, "_KinematicNodes");
        }

        protected override void OnWriting(Syritia.Internal.ObjectStore.Data.IFieldWriter writer)
        {
            base.OnWriting(writer);
            Syritia.Internal.ObjectStore.Model.ObjectReferenceList.Write(writer, "_KinematicNodes", _KinematicNodes);
        }

        protected override void OnRemoved(Syritia.Internal.ObjectStore.Model.AutomationComposite obj)
        {
            // The reference list is notified before the base handler runs.
            Syritia.Internal.ObjectStore.Model.ObjectReferenceList.OnSourceRemoved(_KinematicNodes, obj);
            base.OnRemoved(obj);
        }

        protected override void OnSupplierRemoved(Syritia.Internal.ObjectStore.Model.AutomationObject obj)
        {
            base.OnSupplierRemoved(obj);
            // The null check covers groups whose list was never created. The `Contains` test makes
            // removal of a node that is not listed a no-op.
            if (_KinematicNodes != null && _KinematicNodes.Contains(obj))
            {
                // The memento is taken before `Remove`, so it captures the list while it still
                // holds the node.
                base.CreateMemento();
                _KinematicNodes.Remove(obj);
            }
        }

        protected override void OnResolveReferences(Syritia.Internal.ObjectStore.Model.AutomationObject copyRoot, Syritia.Internal.ObjectStore.Model.AutomationObject originalRoot, Syritia.Internal.ObjectStore.Model.AutomationObject original)
        {
            base.OnResolveReferences(copyRoot, originalRoot, original);
            // The original's list is remapped from the original tree to the copy tree using the
            // two roots. The result replaces whatever list the copy constructor set.
            _KinematicNodes = Syritia.Internal.ObjectStore.Model.ObjectReferenceList.OnResolveReference(copyRoot, this, originalRoot, (original as KinematicNodeGroup)._KinematicNodes);
        }
    }
}
