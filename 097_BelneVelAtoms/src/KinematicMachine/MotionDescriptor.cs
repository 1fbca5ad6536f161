/*
 * Models a motion descriptor as a named domain object that holds no fields of its own and exposes
 * one composition list, "Descriptors", of IDomainProperty items. Its constructors pass their
 * arguments unchanged to the base class. The Create overloads and Clone build new instances
 * through those constructors. The SetState pair copies state: the base class part first, then the
 * type-specific overload.
 */
using System;
using System.Drawing.Design;
using System.Runtime.Serialization;

using Syritia.ObjectStore.DomainObjects;
using Syritia.Internal.ObjectStore.Model;
using Syritia.Internal.ObjectStore.Data;
using Syritia.Internal.ObjectStore.DomainObjects;

namespace BelneVel.Atoms.KinematicMachine
{
    [Serializable]
    public class MotionDescriptor : NamedDomainObject, IMotionDescriptor, IPersistentObject
    {
        /// <summary>
        /// Built from the class's full name plus an assembly name, so renaming the class or moving
        /// it to another namespace changes what TypeInfo returns.
        /// </summary>
        private static readonly string TypeInfoString = typeof(BelneVel.Atoms.KinematicMachine.MotionDescriptor).FullName + ", BelneVel.AtomsImpl";
   
        [KeepImplementation]
        string IPersistentObject.TypeInfo
        {
            get
            {
                return TypeInfoString;
            }
        }

        public MotionDescriptor()
        {
        }

        public MotionDescriptor(AutomationRoot root, AutomationComposite container, Int32 id, String name, Int32 index, Int16 switches, AutomationComposite parent) : base(root, container, id, name, index, switches, parent)
        {
            
        }

        public MotionDescriptor(AutomationRoot root, String name, InitializeArgs args) : base(root, name, args)
        {
        }

        public MotionDescriptor(BelneVel.Atoms.KinematicMachine.MotionDescriptor original, AutomationComposite parent, CopyArguments args) : base(original, parent, args)
        {
            SetState(original);
        }

        public MotionDescriptor(BelneVel.Atoms.KinematicMachine.MotionDescriptor original) : base(original)
        {
            SetState(original);
        }

        /// <summary>
        /// The class declares no fields of its own, so deserialization is left entirely to the base
        /// constructor.
        /// </summary>
        public MotionDescriptor(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }


        /// <summary>
        /// DescriptionElements anpassbar
        /// </summary>
        public virtual IDomainObjectList<IDomainProperty> Descriptors
        {
            get
            {
                // A new CompositionList is built on every read, tied to this instance and the
                // composition name "Descriptors", so callers get a fresh wrapper each time rather
                // than a cached one.
                return new CompositionList<IDomainProperty>(this, "Descriptors");
            }
        }

        public override Type InterfaceType
        {
            get
            {
                return typeof(IMotionDescriptor);
            }
        }



        public override AutomationObject Clone()
        {
            return new BelneVel.Atoms.KinematicMachine.MotionDescriptor(this);
        }
     
        protected override void SetState(AutomationObject original)
        {
            base.SetState(original);
            // The as cast makes this call bind to the private overload taking this class, after
            // the base class has copied its part.
            SetState(original as BelneVel.Atoms.KinematicMachine.MotionDescriptor);
        }
   
        private void SetState(BelneVel.Atoms.KinematicMachine.MotionDescriptor original)
        {

        }

        public override AutomationObject Create(AutomationRoot root, AutomationComposite container, Int32 id, String name, Int32 index, Int16 switches, AutomationComposite parent)
        {
            return new BelneVel.Atoms.KinematicMachine.MotionDescriptor(root, container, id, name, index, switches, parent);
        }

        public override AutomationObject Create(AutomationRoot root, String name, InitializeArgs args)
        {
            return new BelneVel.Atoms.KinematicMachine.MotionDescriptor(root, name, args);
        }

       
        public override AutomationObject Create(AutomationObject original, AutomationComposite parent, CopyArguments args)
        {
            // The cast throws InvalidCastException when original is not a MotionDescriptor.
            return new BelneVel.Atoms.KinematicMachine.MotionDescriptor((BelneVel.Atoms.KinematicMachine.MotionDescriptor)original, parent, args);
        }


    }
}
