/*
 * Defines a persistent joint-space position owned by a kinematic machine. It keeps an obsolete
 * array of JointPosition values and exposes Positions, a composition list of kinematic node
 * positions. The array is the only field of its own, and it moves through SetState for copies,
 * GetObjectData and the SerializationInfo constructor for binary serialization, and OnWriting and
 * OnReading for the store. The Create overloads are factories mapped onto the constructors.
 */
using System;
using System.Runtime.Serialization;
using Syritia.Internal.ObjectStore.Data;
using Syritia.Internal.ObjectStore.DomainObjects;
using Syritia.Internal.ObjectStore.Model;
using Syritia.ObjectStore.DomainObjects;

namespace BelneVel.Atoms.Kinematic
{
    [Serializable]
    public class JointsPosition : BasePosition, IPersistentObject, IJointsPosition
    {
        private static readonly string TypeInfoString = typeof(JointsPosition).FullName + ", " + "BelneVel.AtomsImpl";

        [KeepImplementation]
        string IPersistentObject.TypeInfo { get { return TypeInfoString; } }

        /// <summary>
        /// Only the obsolete JointsPositions property exposes this array; Positions reads its
        /// entries from a composition list instead.
        /// </summary>
        [Persistent]
        private JointPosition[] _JointsPositions;

        public JointsPosition()
        {
        }

        public JointsPosition(AutomationRoot root, AutomationComposite container, int id,
            string name, int index, short switches,
            AutomationComposite parent) :
            base(root, container, id, name, index, switches, parent)
        {
        }

        public JointsPosition(AutomationRoot root, string name, InitializeArgs args) :
            base(root, name, args)
        {
        }

        public JointsPosition(JointsPosition original, AutomationComposite parent,
            CopyArguments args)
            :
            base(original, parent, args)
        {
            SetState(original);
        }

        public JointsPosition(JointsPosition original)
            :
            base(original)
        {
            SetState(original);
        }

        public JointsPosition(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // Read back with the array type, although GetObjectData adds the value with a declared
            // type of object.
            _JointsPositions = (JointPosition[])info.GetValue("_JointsPositions", typeof(JointPosition[]));
        }

        [Obsolete("Use Positions instead. Will be removed in 3.0.")]
        public virtual JointPosition[] JointsPositions
        {
            // The getter returns the field through base.GetField rather than directly. The setter
            // stores it with SetField under the "JointsPositions" name.
            get { return base.GetField(_JointsPositions); }
            set { SetField("JointsPositions", ref _JointsPositions, value); }
        }

        public virtual IDomainObjectList<IKinematicNodePosition> Positions
        {
            // A new wrapper is created on each get, bound to this object and the "Positions" key.
            // The setter body is empty, so assigning to Positions has no effect.
            get { return new CompositionList<IKinematicNodePosition>(this, "Positions"); }
            set { }
        }

        public virtual BelneVel.Atoms.KinematicMachine.IKinematicMachine KinematicMachine
        {
            // Null when the parent is missing or is not an IKinematicMachine.
            get { return Parent as BelneVel.Atoms.KinematicMachine.IKinematicMachine; }
        }

        public override Type InterfaceType
        {
            get { return typeof(IJointsPosition); }
        }

        public override AutomationObject Clone()
        {
            return new JointsPosition(this);
        }

        protected override void SetState(AutomationObject original)
        {
            base.SetState(original);
            // The original has to be a JointsPosition, because the typed overload reads its array
            // directly.
            SetState(original as JointsPosition);
        }

        void SetState(JointsPosition original)
        {
            // Runs only when the arrays differ under !=. The array is then passed through the
            // original's CloneField instead of being assigned, and the change is reported under
            // "JointsPositions".
            if (_JointsPositions != original._JointsPositions)
            {
                _JointsPositions = original.CloneField(original._JointsPositions);
                OnPropertyChanged("JointsPositions");
            }
        }

        public override AutomationObject Create(AutomationRoot root, AutomationComposite container, int id,
            string name, int index, short switches,
            AutomationComposite parent)
        {
            return new JointsPosition(root, container, id, name, index, switches, parent);
        }

        public override AutomationObject Create(AutomationObject original, AutomationComposite parent,
            CopyArguments args)
        {
            return new JointsPosition((JointsPosition)original, parent, args);
        }

        public override AutomationObject Create(AutomationRoot root, string name, InitializeArgs args)
        {
            return new JointsPosition(root, name, args);
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            // The array is added with a declared type of object, while the serialization
            // constructor reads it back as JointPosition[].
            info.AddValue("_JointsPositions", _JointsPositions, typeof(object));
        }

        protected override void OnReading(IFieldReader reader)
        {
            base.OnReading(reader);

            // The key has to match the one used in OnWriting and in stored data.
            _JointsPositions = reader.ReadValue<JointPosition[]>("_JointsPositions");
        }

        protected override void OnWriting(IFieldWriter writer)
        {
            base.OnWriting(writer);

            writer.Write("_JointsPositions", _JointsPositions);
        }
    }
}
