// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D.Rrs
{
    /// <summary>What an RRS motion target is initialized as.</summary>
    public enum RrsMotionTargetInitializationOptions
    {
        CartesianMotionTarget,
        JointMotionTarget,
    }
}
