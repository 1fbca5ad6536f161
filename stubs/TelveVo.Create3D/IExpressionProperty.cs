// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>A property whose value the host computes from an expression.</summary>
    public interface IExpressionProperty : IProperty
    {
        string Expression { get; }
    }
}
