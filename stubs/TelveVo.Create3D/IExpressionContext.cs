// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>The context in which the host evaluates the expressions of a property container.</summary>
    public interface IExpressionContext
    {
    }
}
