// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>Outcome of running a host command.</summary>
    public enum ExecuteCommandResult
    {
        Succeeded,
        Failed
    }
}
