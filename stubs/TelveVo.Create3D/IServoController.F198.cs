// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    public partial interface IServoController
    {
        /// <summary>Sets the values of the joints, in joint order.</summary>
        void SetJointValues(double[] values);
    }
}
