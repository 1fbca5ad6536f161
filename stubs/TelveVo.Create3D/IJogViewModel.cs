// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>The host's jog panel.</summary>
    public interface IJogViewModel
    {
        /// <summary>The manipulation the jog panel drives.</summary>
        IManipulateViewModel JogManipulateViewModel { get; }
    }
}
