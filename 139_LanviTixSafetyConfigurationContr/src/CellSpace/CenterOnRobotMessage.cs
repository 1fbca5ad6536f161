/*
 * Message carrying a robot position as a Matrix, assigned once in the constructor.
 */
using TelveVo.Create3D;

namespace LanviTix.SafetyConfiguration.Contracts.CellSpace
{
    public class CenterOnRobotMessage
    {
        public CenterOnRobotMessage(Matrix robotPosition)
        {
            RobotPosition = robotPosition;
        }

        public Matrix RobotPosition { get; }
    }
}
