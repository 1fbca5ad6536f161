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

        /// <summary>The type of the RCS module of the instance.</summary>
        int ModuleTypeId { get; }

        IRrsStopMotionSimulator GetStopMotionSimulator();

        /// <summary>Initializes the controller runtime; status and number of pending messages come back.</summary>
        bool Initialize(out int status, out int numberOfMessages);

        /// <summary>Applies the controller's default values.</summary>
        bool SetDefaultValues();

        /// <summary>Reads runtime message <paramref name="number"/> (1-based).</summary>
        bool GetMessage(int number, out int status, out int severity, out string text);

        /// <summary>Moves the instance to the given internal and external joint values (radians).</summary>
        bool SetInitialPosition(double[] internalJointValues, double[] externalJointValues);
    }
}
