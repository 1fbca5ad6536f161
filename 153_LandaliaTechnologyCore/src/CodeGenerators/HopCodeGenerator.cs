/*
 * Generates a HOP motion by reusing MotionCodeGenerator's order of assignments, calls and motion
 * statement. It changes three steps: the BAS call becomes BAS(#FRAMES), the LDAT_ACT assignment is
 * dropped, and the motion line becomes a HopMove(...) call. The public constants name the
 * parameter keys used for hop settings.
 */
namespace Landalia.TechnologyCore.CodeGenerators
{
    using System.Collections.Generic;
    using Landalia.TechnologyCore.ParameterAttributes;

    public class HopCodeGenerator
          : MotionCodeGenerator
    {
        public HopCodeGenerator(IDictionary<string, ICommandParameter> parameters)
            : base(parameters)
        {
        }

        /// <summary>
        /// Default parameters come from ParameterBuilder.ForHopMovement with HopVersion.Hop; the
        /// base constructor then passes them through EnsurePointName.
        /// </summary>
        public HopCodeGenerator()
            : this(ParameterBuilder.ForHopMovement(HopVersion.Hop).ToDictionary())
        {
        }

        public const string HopDataIdentifier = "HopData";

        public const string HopDataNameIdentifier = "HopDataName";

        public const string MoveIndirectIdentifier = "HopMoveIndirect";

        public const string StartPositionApproximationIdentifier = "HopStartApproximation";

        public const string StartPositionHeightIdentifier = "HopStartHeight";

        public const string StartPositionVelocityIdentifier = "HopStartVelocity";

        public const string TargetParamsVisibleIdentifier = "HopTargetParamsVisible";

        public const string TargetPositionApproximationIdentifier = "HopTargetApproximation";

        public const string TargetPositionHeightIdentifier = "HopTargetHeight";

        public const string TargetPositionVelocityIdentifier = "HopTargetVelocity";

        /// <summary>
        /// MotionCodeGenerator's fold text reads this key through the dictionary indexer whenever
        /// Movement is "HOP", so a HOP parameter set must contain it.
        /// </summary>
        public const string VelocityIdentifier = "HopTransferVelocity";

        public const string TriggerDataNameIdentifier = "TriggerDataName";

        /// <summary>
        /// The value "HOP" is what makes the base fold text show Vel_Transfer and the hop data name
        /// instead of Vel and the movement data name.
        /// </summary>
        public override string Movement
        {
            get;
        } = "HOP";

        /// <summary>
        /// Unlike the base version, no velocity argument is passed; the emitted line is
        /// BAS(#FRAMES).
        /// </summary>
        protected override void CreateBasStatement(ICodeGenerationContext context, ICodeGenerationContext callsScope)
        {
            using (var basScope = callsScope.CreateScope("bas"))
            {
                basScope.AppendInScope("name", "BAS");
                basScope.Append("(");
                basScope.AppendInScope("command", "#FRAMES");
                basScope.AppendLine(")");
            }
        }

        protected override void CreateMotionStatement(ICodeGenerationContext context)
        {
            using (var motionScope = context.CreateScope("motion"))
            {
                motionScope.AppendInScope("name", "HopMove");
                motionScope.Append("(");
                motionScope.AppendInScope("startpos", "$POS_ACT");
                motionScope.Append(", ");
                motionScope.AppendInScope("targetpos", context.GetPointVariableName());
                motionScope.Append(", ");
                motionScope.AppendInScope("transfervelocity", context.Parameters.GetTransferVelocityAsString(1));
                motionScope.Append(", ");
                motionScope.AppendInScope("hopdataname", context.GetHopDataName());
                motionScope.Append(", ");
                // Only an explicit true yields TRUE; false or no value yields FALSE.
                motionScope.AppendInScope("moveindirect", context.Parameters.GetHopMoveIndirect() == true ? "TRUE" : "FALSE");
                motionScope.Append(", ");
                // The transfer type is "H" followed by the point name, e.g. point P3 gives HP3.
                motionScope.AppendInScope("tranfsfertype", "H" + context.Parameters.GetPointName());
                motionScope.Append(")");
                motionScope.AppendLine();
            }
        }

        /// <summary>
        /// FDAT_ACT is still assigned before the HopMove call, while LDAT_ACT is left out.
        /// </summary>
        protected override IEnumerable<KeyValuePair<string, string>> GetAssignments(ICodeGenerationContext context)
        {
            yield return new KeyValuePair<string, string>("$BWDSTART", "FALSE");
            yield return new KeyValuePair<string, string>("FDAT_ACT", context.GetFrameDataName());
        }

        /// <summary>
        /// Replaces the base variable set, so InsideSplineBlock is not set and CreateVariablesFor
        /// is not called. Point, frame data, hop data and transferred-type variables are created
        /// instead.
        /// </summary>
        protected override void CreateVariables(IVariableGenerationContext context)
        {
            context.CreatePointVariable();
            context.CreateFrameDataVariable();
            context.CreateHDat();
            context.CreateTransferredTypeVariable();
        }
    }
}
