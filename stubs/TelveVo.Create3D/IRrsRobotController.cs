// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using TelveVo.Create3D.Rrs;

namespace TelveVo.Create3D
{
    public partial interface IRrsRobotController : IBehavior, IPropertyContainer
    {
        string RcsModule { get; set; }

        IRrsRobotInstance GetRrsRobotInstance();

        bool UseRcs { get; set; }
        bool UseRobotDataGeneration { get; set; }
        bool PrintMethodCalls { get; set; }
        bool RobotDataGeneration { get; set; }

        /// <summary>The robot controller this RRS controller drives.</summary>
        IRobotController InternalController { get; }

        /// <summary>The pack folder holding the robot data (machine data) of the controller.</summary>
        IPackFolder RobotDataPackFolder { get; }

        /// <summary>The payload (kg) on the flange when no load data are given.</summary>
        double DefaultFlangePayload { get; set; }

        /// <summary>The inertia (Xx, Yy, Zz) of the default flange load.</summary>
        Vector3 DefaultFlangeInertia { get; set; }

        /// <summary>The centre of gravity of the default flange load.</summary>
        Matrix DefaultFlangeCentreOfGravity { get; set; }
    }
}
