// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>The host's path statement whose path follows a schema; it is uninitialized until its schema has made the path.</summary>
    public interface SchemaPathStatement : IPathStatement
    {
        bool IsInitialized { get; }
    }
}
