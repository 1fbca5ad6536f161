// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>The host's plug-and-play: connects a dropped component to a compatible one.</summary>
    public interface IAutoPlugPlayService
    {
        /// <summary>The interface the component was connected with, or null when none fitted.</summary>
        ISimInterface AutoConnect(ISimComponent component, ISimComponent target);
    }
}
