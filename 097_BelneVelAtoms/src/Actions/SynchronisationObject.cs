/*
 * Defines a named synchronisation object that holds no data of its own. Each constructor passes
 * its arguments to NamedDomainObject. The three Create overloads let an existing instance act as a
 * factory for new ones: from store fields, from a name with initialise arguments, or as a copy of
 * another object. Copying goes through SetState, which copies the base state first and then this
 * type's own part, which has nothing to copy.
 */
using System;
using System.Runtime.Serialization;
using Syritia.Internal.ObjectStore.Model;
using Syritia.Internal.ObjectStore.Data;
using System.Drawing.Design;
using Syritia.ObjectStore.DomainObjects;

namespace BelneVel.Atoms.Actions {
    [Serializable]
    public class SynchronisationObject : NamedDomainObject, ISynchronisationObject {
        public SynchronisationObject() {
        }

        public SynchronisationObject(AutomationRoot root, AutomationComposite container, int id, string name,
             int index, short switches, AutomationComposite parent)
            : base(root, container, id, name, index, switches, parent) {
        }

        public SynchronisationObject(AutomationRoot root, string name, InitializeArgs args)
            : base(root, name, args) {
        }

        /// <summary>
        /// Overload resolution binds SetState(original) to the private SynchronisationObject
        /// overload rather than the virtual one, so a copy constructor does not run a subclass's
        /// SetState override.
        /// </summary>
        public SynchronisationObject(SynchronisationObject original, AutomationComposite parent, CopyArguments args)
            : base(original, parent, args) {

            SetState(original);
        }

        public SynchronisationObject(SynchronisationObject original)
            : base(original) {

            SetState(original);
        }


        public SynchronisationObject(SerializationInfo info, StreamingContext context)
            : base(info, context) {
        }


        public override Type InterfaceType {
            get { return typeof(ISynchronisationObject); }
        }

        public override AutomationObject Clone() {
            return new SynchronisationObject(this);
        }

        protected override void SetState(AutomationObject original) {
            base.SetState(original);
            // The as-cast yields null when original is another type; the private overload below
            // has an empty body, so null does no harm here.
            SetState(original as SynchronisationObject);
        }

        void SetState(SynchronisationObject original) {
        }


        public override AutomationObject Create(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent) {
            return new SynchronisationObject(root, container, id, name, index, switches, parent);
        }

        public override AutomationObject Create(AutomationObject original, AutomationComposite parent, CopyArguments args) {
            // The cast throws InvalidCastException if original is not a SynchronisationObject.
            return new SynchronisationObject((SynchronisationObject)original, parent, args);
        }

        public override AutomationObject Create(AutomationRoot root, string name, InitializeArgs args) {
            return new SynchronisationObject(root, name, args);
        }

    }
}
