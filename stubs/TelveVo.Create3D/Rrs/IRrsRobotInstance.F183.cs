// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D.Rrs
{
    public partial interface IRrsRobotInstance
    {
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
