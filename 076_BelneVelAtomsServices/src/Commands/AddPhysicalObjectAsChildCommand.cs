using Syritia.ObjectStore;

using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.PhysicalObject;

namespace BelneVel.AtomsServices.Commands
{
    /// <summary>
    /// Defines a command to add a physical object as child of an existing physical object.
    /// </summary>
    public class AddPhysicalObjectAsChildCommand : CommandBase
    {
        private IFrameReference parentObjectBase;
        private IPhysicalObject childObject;
        private Frame offset = Frame.Zero;
        private int geometricStateIndex = -1;

        /// <summary>
        /// Initializes a new instance of the <see cref="AddPhysicalObjectAsChildCommand"/> class.
        /// </summary>
        /// <param name="objectStore">The object store.</param>
        public AddPhysicalObjectAsChildCommand(IObjectStore objectStore)
            : base(objectStore)
        {
        }

        /// <summary>
        /// Gets the name of the command.
        /// </summary>
        /// <value>The name of the command.</value>
        public override string CommandName
        {
            get { return "CouplePhysicalObjectsCommand"; }
        }

        protected override void DoExecute()
        {
            CheckPreferences();

            // A negative index, which is the default of -1, selects the first geometric state.
            // CheckPreferences does not reject an empty state list, so index 0 can still fail
            // here.
            var childObjectGeoState = geometricStateIndex < 0 ? childObject.GeometricStates[0] : childObject.GeometricStates[geometricStateIndex];

            // The parent frame is not validated, so a null ParentObjectBase is assigned as it is.
            childObjectGeoState.ParentFrame = parentObjectBase;
            childObjectGeoState.Offset = offset;
        }

        private void CheckPreferences()
        {
            if (childObject == null)
            {
                throw new System.ArgumentException("The child object must not be null.");
            }

            if (childObject.GeometricStates == null)
            {
                throw new System.ArgumentException("The geometric state of the childObject must not be null.");
            }

            // Only the upper bound is checked, because negative values are mapped to state 0
            // above.
            if (geometricStateIndex >= childObject.GeometricStates.Count)
            {
                throw new System.ArgumentException("the geometric state index mus be greater than the count of the geometric states of the child object.");
            }
        }

        /// <summary>
        /// The parent object of the connection [only frames are allowed]
        /// </summary>
        public IFrameReference ParentObjectBase
        {
            get
            {
                return parentObjectBase;
            }
            set
            {
                parentObjectBase = value;
            }
        }

        /// <summary>
        /// Needed to change the parent object base of the parent object
        /// </summary>
        public IPhysicalObject ChildObject
        {
            get
            {
                return childObject;
            }
            set
            {
                childObject = value;
            }
        }

        /// <summary>
        /// the offset of the coupling. The default value is the identity frame.
        /// </summary>
        public Frame Offset
        {
            get
            {
                return offset;
            }
            set
            {
                offset = value;
            }
        }

        /// <summary>
        /// the index of the geometric state, which will be changed.
        /// </summary>
        public int GeometricStateIndex
        {
            get
            {
                return geometricStateIndex;
            }
            set
            {
                geometricStateIndex = value;
            }
        }
    }
}
