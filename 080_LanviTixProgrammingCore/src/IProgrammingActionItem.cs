using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace LanviTix.ProgrammingCore
{
    /// <summary>
    /// Defines an action item which provides a programming context.
    /// </summary>
    public interface IProgrammingActionItem : IActionItem
    {
        /// <summary>
        /// Gets the optional programming context.
        /// </summary>
        IProgrammingContext ProgrammingContext { get; }

        /// <summary>
        /// Creates an action item for each particular <see cref="IProgrammingEnvironment"/> context.
        /// </summary>
        /// <param name="programmingContext">Programming context of this action item.</param>
        /// <returns>Action items for each relevant programming environment.</returns>
        IProgrammingActionItem CreateForContext( IProgrammingContext programmingContext );
    }
}
