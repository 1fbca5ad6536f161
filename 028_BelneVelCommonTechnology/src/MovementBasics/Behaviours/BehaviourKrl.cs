/*
 * Static helpers for the motion behaviours. One builds a geometric expression naming a point
 * variable, and one builds an assignment whose value is a function call. The other three build the
 * tool/base, collision set and point name parts of a motion's fold line.
 */
using System.Globalization;
using BelneVel.Common.Technology.MovementBasics.Structures;
using BelneVel.Krl;

namespace BelneVel.Common.Technology.MovementBasics.Behaviours
{
    /// <summary>
    /// KRL model pieces the movement behaviours share.
    /// </summary>
    internal static class BehaviourKrl
    {
        internal static ExpressionGeometric Point(string variableName)
        {
            var simpleId = new ExpressionGeometricSimpleId { IdReference = new IdReference() };
            simpleId.IdReference.Name = variableName;
            return new ExpressionGeometric { Value = simpleId };
        }

        /// <summary>"target = function(arguments)"; string arguments are written as identifiers.</summary>
        internal static Assignment Set(string target, string function, params object[] arguments)
        {
            // The caller's arguments array is changed in place; only strings become Id, and other
            // values pass to Call as given.
            for (int i = 0; i < arguments.Length; i++)
            {
                if (arguments[i] is string name)
                {
                    arguments[i] = new Id { Name = name };
                }
            }

            return new Assignment(target, new Call(function, arguments));
        }

        /// <summary>" Tool[1]:name Base[2]:name" as the fold line of a motion shows it.</summary>
        internal static string ToolAndBase(MovementBase moveBase)
        {
            // Tool and base names are looked up by the index turned into an invariant string, e.g.
            // CurrentToolIndex 1 reads key "1".
            return " " + moveBase.FrameData.Tools[moveBase.FrameData.CurrentToolIndex.ToString(CultureInfo.InvariantCulture)] +
                   " " + moveBase.FrameData.Bases[moveBase.FrameData.CurrentBaseIndex.ToString(CultureInfo.InvariantCulture)] +
                   (moveBase.FrameData.IsExternalTcp ? " extTCP" : string.Empty);
        }

        internal static string ColDetect(MovementBase moveBase)
        {
            // An index of 0 or less adds nothing; an index of 3 gives " ColDetect[3]".
            return moveBase.CurrentCDSetIndex > 0 ? $" ColDetect[{moveBase.CurrentCDSetIndex}]" : string.Empty;
        }

        internal static string PointName(MovementBase moveBase, PositionBaseStructure position)
        {
            // Global points show in angle brackets, e.g. "P1" becomes "<P1>".
            return moveBase.PointParamData.IsGlobal ? "<" + position.DisplayName + ">" : position.DisplayName;
        }
    }
}
