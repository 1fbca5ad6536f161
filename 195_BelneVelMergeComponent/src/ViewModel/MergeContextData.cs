using BelneVel.Atoms.Device;
using BelneVel.Merge;

namespace BelneVel.MergeComponent.ViewModel
{
    /// <summary>
    /// One merge context chosen for a pair of controllers: handed from the context selection to the
    /// execution step, which marks it executed once the merge is completed.
    /// </summary>
    internal class MergeContextData
    {
        /// <summary>
        /// Gets or sets the merge context.
        /// </summary>
        public IMergeContext Context { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the context was merged.
        /// </summary>
        public bool Executed { get; set; }

        /// <summary>
        /// Gets or sets the source controller (the other project).
        /// </summary>
        public IDeviceController Source { get; set; }

        /// <summary>
        /// Gets or sets the target controller (the open project).
        /// </summary>
        public IDeviceController Target { get; set; }
    }
}
