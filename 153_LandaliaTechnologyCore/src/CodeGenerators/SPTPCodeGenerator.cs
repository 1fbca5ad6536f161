/*
 * Generates SPTP spline motion code by specialising the shared spline generator. The motion counts
 * as joint (non-Cartesian), writes no orientation type into the fold text, and creates its own set
 * of data variables instead of the base ones.
 */
using System.Collections.Generic;
using BelneVel.Krl2.Annotations;

namespace Landalia.TechnologyCore.CodeGenerators
{
    public class SPtpCodeGenerator : SplineCodeGenerator
    {
        public override string Movement { get; } = "SPTP";

        public SPtpCodeGenerator(IDictionary<string, ICommandParameter> parameters)
            : base(parameters)
        {
        }

        /// <summary>
        /// Builds the default SPTP parameter set and passes it to the dictionary constructor.
        /// </summary>
        public SPtpCodeGenerator()
            : this(SplineParameterBuilder.ForSPtpMovement().ToDictionary())
        {
        }

        protected override void AppendOrientationTypeToFold(
            [NotNull] ICodeGenerationContext foldTextScope, 
            [NotNull] IDictionary<string, ICommandParameter> parameters)
        {
        }

        /// <summary>
        /// Replaces the base variable creation entirely, so the CIRC handling there never runs for
        /// this motion; a point variable is created in every case.
        /// </summary>
        protected override void CreateVariables(IVariableGenerationContext context)
        {
            context.CreatePointVariable();

            if (!RunsInsideBlock)
            {
                // Frame data is created only for a motion outside a spline block.
                context.CreateFrameDataVariable();
            }

            // This condition reduces to: outside a block, or inside one with the
            // movement-parameter field enabled.
            if ((RunsInsideBlock && MovementParameterFieldEnabled) || !RunsInsideBlock)
            {
                context.CreatePDat();
            }
        }

        /// <summary>
        /// Joint motion, so velocity comes from the PTP velocity parameter, and the fold uses the
        /// PTP unit.
        /// </summary>
        protected override bool IsCartesian()
        {
            return false;
        }
    }
}
