// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>Published when the host switches its application context (e.g. from modeling to programming).</summary>
    public class ApplicationContextChangedMessage
    {
    }
}
