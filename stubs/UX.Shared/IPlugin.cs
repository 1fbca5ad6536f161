// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
namespace TelveVo.UX.Shared
{
    /// <summary>A part the host initializes after start and exits at shutdown.</summary>
    public interface IPlugin
    {
        void Initialize();
        void Exit();
    }
}
