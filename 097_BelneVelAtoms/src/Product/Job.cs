/*
 * Models a job as a persistent domain object: a flag for whether a user-defined job is used, a
 * reference to the kinematic machine it runs on, and named compositions for its tasks and
 * user-defined job. Each way of obtaining an instance (persistence, new initialization, copy,
 * serialization) has its own constructor, and the three Create overrides let the framework reach
 * them. Copying runs the base copy first and then SetState for the two job fields. Two save paths,
 * GetObjectData with the serialization constructor and OnWriting with OnReading, must use the same
 * field keys. The machine is held as an ObjectReference, so the removal and reference-resolution
 * hooks keep it valid when objects are deleted or copied.
 */
using System;
using System.ComponentModel;
using Syritia.Internal.ObjectStore.Data;
using Syritia.Internal.ObjectStore.Model;
using Syritia.ObjectStore.DomainObjects;
using Syritia.Internal.ObjectStore.DomainObjects;
using BelneVel.Atoms.Actions;
using BelneVel.Atoms.KinematicMachine;

namespace BelneVel.Atoms.Product
{
    /// <summary>
    /// Description of Job.
    /// </summary>
    [Serializable]
    public class Job : NamedDomainObject, IPersistentObject, IJob
    {
        [Persistent] private bool _UseUserDefinedJob;
        /// <summary>
        /// Holds a reference rather than the machine itself; the ExecutionResource getter resolves
        /// it through GetSupplier each time it is read.
        /// </summary>
        [Persistent] private ObjectReference _ExecutionResource;

        [KeepImplementation]
        string IPersistentObject.TypeInfo
        {
            get { return TypeInfoString; }
        }

		/// <summary>
		/// Création pour l'initialiseur.
		/// </summary>
		public Job()
        {
        }
		
		/// <summary>
		/// Construction pour la persistance.
		/// </summary>
		public Job(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent)
            : base(root, container, id, name, index, switches, parent)
        {
        }
        
        /// <summary>
        /// Construction d'un nouveau job.
        /// </summary>
        public Job(AutomationRoot root, string name, InitializeArgs args) 
            : base(root, name, args)
        {
            // Only this constructor calls InitializeComposition, under the same "TaskList" name
            // the TaskList getter looks up; the persistence, copy and serialization constructors
            // do not.
            InitializeComposition("TaskList", typeof(IStatementList), 1);
        }
        
        /// <summary>
        /// Copy constructor.
        /// </summary>
		public Job(Job original, AutomationComposite parent, CopyArguments args)
            : base(original, parent, args)
        {
            // The argument is typed Job, so overload resolution picks the private SetState(Job),
            // which copies only the job fields; the base constructor has already handled inherited
            // state.
            SetState(original);
        }

        /// <summary>
        /// Copie de this
        /// </summary>
        public Job(Job original)
            : base(original)
        {
            SetState(original);
        }

        /// <summary>
        /// Constructeur utilisé pour la sérialisation.
        /// </summary>
        public Job(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
            _UseUserDefinedJob = info.GetBoolean("_UseUserDefinedJob");
            // The `as` cast yields null instead of throwing if the stored value is not an
            // ObjectReference.
            _ExecutionResource = info.GetValue("_ExecutionResource", typeof(ObjectReference)) as ObjectReference;
        }

        /// <summary>
        /// Defines whether the user defines the job.
        /// </summary>
        public virtual bool UseUserDefinedJob
        {
            get { return _UseUserDefinedJob; }
            set { SetField<bool>("UseUserDefinedJob", ref _UseUserDefinedJob, value); }
        }

