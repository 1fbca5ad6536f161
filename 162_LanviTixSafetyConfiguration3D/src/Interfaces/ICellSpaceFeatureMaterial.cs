/*
 * Materials for the cell-space mesh: a base-plane material and three wall states (valid, invalid,
 * ignored).
 */
using TelveVo.Create3D;

namespace LanviTix.SafetyConfiguration._3D.Interfaces
{
    public interface ICellSpaceFeatureMaterial
    {
        IMaterial BasePlaneMaterial { get; }
        IMaterial WallMaterialIgnored { get; }
        IMaterial WallMaterialInvalid { get; }
        IMaterial WallMaterialValid { get; }
    }
}
