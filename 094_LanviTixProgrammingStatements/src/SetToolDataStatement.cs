/*
 * Specializes the data-array statement for the "Tool" array: the robot controller's tools become
 * the index choices, and the written frame is derived from Position and an optional Node.
 */
using System;
using System.Collections.Generic;
using LanviTix.Programming.Statements.Icons;
using LanviTix.Programming.Statements.Properties;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Conversion;
using LanviTix.ProgrammingCore.Statements;
using TelveVo.Create3D;

namespace LanviTix.Programming.Statements
{
    /// <summary>
    /// Sets TOOL data.
    /// </summary>
    [PythonIdentifier("SetToolData")]
    public class SetToolDataStatement : SetToolBaseDataStatementBase, ICustomIcon
    {
        /// <inheritdoc/>
        public string IconName => IconNames.SetToolDataStatementIcon;

        /// <inheritdoc/>
        protected override string ArrayName => "Tool";

        /// <inheritdoc/>
        protected override string PropertiesSiteName => Properties.Resources.SetToolData;

        /// <inheritdoc/>
        internal override Matrix GetPosition()
        {
            // Position is used unchanged when it is relative, when no node is set, or when the
            // node is the world root.
            if (this.IsRelative || this.Node == null || this.Node.IsWorldRootNode)
            {
                return this.Position;
            }

            var robotController = this.GetRobotController();
            if (robotController != null)
            {
                // With a controller, the node's pose relative to the robot flange is applied
                // before Position.
                return this.Node.TransformationInRobotFlange(robotController) * this.Position;
            }

            // Without a robot controller, the node's world transformation is used in place of its
            // flange-relative pose.
            return this.Node.TransformationInWorld * this.Position;
        }

        /// <inheritdoc/>
        protected override IEnumerable<IRobotFrame> GetRobotFrames()
        {
            // Without a controller this falls back to an empty sequence, so Index offers no named
            // entries.
            return this.GetRobotController()?.Tools ?? Array.Empty<IRobotFrame>();
        }
    }
}
