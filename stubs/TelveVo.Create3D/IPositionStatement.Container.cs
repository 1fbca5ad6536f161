// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>A position statement holds its positions.</summary>
    public partial interface IPositionStatement : IPositionFrameContainer
    {
    }
}
