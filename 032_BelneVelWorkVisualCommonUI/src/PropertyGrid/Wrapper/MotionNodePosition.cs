using Syritia.ObjectStore;
using BelneVel.Atoms.Path;

namespace BelneVel.WorkVisualCommonUI.PropertyGrid.Wrapper
{
    /// <summary>
    /// Base class for editing the position of an <see cref="IMotionNode"/>.
    /// </summary>
    public abstract class MotionNodePosition
    {
        /// <summary>
        /// The motion node to change the position of.
        /// </summary>
        private IMotionNode motionNode;

        /// <summary>
        /// The object store containing the given <see cref="IMotionNode"/>.
        /// </summary>
        private IObjectStore objectStore;

        /// <summary>
        /// Initializes a new instance of the <see cref="MotionNodePosition"/> class.
        /// </summary>
        /// <param name="objectStore">The object store object.</param>
        /// <param name="motionNode">The motion node to change the position of.</param>
        protected MotionNodePosition(IObjectStore objectStore, IMotionNode motionNode)
        {
            // Both fields are set before the hook runs so that the override can read them. The
            // derived override runs before the derived constructor body, so it must not rely on
            // fields that body initializes.
            this.objectStore = objectStore;
            this.motionNode = motionNode;

            // Raise OnObjectStoreMotionNodeChanged().
            this.OnObjectStoreMotionNodeChanged();
        }

        /// <summary>
        /// Gets or sets the motion node to change the position of.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public IMotionNode MotionNode
        {
            get
            {
                return this.motionNode;
            }

            set
            {
                // Reference comparison, so reassigning the same node skips the update hook.
                if (this.motionNode != value)
                {
                    this.motionNode = value;

                    // Raise OnObjectStoreMotionNodeChanged().
                    this.OnObjectStoreMotionNodeChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the object store object.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public IObjectStore ObjectStore
        {
            get
            {
                return this.objectStore;
            }

            set
            {
                // Reference comparison, so reassigning the same store skips the update hook.
                if (this.objectStore != value)
                {
                    this.objectStore = value;

                    // Raise OnObjectStoreMotionNodeChanged().
                    this.OnObjectStoreMotionNodeChanged();
                }
            }
        }

        /// <summary>
        /// When called, updates all internal variables dependent on <see cref="ObjectStore"/> or
        /// <see cref="MotionNode"/>.
        /// </summary>
        protected abstract void OnObjectStoreMotionNodeChanged();
    }
}
