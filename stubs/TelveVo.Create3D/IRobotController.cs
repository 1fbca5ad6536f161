// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System.Collections.Generic;
using System;

namespace TelveVo.Create3D
{
    public partial interface IRobotController : INamed, IServoController
    {
        IList<IJoint> Joints { get; }
        IList<IJoint> ExternalJoints { get; }
        IList<IRobotFrame> Tools { get; }
        Matrix CurrentBaseInWorld { get; }
        Matrix ToolCenterPoint { get; }

        /// <summary>The controller's name (one member for the names of INamed and IServoController).</summary>
        new string Name { get; set; }

        event EventHandler CurrentStateChange;
        IList<IRobotFrame> Bases { get; }
        IEnumerable<string> Configurations { get; }
        int CurrentConfiguration { get; }
        IRobotFrame CurrentBase { get; set; }
        IRobotFrame CurrentTool { get; set; }
        bool ExternalTcp { get; }
        ISimNode FlangeNode { get; }
        Matrix FlangeOffset { get; }
        ISimNode RootNode { get; }
        Matrix RootOffset { get; }
        ISimNode RobotWorldNode { get; }
        ISimNode Node { get; }
        IPropertyContainer Kinematics { get; }
        bool IsValid { get; }
        int CalculateJointTurn(double jointValue);
        IRobotFrame CreateBase(string name);
        IRobotFrame CreateTool(string name);
        void DeleteBase(IRobotFrame frame);
        void DeleteTool(IRobotFrame frame);
        IMotionTarget CreateTarget();
        IMotionTester GetMotionTester();
        void SetToolCenterPoint(Matrix toolCenterPoint, Settings settings);

        /// <summary>The active base in world coordinates (the host's second, cached accessor).</summary>
        Matrix CurrentBaseInWorld2 { get; }

        /// <summary>Moves the robot's TCP to the position in base coordinates, solving its joints (021's version's flags).</summary>
        void SetToolCenterPoint(Matrix toolCenterPoint, bool solveExternalJoints, bool keepConfiguration, bool update);

        /// <summary>Sets the robot's joints (radians).</summary>
        void SetJointValuesInRadians(IList<double> values);

        void BeginChangeBatch();

        void EndChangeBatch();

        IRobotFrame CreateBase(string name, bool isPersistent);

        IRobotFrame CreateTool(string name, bool isPersistent);

        /// <summary>Raised when the robot is attached to another world node.</summary>
        event EventHandler RobotWorldNodeChanged;

        event EventHandler<RobotFrameAddedEventArgs> BaseAdded;

        event EventHandler<RobotFrameRemovingEventArgs> BaseRemoving;

        event EventHandler<RobotFrameAddedEventArgs> ToolAdded;

        event EventHandler<RobotFrameRemovingEventArgs> ToolRemoving;

        IProperty GetProperty(string name);
    }
}
