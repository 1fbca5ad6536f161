// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    public partial interface IRobotController
    {
        /// <summary>Moves the robot's TCP to the position in base coordinates, solving its joints (021's version's flags).</summary>
        void SetToolCenterPoint(Matrix toolCenterPoint, bool solveExternalJoints, bool keepConfiguration, bool update);
    }
}
