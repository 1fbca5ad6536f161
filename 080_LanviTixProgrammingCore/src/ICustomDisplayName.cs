using System;

namespace LanviTix.ProgrammingCore
{
    /// <summary>
    /// API Interface: Feature interface to define a custom display name for an object. This
    /// name can be used to render a user readable name that hides the internal names. Sample usage
    /// is to change the technology pack name in the component tree to an RoboTeam master name.
    /// </summary>
    public interface ICustomDisplayName
    {
        /// <summary>
        /// Raises the event when the display name has been changed, e.g. if a component is added to a robot team.
        /// </summary>
        event EventHandler DisplayNameChanged;

        /// <summary>
        /// The custom display name or <c>null</c>.
        /// </summary>
        string DisplayName { get; }
    }
}
