using System;

namespace BelneVel.AtomsServices.Interfaces
{
    using Atoms.Device;

    /// <summary>
    /// Provides a synchronization for busses. This can only be called
    /// on a CreateController-Command context, because it needs a Controller
    /// which must be created with this command.
    /// </summary>
    public interface IBusSynchronization
    {
        #region Events

        /// <summary>
        /// Event raised after synchronization of busses.
        /// </summary>
        event EventHandler<BusSynchronizationEventArgs> BusSynchronized;

        #endregion

        #region Properties

        /// <summary>
        /// Returns a value indicating whether or not a synchronization of busses is
        /// currently running.
        /// </summary>
        bool IsSynchronizing { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Synchronize the busses contained in the passed <see cref="ActiveDevice"/>.
        /// </summary>
        void Synchronize();

        /// <summary>
        /// A per-component query; Synchronize itself takes no arguments and relies on the
        /// CreateController command context described above.
        /// </summary>
        bool HasComponentBusDescriptionsToAdd(IControllerComponent component);

        #endregion
    }
}
