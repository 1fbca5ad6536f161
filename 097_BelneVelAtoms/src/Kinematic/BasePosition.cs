/*
 * Defines a persistable named automation object that adds no state of its own beyond its base, and
 * reports IBasePosition as its interface type. Its constructors mirror the base object's creation,
 * copy and deserialization paths. The three Create overloads forward to those constructors, so an
 * existing instance can produce new instances of the same type.
 */
namespace BelneVel.Atoms.Kinematic {
    using System;
    using System.Drawing.Design;
    using System.Reflection;
    using System.Runtime.Serialization;
    using Syritia.Internal.ObjectStore.Data;
    using Syritia.Internal.ObjectStore.Model;
    using Syritia.ObjectStore.DomainObjects;
    using Syritia.Internal.ObjectStore.DomainObjects;

    [Serializable]
    public class BasePosition : NamedDomainObject, IBasePosition, IPersistentObject {

        [KeepImplementation()]
        string IPersistentObject.TypeInfo {
            get { return TypeInfoString; }
        }

        public BasePosition()
            : base() {
        }

        public BasePosition(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent) 
            : base(root, container, id, name, index, switches, parent) {
        }

        public BasePosition(AutomationRoot root, string name, InitializeArgs args) : base(root, name, args) {
        }

        /// <summary>
        /// Both copy constructors pass a BasePosition to SetState, so overload resolution binds
        /// them to the private SetState(BasePosition), not the virtual override. That overload is
        /// empty, so a copy carries only what the base copy constructor sets.
        /// </summary>
        public BasePosition(BasePosition original, AutomationComposite parent, CopyArguments args)
            : base(original, parent, args) {
            SetState(original);
        }

        public BasePosition(BasePosition original)
             : base(original) {
            SetState(original);
        }

        public BasePosition(SerializationInfo info, StreamingContext context)
            : base(info, context) {
        }

        public override Type InterfaceType {
            get {
                return typeof(IBasePosition);
            }
        }

        public override AutomationObject Clone() {
            return new BasePosition(this);
        }

        protected override void SetState(AutomationObject original) {
            base.SetState(original);
            SetState(original as BasePosition);
        }

        private void SetState(BasePosition original) {
        }

        public override AutomationObject Create(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent) {
            return new BasePosition(root, container, id, name, index, switches, parent);
        }

        /// <summary>
        /// original must be a BasePosition; the cast throws InvalidCastException for any other
        /// type.
        /// </summary>
        public override AutomationObject Create(AutomationObject original, AutomationComposite parent, CopyArguments args) {
            return new BasePosition((BasePosition)original, parent, args);
        }

        public override AutomationObject Create(AutomationRoot root, string name, InitializeArgs args) {
            return new BasePosition(root, name, args);
        }
 
        /// <summary>
        /// Evaluates to "BelneVel.Atoms.Kinematic.BasePosition, BelneVel.AtomsImpl", which
        /// IPersistentObject.TypeInfo returns.
        /// </summary>
        private static readonly string TypeInfoString = typeof(BasePosition).FullName + ", BelneVel.AtomsImpl";
    }
}
