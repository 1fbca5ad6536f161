// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>Marks a statement whose motion the host can interpolate for its path preview.</summary>
    public partial interface IInterpolatable
    {
        /// <summary>Starts interpolating from the target; returns the length of the motion.</summary>
        double StartInterpolation(IMotionTarget from);

        /// <summary>Moves the target to the point at the length along the motion.</summary>
        void Interpolate(double length, ref IMotionTarget target);

        void EndInterpolation();
    }
}
