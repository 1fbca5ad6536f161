/*
 * Generates the robot code for a CIRC movement on top of the shared movement behaviour.
 * CreateVariables extends the base variable list in two ways: it inserts an E6POS help point
 * directly after the first base variable, and it appends an LDAT movement-data record. The
 * remaining overrides write the FOLD header, the movement line naming the help point and then the
 * target point, and a hidden parameters fold that records the form settings. Every part reads the
 * same parameter dictionary through extension helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BelneVel.Common.ApplicationServices;
using BelneVel.Common.Technology.Commands.Contracts;

namespace BelneVel.Common.Technology.Commands
{
    public class CircBehaviour : MovementBehaviour
    {
        public CircBehaviour(IEnumerable<ICommandParameterDescription> parameters) : base(parameters)
        {
        }

        public CircBehaviour() : this(ParameterBuilder.ForCircMovement())
        {
        }

        public override string Movement { get; } = "CIRC";

        public override string Provider { get; } = "belnevel.basistech.inlineforms.movement.old";

        protected override IEnumerable<IVariable> CreateVariables(IDictionary<string, ICommandParameter> parameters)
        {
            // The base list must hold at least one variable, because Insert(1, ...) on a shorter
            // list throws ArgumentOutOfRangeException.
            List<IVariable> variables = base.CreateVariables(parameters).ToList();
            // The help point's global flag follows the command's IsGlobal setting, and the point
            // starts with a fixed pose literal.
            var helpPoint = new Variable()
            {
                Name = parameters.GetHelpPointName(),
                TypeName = "E6POS",
                IsGlobal = parameters.IsGlobal(),
                Value =
                    "{ X 666666.666, Y 66.6, Z 666.66, A 6.6, B 66.66, C 666.6, S 0, T 0, E1 0, E2 0, E3 0, E4 0, E5 0, E6 0 }"
            };
            variables.Insert(1, helpPoint);

            // Movement data is always local, whatever the command's global flag says. Only
            // CIRC_TYP, ORI_TYP, VEL and ACC come from the parameters; every other field of the
            // LDAT record is fixed.
            Variable movementData = new Variable();
            movementData.Name = parameters.GetMovementDataName();
            movementData.TypeName = "LDAT";
            movementData.IsGlobal = false;
            movementData.Value = "{APO_FAC 50.0, APO_DIST 500, AXIS_ACC 100.0, AXIS_VEL 100.0, CIRC_TYP " + parameters.GetCircType() + ", JERK_FAC 50.0, ORI_TYP " + parameters.GetOriType() + ", VEL " + parameters.GetVelocityAsString() + ", ACC " + parameters.GetAccelerationAsString() + ", GEAR_JERK 100, EXAX_IGN 0}";

            variables.Add(movementData);

            return variables;
        }

        protected override void GenerateFoldMovementPart(IDictionary<string, ICommandParameter> parameters, StringBuilder codeBuilder)
        {
            var isGlobal = parameters.IsGlobal();
            // Both point names go through GetPointName with the global flag, giving a header such
            // as ";FOLD CIRC <help> <point>".
            codeBuilder.AppendFormat(";FOLD {0} {1} {2}", Movement, GetPointName(parameters.GetHelpPointName(), isGlobal), GetPointName(parameters.GetPointName(), isGlobal));
        }

        protected override void GenerateMovement(IDictionary<string, ICommandParameter> parameters, StringBuilder codeBuilder)
        {
            // Unlike the fold header, the executable line uses the raw parameter names, for
            // example "CIRC HP1, P1". Blending text is appended to the same line, before the line
            // break, only when blending is enabled.
            codeBuilder.Append(Movement + " " + parameters.GetHelpPointName() + ", " + parameters.GetPointName());
            if(parameters.IsBlendingEnabled()) GenerateBlending(parameters, codeBuilder);
            codeBuilder.AppendLine();
        }

        protected override void GenerateParameters(IDictionary<string, ICommandParameter> parameters, StringBuilder codeBuilder)
        {
            var isGlobal = parameters.IsGlobal();
            // All the Append calls below build one ";Params" line of "; "-separated key=value
            // pairs, and the AppendLine after them ends it.
            codeBuilder.AppendLine(";FOLD Parameters ;%{h}");
            codeBuilder.Append(";Params IlfProvider=" + Provider);
            codeBuilder.Append($"; Landalia.IsGlobalPoint={isGlobal}");
            codeBuilder.Append("; Landalia.PointName=" + GetPointName(parameters.GetPointName(), isGlobal));
            codeBuilder.Append("; Landalia.HelpPointName=" + GetPointName(parameters.GetHelpPointName(), isGlobal));
            codeBuilder.Append($"; Landalia.BlendingEnabled={parameters.IsBlendingEnabled()}");
            codeBuilder.Append("; Landalia.MoveDataName=" + GetMovementDataDisplayName(parameters));
            codeBuilder.Append("; Landalia.VelocityPath=" + parameters.GetVelocityAsString());
            codeBuilder.Append($"; Landalia.CurrentCDSetIndex={parameters.GetCollisionDetectionSetNumber()}");
            codeBuilder.Append("; Landalia.MovementParameterFieldEnabled=True");
            codeBuilder.Append("; IlfCommand=" + Movement);
            codeBuilder.AppendLine();
            codeBuilder.AppendLine(";ENDFOLD");
        }

        protected override string GetMovementDataDisplayName(IDictionary<string, ICommandParameter> parameters)
        {
            var value = parameters.GetMovementDataName();
            // Drops one leading 'l' or 'L', so "LDAT1" is displayed as "DAT1". An empty name does
            // not match and is returned unchanged.
            if (value.StartsWith("l", StringComparison.InvariantCultureIgnoreCase))
            {
                value = value.Remove(0, 1);
            }
            return value;
        }

        protected override string GetVelocityUnit()
        {
            return "m/s";
        }
    }
}
