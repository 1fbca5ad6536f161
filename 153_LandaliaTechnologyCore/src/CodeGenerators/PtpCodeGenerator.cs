/*
 * Generates PTP motions on top of MotionCodeGenerator. It names the movement "PTP" and fills in
 * missing PTP parameters before the base constructor runs. It also forces the command parameter to
 * #PTP_PARAMS, chooses between C_Apx and C_Dis blending, and supplies three assignments.
 */
using System.Collections.Generic;

namespace Landalia.TechnologyCore.CodeGenerators
{
    public class PtpCodeGenerator : MotionCodeGenerator
    {
        public override string Movement { get; } = "PTP";

        public PtpCodeGenerator(IDictionary<string, ICommandParameter> parameters)
            : base(parameters.EnsurePtpParameters())
        {
            // This callback replaces whatever is generated at this scope path with the fixed text
            // #PTP_PARAMS.
            RegisterCallback("content|calls|bas|parameters|command", c => { c.Replace("#PTP_PARAMS"); });
        }

        public PtpCodeGenerator()
            : this(ParameterBuilder.ForPtpMovement().ToDictionary())
        {
        }

        protected override void GenerateBlendingParameters(ICodeGenerationContext blendingScope)
        {
            using (var param = blendingScope.CreateScope("firstBlendingParameter"))
            {
                param.AppendInScope("separator", " ");
                param.AppendInScope("value",
                    blendingScope.Parameters.IsApxEnabled() ? "C_Apx" : "C_Dis");
            }
        }

        protected override IEnumerable<KeyValuePair<string, string>> GetAssignments(ICodeGenerationContext context)
        {
            // The assignments are yielded in the order $BWDSTART, PDAT_ACT, FDAT_ACT.
            yield return new KeyValuePair<string, string>("$BWDSTART", "FALSE");
            yield return new KeyValuePair<string, string>("PDAT_ACT", context.GetMovementDataName());
            yield return new KeyValuePair<string, string>("FDAT_ACT", context.GetFrameDataName());
        }
    }
}
