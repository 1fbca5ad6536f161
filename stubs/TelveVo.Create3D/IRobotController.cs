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
    }
}
