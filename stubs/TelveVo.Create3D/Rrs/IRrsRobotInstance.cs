// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D.Rrs
{
    public partial interface IRrsRobotInstance
    {
        IRrsMotionController GetMotionController();

        /// <summary>Resets the robot instance; status and parent instance id come back.</summary>
        bool Reset(int resetLevel, out int parentInstanceId, out int result);

        /// <summary>Moves the instance back to its initial position.</summary>
        bool SetInitialPosition();

        RcsHandleValue RcsHandle { get; }
        void ModifyRcsData(int level, string parameterId, string parameterValue);
    }
}
