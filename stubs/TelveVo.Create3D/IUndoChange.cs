// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>One change the host's undo stack can take back and make again.</summary>
    public interface IUndoChange
    {
    }
}
