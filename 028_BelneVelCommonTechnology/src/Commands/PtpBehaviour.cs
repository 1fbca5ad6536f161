/*
 * Point-to-point variant of MovementBehaviour, using the PTP keyword, a percent velocity and PDAT
 * movement data. Beyond the base steps it writes a hidden Parameters fold listing the form values.
 * It switches the setup statements to PDAT_ACT and #PTP_PARAMS and always writes C_DIS as the
 * blending suffix. It also declares a third variable for the movement data.
 */
namespace BelneVel.Common.Technology.Commands
{
    using System.Collections.Generic;
    using System.Text;

    using BelneVel.Common.Technology.Commands.Contracts;

    public class PtpBehaviour : MovementBehaviour
    {
        public PtpBehaviour(IEnumerable<ICommandParameterDescription> parameters)
            : base(parameters)
        {
        }

        /// <summary>
        /// The default parameter set comes from ParameterBuilder.ForPtpMovement, which advances the
        /// shared point and movement-data counters on each construction.
        /// </summary>
        public PtpBehaviour()
            : this(ParameterBuilder.ForPtpMovement())
        {
        }

        public override string Movement { get; } = "PTP";

        public override string Provider { get; } = "belnevel.basistech.inlineforms.movement.old";

        /// <summary>
        /// Declares point, movement data and frame data, in that order. The PDAT entry is always
        /// local, whatever IsGlobal says, and embeds the velocity string between a fixed APO_DIST
        /// 500 and ACC 100.
        /// </summary>
        protected override IEnumerable<IVariable> CreateVariables(IDictionary<string, ICommandParameter> parameters)
        {
            yield return new Variable
                         {
                             Name = parameters.GetPointName(),
                             TypeName = "E6POS",
                             IsGlobal = parameters.IsGlobal(),
                             Value = "{ X 666666.666, Y 66.6, Z 666.66, A 6.6, B 66.66, C 666.6, S 0, T 0, E1 0, E2 0, E3 0, E4 0, E5 0, E6 0 }"
                         };

            yield return new Variable
                         {
                             Name = parameters.GetMovementDataName(),
                             TypeName = "PDAT",
                             IsGlobal = false,
                             Value = "{APO_MODE #CDIS,APO_DIST 500,VEL " + parameters.GetVelocityAsString()
                                     + ",ACC 100,GEAR_JERK 100,EXAX_IGN 0}"
                         };

            yield return new Variable
                         {
                             Name = parameters.GetFrameDataName(),
                             TypeName = "FDAT",
                             IsGlobal = parameters.IsGlobal(),
                             Value = " {BASE_NO " + parameters.GetBaseIndex() + ",TOOL_NO " + parameters.GetToolIndex()
                                     + ",IPO_FRAME #BASE,POINT2[] \" \"}"
                         };
        }

        /// <summary>
        /// Ignores APX and always appends C_DIS; GenerateMovement calls it only when blending is
        /// enabled.
        /// </summary>
        protected override void GenerateBlending(IDictionary<string, ICommandParameter> parameters, StringBuilder codeBuilder)
        {
            codeBuilder.Append(" C_DIS");
        }

        /// <summary>
        /// Writes a fold opened with ;%{h} that holds one ;Params line of key=value pairs separated
        /// by "; ", ending in IlfCommand=PTP. Point and movement data appear by display name,
        /// without prefixes. Booleans come from bool.ToString, so they read True or False.
        /// </summary>
        protected override void GenerateParameters(IDictionary<string, ICommandParameter> parameters, StringBuilder codeBuilder)
        {
            var isGlobalPoint = parameters.IsGlobal();
            codeBuilder.AppendLine(";FOLD Parameters ;%{h}");
            codeBuilder.Append(";Params IlfProvider=" + this.Provider);
            codeBuilder.Append($"; Landalia.IsGlobalPoint={isGlobalPoint}");
            codeBuilder.Append("; Landalia.PointName=" + this.GetPointDisplayName(parameters.GetPointName()));
            codeBuilder.Append($"; Landalia.BlendingEnabled={parameters.IsBlendingEnabled()}");
            codeBuilder.Append("; Landalia.MoveDataPtpName=" + this.GetMovementDataDisplayName(parameters));
            codeBuilder.Append("; Landalia.VelocityPtp=" + parameters.GetVelocityAsString());
            codeBuilder.Append($"; Landalia.CurrentCDSetIndex={parameters.GetCollisionDetectionSetNumber()}");
            codeBuilder.Append("; Landalia.MovementParameterFieldEnabled=True");
            codeBuilder.Append("; IlfCommand=" + this.Movement);
            codeBuilder.AppendLine();
            codeBuilder.AppendLine(";ENDFOLD");
        }

        /// <summary>
        /// PTP form of the base statements: PDAT_ACT instead of LDAT_ACT and #PTP_PARAMS instead of
        /// #CP_PARAMS. SET_CD_PARAMS is still written even for set 0.
        /// </summary>
        protected override void GenerateStatements(IDictionary<string, ICommandParameter> parameters, StringBuilder codeBuilder)
        {
            codeBuilder.AppendLine("$BWDSTART = FALSE");
            codeBuilder.AppendLine("PDAT_ACT = " + parameters.GetMovementDataName());
            codeBuilder.AppendLine("FDAT_ACT = " + parameters.GetFrameDataName());
            codeBuilder.AppendLine("BAS(#PTP_PARAMS, " + parameters.GetVelocityAsString(1) + ")");

            var cdNumber = parameters.GetCollisionDetectionSetNumber();
            codeBuilder.AppendLine($"SET_CD_PARAMS ({cdNumber})");
        }

        /// <summary>
        /// Strips one leading p in any case, so the default PPDAT4 becomes PDAT4; a name without it
        /// is returned unchanged.
        /// </summary>
        protected override string GetMovementDataDisplayName(IDictionary<string, ICommandParameter> parameters)
        {
            var mdName = parameters.GetMovementDataName();
            if (mdName.StartsWith("p", System.StringComparison.InvariantCultureIgnoreCase))
            {
                mdName = mdName.Remove(0, 1);
            }

            return mdName;
        }

        /// <summary>
        /// Matches the % unit given by AddPtpVelocity.
        /// </summary>
        protected override string GetVelocityUnit()
        {
            return "%";
        }
    }
}
