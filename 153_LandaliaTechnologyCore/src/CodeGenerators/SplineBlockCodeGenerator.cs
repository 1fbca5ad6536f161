/*
 * Concrete spline block generator. It writes SPLINE as the motion in both the code and the fold,
 * reads the movement data name from its own parameters and exposes motion sync. It also overwrites
 * the fold parameters scope with a fixed marker text.
 */
namespace Landalia.TechnologyCore.CodeGenerators
{
    using System;
    using System.Collections.Generic;

    public class SplineBlockCodeGenerator : SplineBlockCodeGeneratorBase, IMotionSync
    {
        public SplineBlockCodeGenerator(IDictionary<string, ICommandParameter> parameters, ITpBasisConfiguration configuration) :
            base(parameters)
        {
            // Registers the callback that overwrites the fold parameters scope, as the other
            // constructor does.
            RegisterCallback("fold|parameters", GenerateFoldParameters);
        }

        public SplineBlockCodeGenerator(IDictionary<string, ICommandParameter> parameters): base(parameters)
        {
            RegisterCallback("fold|parameters", GenerateFoldParameters);
        }

        public SplineBlockCodeGenerator() : this(SplineParameterBuilder.ForSplineBlock().ToDictionary())
        {
        }

        protected override string GetMotion()
        {
            return "SPLINE";
        }
        
        protected sealed override string GetMotionForFold() => "SPLINE";

        protected override string GetMovementDataName()
        {
            return ParameterDictionary.GetMovementDataName();
        }
        
        public MotionSync MotionSync
        {
            get => GetParameterValue<MotionSync>(nameof(MotionSync), p => null);
            set => SetParameterValue(nameof(MotionSync), value);
        }

        private void GenerateFoldParameters(ICodeGenerationContext context)
        {
            // Replace discards whatever the scope held and puts this fixed text in its place.
            context.Replace(" ;%{P} %CSPL_PARENT");
        }
    }
}
