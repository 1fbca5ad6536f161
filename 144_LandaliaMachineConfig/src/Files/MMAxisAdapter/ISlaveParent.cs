using System.Collections.ObjectModel;

namespace Landalia.MachineConfig.Files.MMAxisAdapter
{
    /// <summary>
    /// Slaves form a tree because each slave can hold its own Slaves. FindSlave searches every
    /// level and returns null when no ID matches.
    /// </summary>
    public interface ISlaveParent
    {
        /// <summary>
        /// The <c>Id</c> attribute of the axis
        /// </summary>
        int ID { get; }

        /// <summary>
        /// The slave axes data, or empty if there are none.
        /// </summary>
        ReadOnlyCollection<SlaveElement> Slaves { get; }

        /// <summary>
        /// Searches for the axis with the given ID recursively
        /// </summary>
        /// <returns>The <see cref="ISlaveParent"/> specified by the given id or <c>null</c> if it could not be found</returns>
        ISlaveParent FindSlave(int id);
    }
}
