// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    public partial interface IGeometry
    {
        /// <summary>Adds copies of this geometry's sets to <paramref name="target"/>.</summary>
        void CloneGeometrySets(IGeometry target);
    }
}
