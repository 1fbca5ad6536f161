/*
 * Contract exposing global safety parameters to scripts: Cartesian velocity limits, monitoring
 * switches and mastering settings, each as its own parameter object.
 */
namespace Landalia.WorkVisual.Scripting.SafetyConfig.Features.GlobalParameters
{
    public interface IGlobalParameters
    {
        CartesianMaximumVelocity CartesianMaximumVelocity { get; }
        CartesianMonitoring CartesianMonitoring { get; }
        MasteringTestInput MasteringTestInput { get; }
        MasteringType MasteringType { get; }
        ReducedCartesianVelocity ReducedCartesianVelocity { get; }
        ReducedCartesianVelocityT1 ReducedCartesianVelocityT1 { get; }
        SafeMonitoring SafeMonitoring { get; }
    }
}
