/*
 * Generates an SPL spline segment, which exists only inside a spline block. Tool, base and
 * blending are left out of its output. The velocity, movement data and collision detection parts
 * appear only when their fields are enabled, both in the fold text and in which parameters count
 * as enabled.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Landalia.TechnologyCore.CodeGenerators
{

    public class SplCodeGenerator : SplineCodeGenerator, IMotionSync
    {
        public SplCodeGenerator() : this(SplineParameterBuilder.ForSplMovement().ToDictionary()) { }
        public override string Movement { get; } = "SPL";

        public SplCodeGenerator(IDictionary<string, ICommandParameter> parameters) : base(parameters)
        {
        }

        /// <summary>
        /// Fixed to true, whatever value the owning block assigns.
        /// </summary>
        public override bool RunsInsideBlock => true;

        public override ICodeGeneratorResult GenerateCode(ICodeGeneratorEnvironment environment)
        {
            // Generation is refused with InvalidOperationException whenever the command does not
            // report running inside a spline block.
            if (!RunsInsideBlock)
                throw new InvalidOperationException($"A {nameof(SplCodeGenerator)} can only run inside a spline block.");

            return base.GenerateCode(environment);
        }

        protected override void AppendBaseToFold(IDictionary<string, ICommandParameter> parameters, ICodeGenerationContext context)
        {
            //base is not used for SPL command
        }

        protected override void AppendBlending(ICodeGenerationContext context)
        {
            //not used in splines
        }
        protected override void AppendFoldMovementData(ICodeGenerationContext foldTextScope)
        {
            // Movement data appears in the fold only when its field is enabled, matching
            // CreateVariables, which creates the movement data variable under the same condition.
            if (MovementParameterFieldEnabled)
            {
                base.AppendFoldMovementData(foldTextScope);
            }
        }
        protected override void AppendToolToFold(IDictionary<string, ICommandParameter> parameters, ICodeGenerationContext context)
        {
            //not used for SPL
        }

        protected override void AppendVelocityToFold(ICodeGenerationContext foldTextScope)
        {
            // Velocity appears in the fold only when its field is enabled, the same flag that
            // decides whether PathVelocity counts as enabled.
            if (VelocityFieldEnabled)
            {
                base.AppendVelocityToFold(foldTextScope);
            }
        }
        protected override void CreateVariables(IVariableGenerationContext context)
        {
            context.CreatePointVariable();
            if (MovementParameterFieldEnabled)
            {
                context.CreateLDat();
            }
        }

        protected override bool IsCartesian() => true;

        /// <summary>
        /// Names are compared ordinally and case-sensitively. The sync list is never enabled here,
        /// and names not listed fall back to the base rule.
        /// </summary>
        protected override bool IsParameterEnabled(ICommandParameter parameter)
        {
            if (string.Equals(parameter.Name, "MovementDataName"))
            {
                return MovementParameterFieldEnabled;
            }
            if (string.Equals(parameter.Name, "PathVelocity"))
            {
                return VelocityFieldEnabled;
            }
            if (string.Equals(parameter.Name, "CollisionDetectionSetNumber"))
            {
                return CollisionDetectionFieldEnabled;
            }
            if (String.Equals(parameter.Name, "SyncList"))
            {
                return false;
            }
            return base.IsParameterEnabled(parameter);
        }

        public MotionSync MotionSync
        {
            get => GetParameterValue<MotionSync>(nameof(MotionSync), p => null);
            set => SetParameterValue(nameof(MotionSync), value);
        }
    }
}
