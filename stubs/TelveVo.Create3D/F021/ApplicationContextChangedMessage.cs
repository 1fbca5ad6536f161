// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>Published by the host when the application context (e.g. the active tab) changes.</summary>
    public class ApplicationContextChangedMessage
    {
    }
}
