// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>Published on the event aggregator to switch the host's manipulator mode.</summary>
    public class ManipulationModeChangedMessage
    {
        public ManipulationModeChangedMessage(ManipulationMode mode)
        {
            Mode = mode;
        }

        public ManipulationMode Mode { get; }
    }
}
