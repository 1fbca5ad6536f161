// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    public partial interface IWindow3D
    {
        /// <summary>Casts a ray from the frame's position along its approach axis into the scene, up to the distance.</summary>
        RaycastResult RaycastScene(Matrix rayOrigin, double distance);
    }
}
