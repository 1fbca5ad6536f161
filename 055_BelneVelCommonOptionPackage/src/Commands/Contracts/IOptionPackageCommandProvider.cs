
namespace BelneVel.Common.OptionPackage.Commands.Contracts
{
    /// <summary>
    /// Creates commands bound to a parent object; the types allowed for a parent are set by the
    /// provider's registrations.
    /// </summary>
    public interface IOptionPackageCommandProvider
    {
        /// <summary>
        /// Get a command related to a parent object.
        /// Remark: All commands for a specific parent type must be registered in the
        /// <see cref="OptionPackageCommandProvider" />.
        /// </summary>
        /// <typeparam name="T">Type of the command that should be created.</typeparam>
        /// <param name="parentObject">
        /// Object for which the command should be created (often a VM, Node or KOP item).
        /// This object must not be an <see cref="IParentObjectWrapper{TParent}" />.
        /// </param>
        /// <returns>Created command.</returns>
        T GetCommand<T>(object parentObject = null) where T : class;
    }
}
