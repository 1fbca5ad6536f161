// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>The host's recorder of 3D animations of a simulation.</summary>
    public interface IU3DRecorder
    {
        bool IsRecording { get; }
    }
}
