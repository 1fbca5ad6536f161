namespace BelneVel.RoboTeam.SafetyTreeModel.Interfaces
{
    using BelneVel.Atoms.Device;

    /// <summary>
    /// Safety data accessor.
    /// </summary>
    public interface ISafetyDataAccessor
    {
        /// <summary>
        /// Sets the given controllers as master und slave of their safety team network resp. <see cref="IRoboTeam"/>.
        /// </summary>
        /// <param name="master">Preferred Safety-Master.</param>
        /// <param name="slave">Current node to set to slave.</param>
        void SetSafetyMaster(IDeviceController master, IDeviceController slave);
    }
}
