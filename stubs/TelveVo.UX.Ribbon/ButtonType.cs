// Stand-in for the 3D host ribbon (part of the host program, not available here): only the members this code calls.
namespace TelveVo.UX.Shared
{
    /// <summary>How the ribbon shows a command (in the host's ribbon assembly, beside the UX.Shared names of the same namespace).</summary>
    public enum ButtonType
    {
        Button,
        MenuTool,
        CustomContentMenuTool
    }
}
