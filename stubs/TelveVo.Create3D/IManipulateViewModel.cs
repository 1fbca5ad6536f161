// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>The view model of the host's position manipulator.</summary>
    public partial interface IManipulateViewModel
    {
        /// <summary>The object the manipulation moves.</summary>
        IManipulationTarget Target { get; }

        /// <summary>Whether moving the target is enabled.</summary>
        bool MoveEnabled { get; }

        ManipulationMode ActiveManipulationMode { get; }
    }
}
