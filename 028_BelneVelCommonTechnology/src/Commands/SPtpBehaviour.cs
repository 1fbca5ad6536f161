/*
 * Generates code for an SPTP spline movement, building on the spline behaviour. It yields the base
 * variables and then a local PDAT record whose velocity comes from the parameters. The movement
 * line is the base movement part followed by a WITH clause of system-variable assignments. Each
 * assignment draws on either the frame data name or the movement data name. A parameters fold
 * records the form settings, and blending is always passed to GenerateBlending.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BelneVel.Common.Technology.Commands.Contracts;

namespace BelneVel.Common.Technology.Commands
{
    public class SPtpBehaviour : SplineBehaviour
    {
        public override string Movement { get; } = "SPTP";

        public override string Provider { get; } = "belnevel.basistech.inlineforms.movement.spline";

        /// <summary>
        /// Base variables come first, and the PDAT record is always last and always local. Apart
        /// from VEL, its fields are fixed.
        /// </summary>
        protected override IEnumerable<IVariable> CreateVariables(IDictionary<string, ICommandParameter> parameters)
        {
            foreach (IVariable variable in base.CreateVariables(parameters))
            {
                yield return variable;
            }

            yield return new Variable(){Name = parameters.GetMovementDataName(), TypeName = "PDAT", IsGlobal = false, Value = "{VEL " + parameters.GetVelocityAsString() + ",ACC 100.000,APO_DIST 500.000,APO_MODE #CDIS,GEAR_JERK 100.000,EXAX_IGN 0}"
                };
        }

        protected override void GenerateMovement(IDictionary<string, ICommandParameter> parameters, StringBuilder codeBuilder)
        {
            string block = parameters.GetFrameDataName();
            string movementDataName = parameters.GetMovementDataName();

            // The WITH clause must follow the movement part on the same line.
            AppendMovementPart(parameters, codeBuilder);

            codeBuilder.Append(" WITH ");
            // Only this first assignment passes true to AppendAssignment. The velocity is read
            // through GetVelocityAsString(1), whereas the PDAT record uses the overload without an
            // argument.
            AppendAssignment(parameters, codeBuilder, "$VEL_AXIS[1]", "SVEL_JOINT(" + parameters.GetVelocityAsString(1) + ")", true);
            // The tool, base, interpolation mode and load are all derived from the frame data
            // variable.
            AppendAssignment(parameters, codeBuilder, "$TOOL", "STOOL2(" + block + ")");
            AppendAssignment(parameters, codeBuilder, "$BASE", "SBASE(" + block + ".BASE_NO)");
            AppendAssignment(parameters, codeBuilder, "$IPO_MODE", "SIPO_MODE(" + block + ".IPO_FRAME)");
            AppendAssignment(parameters, codeBuilder, "$LOAD", "SLOAD(" + block + ".TOOL_NO)");
            // Acceleration, approximation and gear jerk are derived from the PDAT variable
            // declared in CreateVariables.
            AppendAssignment(parameters, codeBuilder, "$ACC_AXIS[1]", "SACC_JOINT(" + movementDataName + ")");
            AppendAssignment(parameters, codeBuilder, "$APO", "SAPO_PTP(" + movementDataName + ")");
            AppendAssignment(parameters, codeBuilder, "$GEAR_JERK[1]", "SGEAR_JERK(" + movementDataName + ")");
            // The collision-detection set number is inserted literally, for example
            // "USE_CM_PRO_VALUES(2)".
            AppendAssignment(parameters, codeBuilder, "$COLLMON_TOL_PRO[1]", string.Format("USE_CM_PRO_VALUES({0})", parameters.GetCollisionDetectionSetNumber()));

            // Unlike CIRC, this calls GenerateBlending without first checking IsBlendingEnabled.
            GenerateBlending(parameters, codeBuilder);

            codeBuilder.AppendLine();
        }

        protected override void GenerateParameters(IDictionary<string, ICommandParameter> parameters, StringBuilder codeBuilder)
        {
            var isGlobal = parameters.IsGlobal();
            codeBuilder.AppendLine(";FOLD Parameters ;%{h}");
            codeBuilder.Append(";Params IlfProvider=" + Provider);
            AppendParameter(codeBuilder, parameters, "Landalia.IsGlobalPoint", isGlobal.ToString());
            AppendParameter(codeBuilder, parameters, "Landalia.PointName", GetPointName(parameters.GetPointName(), isGlobal));
            AppendParameter(codeBuilder, parameters, "Landalia.BlendingEnabled", parameters.IsBlendingEnabled().ToString());
            AppendParameter(codeBuilder, parameters, "Landalia.MoveDataPtpName", GetMovementDataDisplayName(parameters));
            AppendParameter(codeBuilder, parameters, "Landalia.VelocityPtp", parameters.GetVelocityAsString());
            AppendParameter(codeBuilder, parameters, "Landalia.VelocityFieldEnabled", "True");
            AppendParameter(codeBuilder, parameters, "Landalia.ColDetectFieldEnabled", "True");
            AppendParameter(codeBuilder, parameters, "Landalia.CurrentCDSetIndex", parameters.GetCollisionDetectionSetNumber().ToString());
            AppendParameter(codeBuilder, parameters, "Landalia.MovementParameterFieldEnabled", "True");
            AppendParameter(codeBuilder, parameters, "IlfCommand", Movement);
            codeBuilder.AppendLine();
            codeBuilder.AppendLine(";ENDFOLD");
        }

        protected override string GetMovementDataDisplayName(IDictionary<string, ICommandParameter> parameters)
        {
            // The name is read directly under the key "MovementDataName", and one leading 'p' or
            // 'P' is dropped, so "PDAT3" is displayed as "DAT3".
            var value = parameters.GetValue<string>("MovementDataName");
            if (value.StartsWith("p", StringComparison.InvariantCultureIgnoreCase))
            {
                value = value.Remove(0, 1);
            }
            return value;
        }

        protected override string GetVelocityUnit()
        {
            // The SPTP velocity is expressed in percent, whereas CIRC uses m/s.
            return "%";
        }
    }
}
