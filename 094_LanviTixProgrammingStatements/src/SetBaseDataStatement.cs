/*
 * Supplies SetToolBaseDataStatementBase with "Base" as the array name, a site name, the position
 * to store and the controller's base frames.
 */
using System.Collections.Generic;
using TelveVo.Create3D;
using BelneVel.Krl2;
using LanviTix.ProgrammingCore.Conversion;
using LanviTix.ProgrammingCore.Statements;
using LanviTix.Programming.Statements.Properties;

namespace LanviTix.Programming.Statements
{
    [PythonIdentifier("SetBaseData")]
    public class SetBaseDataStatement : SetToolBaseDataStatementBase, ProgrammingCore.ICustomIcon
    {
        public string IconName => Icons.IconNames.SetBaseDataStatementIcon;

        protected override string ArrayName => "Base";

        protected override string PropertiesSiteName => Resources.SetBaseData;

        internal override Matrix GetPosition()
        {
            if (IsRelative || Node == null || Node.IsWorldRootNode)
            {
                return Position;
            }

            // Otherwise Position is treated as relative to the node. The node's world
            // transformation, converted into the robot world when a controller is found, is
            // multiplied on the left of Position.
            var transformationInWorld = ((IVisualObject)Node).TransformationInWorld;

            var controller = this.GetRobotController();
            if (controller != null)
            {
                transformationInWorld = transformationInWorld.ToRobotWorld(controller);
            }

            return transformationInWorld * Position;
        }

        protected override IEnumerable<IRobotFrame> GetRobotFrames()
        {
            // No controller, or a null Bases list, yields an empty frame list.
            return this.GetRobotController()?.Bases ?? System.Array.Empty<IRobotFrame>();
        }
    }
}
