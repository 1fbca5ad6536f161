// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>A field of a component interface section.</summary>
    public interface ISimInterfaceField : IPropertyContainer
    {
        string Name { get; }
        SimInterfaceFieldType Type { get; }
    }
}
