using Landalia.MachineConfig.Model;

namespace Landalia.MachineConfig.Catalogs.Statistic
{
    /// <summary>
    /// Specifies the change state of a property or field of an object like <see cref="Machine" />.
    /// </summary>
    public enum ChangeType
    {
        /// <summary>
        /// The value has not changed.
        /// </summary>
        Unchanged,
        
        /// <summary>
        /// The value has changed.
        /// </summary>
        Changed,

        /// <summary>
        /// The value has been set where the value was empty or did not exists before.
        /// </summary>
        Set,

        /// <summary>
        /// The value has been cleared.
        /// </summary>
        Cleared,

        /// <summary>
        /// The value represents an added item in a collection (dictionary or list).
        /// </summary>
        Added,

        /// <summary>
        /// The value represents a value that has been deleted from a collection (dictionary or list).
        /// </summary>
        Deleted
    }
}
