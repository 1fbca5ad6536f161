/*
 * Adds a persisted list of references to synchronised path statements to the synchronisation
 * object. The list is kept in step with every way the object store handles an object: copying,
 * binary serialisation, field reading and writing, removal of the object or of a referenced
 * supplier, and reference resolution after a copy. The list is created lazily and exposed only
 * through an association wrapper that is built anew on each get. Copies go through SetState, which
 * clones the list for the new owner; OnResolveReferences later rebuilds it from the original's
 * list.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syritia.Internal.ObjectStore.Model;
using Syritia.Internal.ObjectStore.Data;
using Syritia.Internal.ObjectStore.DomainObjects;
using System.ComponentModel;
using System.Drawing.Design;
using Syritia.ObjectStore.DomainObjects;

namespace BelneVel.Atoms.Actions {
    [Serializable]
    public class SynchronisedPath : SynchronisationObject, ISynchronisedPath {

        /// <summary>
        /// This field is null until it is first read through SynchronisedPathStatements or set by a
        /// copy, load or deserialisation; the members other than that getter pass it on as it is,
        /// possibly null.
        /// </summary>
        [Persistent]
        private ObjectReferenceList _SynchronisedPathStatements;

        public SynchronisedPath() {
        }

        public SynchronisedPath(AutomationRoot root, AutomationComposite container, int id, string name,
             int index, short switches, AutomationComposite parent)
            : base(root, container, id, name, index, switches, parent) {
        }

        public SynchronisedPath(AutomationRoot root, string name, InitializeArgs args)
            : base(root, name, args) {
        }

        public SynchronisedPath(SynchronisedPath original, AutomationComposite parent, CopyArguments args)
            : base(original, parent, args) {

            SetState(original);
        }

        public SynchronisedPath(SynchronisedPath original)
            : base(original) {

            SetState(original);
        }


        public SynchronisedPath(SerializationInfo info, StreamingContext context)
            : base(info, context) {
            // The key must match the one written in GetObjectData; SerializationInfo.GetValue
            // throws if the key is absent.
            _SynchronisedPathStatements = info.GetValue("_SynchronisedPathStatements", typeof(ObjectReferenceList)) as ObjectReferenceList;
        }

        [Editor(typeof(AssociationEditor), typeof(UITypeEditor))]
        public virtual IDomainObjectList<ISynchronisedPathStatement> SynchronisedPathStatements {
            get {
                // The list is created on first access with this as its owner, so a fresh object
                // reads as an empty list rather than null.
                if (_SynchronisedPathStatements == null) {
                    _SynchronisedPathStatements = new ObjectReferenceList(this);
                }
                // A new wrapper is returned on each get, so two reads never give the same
                // reference even when they share the same underlying list.
                return new AssociationList<ISynchronisedPathStatement>(_SynchronisedPathStatements, "SynchronisedPathStatements");
			}
        }


        public override Type InterfaceType {
            get { return typeof(ISynchronisedPath); }
        }

        public override AutomationObject Clone() {
            return new SynchronisedPath(this);
        }

        protected override void SetState(AutomationObject original) {
            base.SetState(original);
            // The private overload reads original's field, so original must be a SynchronisedPath
            // here.
            SetState(original as SynchronisedPath);
        }

        void SetState(SynchronisedPath original) {
            // The clone is skipped when both fields already hold the same list, including when
            // both are null, and then no change notification is raised.
            if(_SynchronisedPathStatements != original._SynchronisedPathStatements) {
                _SynchronisedPathStatements = ObjectReferenceList.Clone(original._SynchronisedPathStatements, this, _SynchronisedPathStatements);
                OnPropertyChanged("SynchronisedPathStatements");
            }
        }

        public override AutomationObject Create(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent) {
            return new SynchronisedPath(root, container, id, name, index, switches, parent);
        }

        public override AutomationObject Create(AutomationObject original, AutomationComposite parent, CopyArguments args) {
            return new SynchronisedPath((SynchronisedPath)original, parent, args);
        }

        public override AutomationObject Create(AutomationRoot root, string name, InitializeArgs args) {
            return new SynchronisedPath(root, name, args);
        }


        public override void GetObjectData(SerializationInfo info, StreamingContext context) {
            base.GetObjectData(info, context);
            info.AddValue("_SynchronisedPathStatements", _SynchronisedPathStatements, typeof(ObjectReferenceList));
       }

        protected override void OnReading(IFieldReader reader) {
            base.OnReading(reader);
            _SynchronisedPathStatements = ObjectReferenceList.Read(this, reader, "_SynchronisedPathStatements");
        }

        protected override void OnWriting(IFieldWriter writer) {
            base.OnWriting(writer);
            ObjectReferenceList.Write(writer, "_SynchronisedPathStatements", _SynchronisedPathStatements);
        }

        protected override void OnRemoved(AutomationComposite obj) {
            // The statement list is told of the removal before the base class handles it.
            ObjectReferenceList.OnSourceRemoved(_SynchronisedPathStatements, obj);
            base.OnRemoved(obj);
        }

        protected override void OnSupplierRemoved(AutomationObject obj) {
            base.OnSupplierRemoved(obj);
            if(_SynchronisedPathStatements != null && _SynchronisedPathStatements.Contains(obj)) {
                // The memento is taken before Remove, so it captures the list while it still holds
                // obj; nothing is recorded when obj is not in the list.
                CreateMemento();
                _SynchronisedPathStatements.Remove(obj);
   
            }
         }



        protected override void OnResolveReferences(AutomationObject copyRoot, AutomationObject originalRoot, AutomationObject original) {
            base.OnResolveReferences(copyRoot, originalRoot, original);
            // Here original must be a SynchronisedPath. The list is rebuilt from the original's
            // references relative to copyRoot and originalRoot, and it replaces whatever SetState
            // stored earlier.
            _SynchronisedPathStatements = ObjectReferenceList.OnResolveReference(copyRoot, this, originalRoot, (original as SynchronisedPath)._SynchronisedPathStatements);
        }


    }
}
