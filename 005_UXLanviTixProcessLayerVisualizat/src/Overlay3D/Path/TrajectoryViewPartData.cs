using System.Linq;
using UX.LanviTix.ProcessLayer.Shared.Extensions;
using UX.LanviTix.ProcessLayer.Shared.Extensions.List;
using UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.ProcessPath;
using TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.Path
{
    /// <summary>
    /// Holds a path segment and it's additional info
    /// </summary>
    public class TrajectoryViewPartData : ViewSegment, ITrajectoryViewPartData
    {
        /// <summary>
        /// Property names used as lookup keys in Properties. Changing a name orphans any values
        /// already stored under the old name.
        /// </summary>
        public static readonly string PropertyNameBase = "Base";
        public static readonly string PropertyNamePartInfo = "PartInfo";
        public static readonly string PropertyNameRobotController = "RobotController";
        public static readonly string PropertyNameTool = "Tool";
        public static readonly string PropertyNameTargetStatement = "TargetStatement";

        /// <summary>
        /// Gets or sets the robot base frame related to this trajectory.
        /// </summary>
        /// <value>The base.</value>
        public IRobotFrame Base
        {
            // The getter is null-safe and returns null when the property is missing or has another
            // type. The setter needs Properties to be non-null.
            get => Properties?.FirstOrDefault(e => e.Name == PropertyNameBase)?.Value as IRobotFrame;
            set => Properties.SetOrAddProperty(PropertyNameBase, value);
        }

        /// <summary>
        /// Gets or sets the part info.
        /// </summary>
        /// <value>The part information.</value>
        public ITrajectoryViewPartInfo PartInfo
        {
            get => Properties?.FirstOrDefault(e => e.Name == PropertyNamePartInfo)?.Value as ITrajectoryViewPartInfo;
            set => Properties.SetOrAddProperty(PropertyNamePartInfo, value);
        }

        /// <summary>
        /// Gets or sets the robot controller related to this trajectory.
        /// </summary>
        /// <value>The robot controller.</value>
        public IRobotController RobotController
        {
            get => Properties?.FirstOrDefault(e => e.Name == PropertyNameRobotController)?.Value as IRobotController;
            set => Properties.SetOrAddProperty(PropertyNameRobotController, value);
        }

        /// <summary>
        /// Gets or sets the statement related to this trajectory.
        /// </summary>
        /// <value>The statement should be one of the following types <see cref="IPositionStatement" />, otherwise <c>null</c></value>.
        public IPositionStatement TargetStatement
        {
            // Values that are not IPositionStatement read back as null, even though they are
            // stored.
            get => Properties?.FirstOrDefault(e => e.Name == PropertyNameTargetStatement)?.Value as IPositionStatement;
            set => Properties.SetOrAddProperty(PropertyNameTargetStatement, value);
        }
    }
}
