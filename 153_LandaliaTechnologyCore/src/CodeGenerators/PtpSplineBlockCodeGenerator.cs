/*
 * Generates a PTP spline block through SplineBlockCodeGeneratorBase. It supplies the motion
 * keyword PTP_SPLINE, the fold label "PTP SPLINE", a fold velocity segment and a fixed
 * fold-parameter text. It also supplies the list of system-variable assignments for the block,
 * most of them built from the spline point name or the movement data name.
 */
using System.Collections.Generic;

namespace Landalia.TechnologyCore.CodeGenerators
{
    public class PtpSplineBlockCodeGenerator : SplineBlockCodeGeneratorBase
    {
        public PtpSplineBlockCodeGenerator(IDictionary<string, ICommandParameter> parameters)
            : base(parameters)
        {
            RegisterCallback("fold|parameters", GenerateFoldParameters);
        }

        public PtpSplineBlockCodeGenerator()
            : this(SplineParameterBuilder.ForPtpSplineBlock().ToDictionary())
        {
        }

        protected override void AppendAssignments(ICodeGenerationContext context)
        {
            string splinePointName = context.Parameters.GetSplineBlockPointName();
            string movementDataName = context.GetMovementDataName();

            // A velocity of 100 is supplied as fallback for axis 1. This call passes an explicit
            // null as the last argument, where the later calls leave it out.
            AppendAssignment(context, "$VEL_AXIS[1]",
                "SVEL_JOINT(" + ParameterDictionary.GetPtpVelocityAsString(1, () => 100d) + ")", null);
            // Tool, IPO mode and load all read from the name formed by prefixing F to the spline
            // point name; point P1 gives STOOL2(FP1).
            AppendAssignment(context, "$TOOL", "STOOL2(F" + splinePointName + ")");
            // The base value comes from ComputeBaseValue instead of the F-prefix pattern used by
            // the other assignments.
            AppendAssignment(context, "$BASE", ComputeBaseValue(splinePointName));
            AppendAssignment(context, "$IPO_MODE",
                "SIPO_MODE(F" + splinePointName + ".IPO_FRAME)");
            AppendAssignment(context, "$LOAD",
                "SLOAD(F" + splinePointName + ".TOOL_NO)");
            // Acceleration, approximation and jerk are all derived from the movement data name
            // read from the context.
            AppendAssignment(context, "$ACC_AXIS[1]",
                "SACC_JOINT(" + movementDataName + ")");
            AppendAssignment(context, "$APO", "SAPO_PTP(" + movementDataName + ")");
            AppendAssignment(context, "$GEAR_JERK[1]",
                "SGEAR_JERK(" + movementDataName + ")");
            AppendAssignment(context, "$COLLMON_TOL_PRO[1]",
                "USE_CM_PRO_VALUES(0)");
        }

        protected override string GetMotion() => "PTP_SPLINE";

        /// <summary>
        /// This override reads the name from the parameter dictionary, whereas AppendAssignments
        /// takes it from the context.
        /// </summary>
        protected override string GetMovementDataName()
        {
            return ParameterDictionary.GetMovementDataName();
        }

        protected override void AppendVelocityToFold(ICodeGenerationContext foldTextScope)
        {
            using (var velocity = foldTextScope.CreateScope("velocity"))
            {
                velocity.AppendInScope("separator", " ");
                velocity.AppendInScope("label", "Vel");
                velocity.AppendInScope("equal", "=");
                velocity.AppendInScope("value", ParameterDictionary.GetPtpVelocityAsString(() => 100d));
                // The indexer has no fallback: without a "PtpVelocity" entry it throws
                // KeyNotFoundException, unlike the value above, which defaults to 100.
                velocity.AppendInScope("unit", " " + ParameterDictionary["PtpVelocity"].GetUnit());
            }
        }

        protected override string GetMotionForFold()
        {
            return "PTP SPLINE";
        }

        private void GenerateFoldParameters(ICodeGenerationContext context)
        {
            // The whole fold-parameter scope is replaced by this fixed text.
            context.Replace(" ;%{P} %CSPTP_PARENT");
        }
    }
}