        /// <summary>
        /// Hardware, where the job is running on.
        /// </summary>
        [Editor(typeof(AssociationEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public virtual IKinematicMachine ExecutionResource
        {
            get { return GetSupplier<IKinematicMachine>(_ExecutionResource); }
            // SetSupplier writes the new reference into the field by ref, under the same property
            // name SetState and OnSupplierRemoved raise.
            set { SetSupplier<IKinematicMachine>("ExecutionResource", ref _ExecutionResource, value); }
        }

        /// <summary>
        /// Contains all basic statements.
        /// </summary>
        [Editor(typeof(CompositionEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public virtual IStatementList TaskList 
        {
            get { return GetComposition<IStatementList>("TaskList"); }
        }

        public virtual IDomainObjectList<IStatement> Tasks
        {
            // A new wrapper is built on every access; it reads the composition named "Tasks",
            // which is separate from "TaskList".
            get { return new CompositionList<IStatement>(this, "Tasks"); }
        }

		/// <summary>
		/// Définit la déclaration personnalisée de la tâche.
		/// </summary>
		public virtual ICommandSubroutineDescription UserDefinedJob
		{
			get { return GetComposition<ICommandSubroutineDescription>("UserDefinedJob"); }
			set { SetComposition<ICommandSubroutineDescription>("UserDefinedJob", value); }
		}

		#region Couche domaine
        public override Type InterfaceType
        {
            get { return typeof(IJob); }
        }
        
        public override AutomationObject Clone() 
        {
            return new Job(this);
        }
        
        protected override void SetState(AutomationObject original)
        {
            base.SetState(original);
            // The original must be a Job; for any other type the `as` gives null and the field
            // access in the overload below throws.
            SetState(original as Job);
        }

        private void SetState(Job original)
        {
            // Assigning and notifying only when the value differs avoids change events when source
            // and target already match.
            if (_UseUserDefinedJob != original._UseUserDefinedJob)
            {
                _UseUserDefinedJob = original._UseUserDefinedJob;
                OnPropertyChanged("UseUserDefinedJob");
            }
            if (_ExecutionResource != original._ExecutionResource)
            {
                // The reference is cloned with this job as owner rather than sharing the
                // original's reference object.
                _ExecutionResource = ObjectReference.Clone(original._ExecutionResource, this);
                OnPropertyChanged("ExecutionResource");
            }
        }

        public override AutomationObject Create(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent)
        {
            return new Job(root, container, id, name, index, switches, parent);
        }

        public override AutomationObject Create(AutomationObject original, AutomationComposite parent, CopyArguments args) 
        {
            return new Job((Job)original, parent, args);
        }

        public override AutomationObject Create(AutomationRoot root, string name, InitializeArgs args)
        {
            return new Job(root, name, args);
        }
        
        // Pour TypeInfo
        
        private static readonly string TypeInfoString = typeof(Job).FullName + ", " + "BelneVel.AtomsImpl";

        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            // Base data is written first; the keys here must match those read by the serialization
            // constructor.
            base.GetObjectData(info, context);
            info.AddValue("_UseUserDefinedJob", _UseUserDefinedJob);
            info.AddValue("_ExecutionResource", _ExecutionResource, typeof(ObjectReference));
        }

        protected override void OnReading(IFieldReader reader)
        {
            base.OnReading(reader);
            // Reads the same keys, in the same order, that OnWriting writes.
            _UseUserDefinedJob = reader.ReadValue<bool>("_UseUserDefinedJob");
            _ExecutionResource = ObjectReference.Read(this, reader, "_ExecutionResource");
        }

        protected override void OnWriting(IFieldWriter writer)
        {
            base.OnWriting(writer);
            writer.Write("_UseUserDefinedJob", _UseUserDefinedJob);
            ObjectReference.Write(writer, "_ExecutionResource", _ExecutionResource);
        }

        protected override void OnRemoved(AutomationComposite obj)
        {
            // The reference is told about the removed object before the base class handles the
            // removal.
            ObjectReference.OnSourceRemoved(_ExecutionResource, obj);
            base.OnRemoved(obj);
        }

        protected override void OnSupplierRemoved(AutomationObject obj)
        {
            base.OnSupplierRemoved(obj);
            // Compares against the resolved machine; only the job's own execution resource causes
            // the reference to be cleared.
            if (obj == ExecutionResource)
            {
                // A memento is captured before the field changes, so the state before clearing is
                // recorded.
                CreateMemento();
                _ExecutionResource = null;
                OnPropertyChanged("ExecutionResource");
            }
        }

        protected override void OnResolveReferences(AutomationObject copyRoot, AutomationObject originalRoot, AutomationObject original)
        {
            base.OnResolveReferences(copyRoot, originalRoot, original);
            // After a subtree copy, the original's reference is remapped so the copy points into
            // copyRoot; original must be a Job or the cast gives null.
            _ExecutionResource = ObjectReference.OnResolveReference(copyRoot, this, originalRoot, (original as Job)._ExecutionResource);
        }
		#endregion
	}
}
