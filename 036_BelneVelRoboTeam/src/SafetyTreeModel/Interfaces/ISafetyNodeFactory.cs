namespace BelneVel.RoboTeam.SafetyTreeModel.Interfaces
{
    using BelneVel.Atoms.Device;

    /// <summary>
    /// Contract for a <see cref="ISafetyNode"/>-factory.
    /// </summary>
    public interface ISafetyNodeFactory
    {
        /// <summary>
        /// Gets an instance of the specific <see cref="ISafetyNode"/>-implementation with given type.
        /// </summary>
        /// <param name="controller">Specific device controller for node to create.</param>
        /// <returns>A new <see cref="ISafetyNode"/>-instance.</returns>
        ISafetyNode GetSafetyNode(IDeviceController controller);
    }
}
