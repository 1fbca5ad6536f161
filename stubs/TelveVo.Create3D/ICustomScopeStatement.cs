// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>A custom statement of an add-on that holds further statements.</summary>
    public interface ICustomScopeStatement : IStatementScope
    {
    }
}
