/*
 * Identifies a robot's active tool and base frames by their positions in the controller's Tools
 * and Bases lists, together with a base type and an external TCP flag. Frame objects are resolved
 * to indexes when the value is built from live frames. ToString writes a text layout that TryParse
 * reads back, so a value can be stored as a string and recovered. Equality, the == and !=
 * operators and the hash all use the tool index, the base index and the external TCP flag.
 */
using System;
using System.Globalization;
using LanviTix.ProgrammingCore.Statements;
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore.Conversion
{
    /// <summary>
    /// Describes the robot&apos;s frames (tool, base and external TCP).
    /// The frames are represented by an index according to where they are placed in the Create3D.RobotController.Tools and Bases lists.
    /// </summary>
    public readonly struct FrameData : IEquatable<FrameData>
    {
        /// <summary>
        /// Resolves each frame object to its list index. A null frame gives a null index, and a
        /// frame missing from the controller's lists throws InvalidOperationException. A null base
        /// frame gives BaseType.World.
        /// </summary>
        public FrameData(IRobotFrame toolFrame, IRobotFrame baseFrame, bool isExternalTcp, IRobotController robotController)
        {
            ToolIndex = GetToolIndex(toolFrame, robotController);
            BaseIndex = GetBaseIndex(baseFrame, robotController);
            BaseType = baseFrame != null ? baseFrame.GetBaseType() : BaseType.World;
            IsExternalTcp = isExternalTcp;
        }

        /// <summary>
        /// Stores the values as given without checking them against any controller; TryParse and
        /// World are built this way.
        /// </summary>
        public FrameData(int? toolIndex, int? baseIndex, BaseType baseType, bool isExternalTcp)
        {
            ToolIndex = toolIndex;
            BaseIndex = baseIndex;
            BaseType = baseType;
            IsExternalTcp = isExternalTcp;
        }

        /// <summary>
        /// Reads the current tool, base and external TCP flag from the statement and resolves them
        /// against that statement's own robot controller.
        /// </summary>
        public FrameData(ILanviTixFrameDataStatement positionStatement)
            : this(positionStatement.CurrentTool, positionStatement.CurrentBase, positionStatement.CurrentExternalTcp, positionStatement.GetRobotController())
        {
        }

        /// <summary>
        /// Compares tool index, base index and external TCP flag. GetHashCode combines the same
        /// three, so equal values hash alike.
        /// </summary>
        public bool Equals(FrameData other)
        {
            return ToolIndex == other.ToolIndex &&
                   BaseIndex == other.BaseIndex &&
                   IsExternalTcp == other.IsExternalTcp;
        }

        /// <summary>
        /// Means no tool, no base, a World base type and no external TCP; TryParse also leaves this
        /// value in place when it fails.
        /// </summary>
        public static FrameData World { get; } = new FrameData(null, null, BaseType.World, false);

        public int? ToolIndex { get; }

        public int? BaseIndex { get; }

        public BaseType BaseType { get; }

        public bool IsExternalTcp { get; }

        public static bool operator ==(FrameData left, FrameData right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(FrameData left, FrameData right)
        {
            return !left.Equals(right);
        }

        /// <summary>
        /// Reads the layout written by ToString: for example, "Tool: 2, Base: [null],
        /// IsExternalTcp: False" gives tool 2, no base, a World base type and false. The search for
        /// each marker ignores case. On any failure it returns false with frameData left as World.
        /// </summary>
        public static bool TryParse(string value, out FrameData frameData)
        {
            frameData = World;

            int toolStartIndex = value.IndexOf("Tool: ", StringComparison.InvariantCultureIgnoreCase);
            int baseStartIndex = value.IndexOf(", Base: ", StringComparison.InvariantCultureIgnoreCase);
            int baseTypeStartIndex = value.IndexOf(", BaseType: ", StringComparison.InvariantCultureIgnoreCase);
            int isExternalTcpStartIndex = value.IndexOf(", IsExternalTcp: ", StringComparison.InvariantCultureIgnoreCase);

            // The BaseType marker is optional, but the other three markers must be present.
            if (toolStartIndex < 0 || baseStartIndex < 0 || isExternalTcpStartIndex < 0)
            {
                return false;
            }

            // The markers must appear in the order Tool, Base, IsExternalTcp, otherwise the
            // substring lengths computed below would be negative.
            if (isExternalTcpStartIndex < baseStartIndex || isExternalTcpStartIndex < toolStartIndex)
            {
                return false;
            }

            if (baseStartIndex < toolStartIndex)
            {
                return false;
            }

            // The tool text runs from just after "Tool: " up to the start of ", Base: ".
            string? toolIndexString = value.Substring(toolStartIndex + "Tool: ".Length, baseStartIndex - (toolStartIndex + "Tool: ".Length));
            if (!TryConvertToIndex(toolIndexString, out int? toolIndex))
            {
                return false;
            }

            string? baseIndexString;
            BaseType baseType;
            // With a BaseType marker, the base text ends at that marker and the base type text
            // runs up to the IsExternalTcp marker. Without it, the base text runs up to
            // IsExternalTcp and the type defaults to World, which matches ToString leaving World
            // out.
            if (baseTypeStartIndex > 0)
            {
                baseIndexString = value.Substring(baseStartIndex + ", Base: ".Length, baseTypeStartIndex - (baseStartIndex + ", Base: ".Length));
                if (!TryParseBaseType(value.Substring(baseTypeStartIndex + ", BaseType: ".Length, isExternalTcpStartIndex - (baseTypeStartIndex + ", BaseType: ".Length)), out baseType))
                {
                    return false;
                }
            }
            else
            {
                baseIndexString = value.Substring(baseStartIndex + ", Base: ".Length, isExternalTcpStartIndex - (baseStartIndex + ", Base: ".Length));
                baseType = BaseType.World;
            }

            if (!TryConvertToIndex(baseIndexString, out int? baseIndex))
            {
                return false;
            }

            // Everything after the last marker must parse as a bool, so any trailing text makes
            // the whole parse fail.
            if (!bool.TryParse(value.Substring(isExternalTcpStartIndex + ", IsExternalTcp: ".Length), out bool isExternalTcp))
            {
                return false;
            }

            frameData = new FrameData(toolIndex, baseIndex, baseType, isExternalTcp);
            return true;
        }

        public override bool Equals(object? obj)
        {
            if (obj is FrameData)
            {
                var other = (FrameData)obj;
                return Equals(other);
            }

            return false;
        }

        /// <summary>
        /// The 397 multiplier mixes the three fields, and unchecked lets the products wrap around
        /// instead of throwing on overflow.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = ToolIndex.GetHashCode();
                hashCode = (hashCode * 397) ^ BaseIndex.GetHashCode();
                hashCode = (hashCode * 397) ^ IsExternalTcp.GetHashCode();
                return hashCode;
            }
        }

        public override string ToString()
        {
            // A null index is written as "[null]", which TryConvertToIndex reads back as null.
            string toolIndexString = ToolIndex.HasValue ? ToolIndex.Value.ToString(CultureInfo.InvariantCulture) : "[null]";
            string baseIndexString = BaseIndex.HasValue ? BaseIndex.Value.ToString(CultureInfo.InvariantCulture) : "[null]";
            // A World base type is left out of the text, and TryParse treats a missing BaseType as
            // World.
            if (BaseType == BaseType.World)
            {
                return $"Tool: {toolIndexString}, Base: {baseIndexString}, IsExternalTcp: {IsExternalTcp}";
            }

            return $"Tool: {toolIndexString}, Base: {baseIndexString}, BaseType: {BaseType}, IsExternalTcp: {IsExternalTcp}";
        }

        private static bool TryParseBaseType(string value, out BaseType baseType)
        {
            // Accepts enum names in any letter case; Enum.TryParse also accepts numeric text.
            return Enum.TryParse(value, ignoreCase: true, out baseType);
        }

        /// <summary>
        /// A null frame means no tool is selected. A frame that is not in controller.Tools throws,
        /// because no index can describe it.
        /// </summary>
        private static int? GetToolIndex(IRobotFrame? toolFrame, IRobotController controller)
        {
            if (toolFrame == null)
            {
                return null;
            }

            int toolIndex = controller.Tools.IndexOf(toolFrame);
            if (toolIndex < 0)
            {
                throw new InvalidOperationException("Tool frame is not in the robot controller tools list.");
            }

            return toolIndex;
        }

        /// <summary>
        /// Follows the same rule as GetToolIndex, but looks the frame up in controller.Bases.
        /// </summary>
        private static int? GetBaseIndex(IRobotFrame? baseFrame, IRobotController controller)
        {
            if (baseFrame == null)
            {
                return null;
            }

            int baseIndex = controller.Bases.IndexOf(baseFrame);
            if (baseIndex < 0)
            {
                throw new InvalidOperationException("Base frame is not in the robot controller bases list.");
            }

            return baseIndex;
        }

        /// <summary>
        /// Empty, whitespace or "[null]" text counts as success with a null index, and only
        /// non-numeric text fails. For example, "3" gives 3 and "x" gives false.
        /// </summary>
        private static bool TryConvertToIndex(string? frameIndexString, out int? frameIndex)
        {
            frameIndex = null;

            if (string.IsNullOrWhiteSpace(frameIndexString) || frameIndexString.Equals("[null]", StringComparison.InvariantCultureIgnoreCase))
            {
                return true;
            }

            if (!int.TryParse(frameIndexString, out int frameIndexValue))
            {
                return false;
            }

            frameIndex = frameIndexValue;
            return true;
        }
    }
}
