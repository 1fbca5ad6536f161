/*
 * Generates the SLIN linear spline motion. It relies on the shared spline generator for code and
 * fold text and adds only its own variable creation and motion sync access.
 */
using System.Collections.Generic;

namespace Landalia.TechnologyCore.CodeGenerators
{
    public class SLinCodeGenerator : SplineCodeGenerator, IMotionSync
    {
        public SLinCodeGenerator() : this(SplineParameterBuilder.ForSLinMovement().ToDictionary())
        {
        }
        public override string Movement { get; } = "SLIN";

        public SLinCodeGenerator(IDictionary<string, ICommandParameter> parameters) : base(parameters)
        {
        }
        protected override void CreateVariables(IVariableGenerationContext context)
        {
            // The point variable is always created; frame data is created only when standalone.
            context.CreatePointVariable();
            if (!RunsInsideBlock)
            {
                context.CreateFrameDataVariable();                
            }
            // Equivalent to: the movement data field is enabled, or the command runs standalone.
            if (RunsInsideBlock && MovementParameterFieldEnabled || !RunsInsideBlock)
            {
                context.CreateLDat();
            }
        }
        protected override bool IsCartesian() => true;

        public MotionSync MotionSync
        {
            get => GetParameterValue<MotionSync>(nameof(MotionSync), p => null);
            set => SetParameterValue(nameof(MotionSync), value);
        }
    }
}
