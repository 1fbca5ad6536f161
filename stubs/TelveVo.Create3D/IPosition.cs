// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>Anything that has a position in the 3D world.</summary>
    public interface IPosition
    {
        Matrix Position { get; set; }
    }
}
