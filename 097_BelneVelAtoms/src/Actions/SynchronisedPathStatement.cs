/*
 * Defines a statement that owns a nested statement list and belongs to a synchronised path. The
 * slot for the sub-statements is registered by name at initialisation and read back through
 * GetComposition using the same name. The owning path is looked up as a consumer rather than kept
 * in a field. Copying, removal and reference resolution add nothing to what Statement already
 * does.
 */
using System;
using System.Runtime.Serialization;
using Syritia.Internal.ObjectStore.Model;
using Syritia.Internal.ObjectStore.Data;
using System.ComponentModel;
using System.Drawing.Design;
using Syritia.ObjectStore.DomainObjects;

namespace BelneVel.Atoms.Actions {
    [Serializable]
    public class SynchronisedPathStatement : Statement, ISynchronisedPathStatement {
        public SynchronisedPathStatement() {
        }

        public SynchronisedPathStatement(AutomationRoot root, AutomationComposite container, int id, string name,
             int index, short switches, AutomationComposite parent)
            : base(root, container, id, name, index, switches, parent) {
        }

        public SynchronisedPathStatement(AutomationRoot root, string name, InitializeArgs args)
            : base(root, name, args) {
        // Among this class's own constructors, only this one registers the slot; the name passed
        // here must equal the one read in SubStatementList.
        InitializeComposition("SubStatementList", typeof(IStatementList), 1);
        }

        public SynchronisedPathStatement(SynchronisedPathStatement original, AutomationComposite parent, CopyArguments args)
            : base(original, parent, args) {

            SetState(original);
        }

        public SynchronisedPathStatement(SynchronisedPathStatement original)
            : base(original) {

            SetState(original);
        }


        public SynchronisedPathStatement(SerializationInfo info, StreamingContext context)
            : base(info, context) {
        }

        [Editor(typeof(CompositionEditor), typeof(UITypeEditor))]
        public virtual IStatementList SubStatementList {
            get {
                // This reads the slot registered by the name-based constructor; the compiler
                // cannot catch a mismatch in the string name.
                return GetComposition<IStatementList>("SubStatementList");
            }
        }

        [Editor(typeof(AssociationEditor), typeof(UITypeEditor))]
        public virtual ISynchronisedPath SynchronisedPath {
            get {
                // The path is found through the consumer relation named SynchronisedPath, not
                // through a field, so nothing for it is serialised or cloned in this class.
                return GetConsumer<ISynchronisedPath>("SynchronisedPath");
            }

            set {
            }
		}

        public override Type InterfaceType {
            get { return typeof(ISynchronisedPathStatement); }
        }

        public override AutomationObject Clone() {
            return new SynchronisedPathStatement(this);
        }

        protected override void SetState(AutomationObject original) {
            base.SetState(original);
            SetState(original as SynchronisedPathStatement);
        }

        /// <summary>
        /// The class declares no fields, so there is nothing of its own to copy.
        /// </summary>
        void SetState(SynchronisedPathStatement original) {
        }


        public override AutomationObject Create(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent) {
            return new SynchronisedPathStatement(root, container, id, name, index, switches, parent);
        }

        public override AutomationObject Create(AutomationObject original, AutomationComposite parent, CopyArguments args) {
            // The cast throws InvalidCastException if original is another type.
            return new SynchronisedPathStatement((SynchronisedPathStatement)original, parent, args);
        }

        public override AutomationObject Create(AutomationRoot root, string name, InitializeArgs args) {
            return new SynchronisedPathStatement(root, name, args);
        }




        /// <summary>
        /// This override and the two below only forward to Statement.
        /// </summary>
        protected override void OnRemoved(AutomationComposite obj) {
            base.OnRemoved(obj);
        }

        protected override void OnSupplierRemoved(AutomationObject obj) {
            base.OnSupplierRemoved(obj);
         }



        protected override void OnResolveReferences(AutomationObject copyRoot, AutomationObject originalRoot, AutomationObject original) {
            base.OnResolveReferences(copyRoot, originalRoot, original);
        }

  }
}
