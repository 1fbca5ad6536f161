// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>The host's comment statement (a line of text in a routine).</summary>
    public interface ICommentStatement : IStatement
    {
        string Name { get; }

        string Comment { get; set; }
    }
}
