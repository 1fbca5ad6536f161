// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>One value a simulation property may take.</summary>
    public interface IAllowedValue
    {
        object Value { get; }

        string Name { get; }

        string LocalizedName { get; }
    }
}
