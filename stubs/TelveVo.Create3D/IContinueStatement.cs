// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>The host's statement that goes on with the next pass of the innermost loop.</summary>
    public interface IContinueStatement : IStatement
    {
    }
}
