/*
 * Generates the SCIRC circular spline motion. The command line names a help point and an end
 * point, optionally followed by a circular angle, and a fold summary mirrors it, showing the angle
 * as ANGLE=n. It hooks into the shared spline generator by overriding its append steps and
 * registering scope callbacks. Extra system variable assignments ($CIRC_MODE, $CIRC_TYPE) are
 * inserted right after the assignments they follow. Point, help point and, depending on whether it
 * runs inside a spline block, frame data and movement data variables are created through the
 * variable context.
 */
using System;
using System.Collections.Generic;

namespace Landalia.TechnologyCore.CodeGenerators
{
    public class SCircCodeGenerator : SplineCodeGenerator, IMotionSync
    {
        /// <summary>
        /// Callbacks are keyed by scope path: the first writes a fixed global flag into the comment
        /// scope, and the second blanks the angle scope when no angle is set.
        /// </summary>
        public SCircCodeGenerator(IDictionary<string, ICommandParameter> parameters) : base(parameters)
        {
            RegisterCallback("content|parameters|comment|ilfprovider", AppendIsGlobal);
            RegisterCallback("content|parameters|comment|landalia.angle", HideAngle);
        }
        /// <summary>
        /// Default parameters come from the SCIRC preset of the spline parameter builder.
        /// </summary>
        public SCircCodeGenerator() : this(SplineParameterBuilder.ForSCircMovement().ToDictionary()) { }

        public override string Movement { get; } = "SCIRC";
               
        public MotionSync MotionSync
        {
            // The fallback delegate yields null, so a command without motion sync data reports
            // null.
            get => GetParameterValue<MotionSync>(nameof(MotionSync), p => null);
            set => SetParameterValue(nameof(MotionSync), value);
        }
        protected override void AppendAngleToFold(ICodeGenerationContext foldTextScope)
        {
            // With no angle, no angle scope is created at all; with 180, the fold gains "
            // ANGLE=180".
            int? angle = foldTextScope.Parameters.GetAngle();
            if (!angle.HasValue)
                return;
            using (ICodeGenerationContext scope = foldTextScope.CreateScope("angle"))
            {
                scope.AppendInScope("separator", " ");
                scope.AppendInScope("label", "ANGLE");
                scope.AppendInScope("equal", "=");
                scope.AppendInScope("value", angle.Value.ToString());
            }
        }

        protected override void AppendAssignment(IDictionary<string, ICommandParameter> parameters, ICodeGenerationContext context, string name, string value, bool isFirst)
        {

            // Writes the triggering assignment first and the circle mode right after it, reading
            // the movement data name from the context, e.g. "$CIRC_MODE = SCIRC_M(name)".
            void InsertCircMode()
            {
                base.AppendAssignment(parameters, context, name, value, isFirst);
                AppendAssignment(parameters, context, "$CIRC_MODE", "SCIRC_M(" + context.GetMovementDataName() + ")");
            }

            // Inside a spline block the circle mode follows $EX_AX_IGNORE; standalone it follows
            // $APO. Both names are compared ignoring case, so "$apo" also matches.
            bool CircModeRequired()
            {
                if (RunsInsideBlock)
                {
                    return string.Equals(name, "$EX_AX_IGNORE", StringComparison.InvariantCultureIgnoreCase);
                }
                return string.Equals(name, "$APO", StringComparison.InvariantCultureIgnoreCase);
            }            
                       
            if (CircModeRequired())
            {
                InsertCircMode();
                return;
            }           
            // The circle orientation type always comes right after the orientation type and is
            // built the same way from the movement data name.
            if (string.Equals(name, "$ORI_TYPE", StringComparison.InvariantCultureIgnoreCase))
            {
                base.AppendAssignment(parameters, context, name, value, isFirst);
                AppendAssignment(parameters, context, "$CIRC_TYPE", "SCIRC_TYP(" + context.GetMovementDataName() + ")");
                return;
            }            
            base.AppendAssignment(parameters, context, name, value, isFirst);
        }

        protected override void AppendMovementPart(ICodeGenerationContext context)
        {            
            // Builds "SCIRC help, point" and, only when an angle is set, appends ", CA n"; e.g.
            // angle 90 gives a trailing ", CA 90".
            context.AppendInScope("motion", Movement);
            using (ICodeGenerationContext scope = context.CreateScope("helpPoint"))
            {
                scope.AppendInScope("separator", " ");
                scope.AppendInScope("name", context.GetHelpPointVariableName());
            }
            using (ICodeGenerationContext scope = context.CreateScope("point"))
            {
                scope.AppendInScope("separator", ", ");
                scope.AppendInScope("name", context.GetPointVariableName());
            }
            int? angle = ParameterDictionary.GetAngle();
            if (angle.HasValue)
            {
                using (ICodeGenerationContext scope = context.CreateScope("angle"))
                {
                    scope.AppendInScope("comma", ", ");
                    scope.AppendInScope("keyword", "CA");
                    scope.AppendInScope("separator", " ");
                    scope.AppendInScope("value", angle.Value.ToString());
                }
            }           
        }
        protected override void AppendMovementPartToFold(ICodeGenerationContext context)
        {
            // Global points are wrapped in angle brackets, and a missing name becomes empty, so a
            // global point without a name shows as "<>".
            context.AppendInScope("motion", Movement);                    
            context.Append(" ");
            string helpPointName = context.Parameters.GetHelpPointName();
            context.AppendInScope("helpPoint", context.Parameters.IsGlobal() ? $"<{helpPointName ?? string.Empty}>" : helpPointName ?? string.Empty);            
            context.AppendInScope("sepatator", " ");
            string pointName = context.Parameters.GetPointName();
            context.AppendInScope("point", context.Parameters.IsGlobal() ? $"<{pointName ?? string.Empty}>" : pointName ?? string.Empty);            
        }

        protected override void AppendParameter(ICodeGenerationContext codeBuilder, IDictionary<string, ICommandParameter> parameters, string name, string value)
        {
            // The help point name is written directly after the point name, so both appear
            // together in the parameter list.
            base.AppendParameter(codeBuilder, parameters, name, value);
            if (string.Equals(name, "Landalia.PointName", StringComparison.InvariantCultureIgnoreCase))
            {
                base.AppendParameter(codeBuilder, parameters, "Landalia.HelpPointName", GetPointName(parameters.GetHelpPointName(), parameters.IsGlobal()));
            }
        }

        protected override void CreateVariables(IVariableGenerationContext context)
        {
            // The help point variable is created in every case because the SCIRC line always
            // references it.
            context.CreatePointVariable();
            context.CreateHelpPointVariable();
            // Frame data is created only for standalone use.
            if (!RunsInsideBlock)
            {
                context.CreateFrameDataVariable();
            }
            // Movement data is created when its field is enabled or when standalone, and is
            // initialised with circle mode settings.
            if (MovementParameterFieldEnabled || !RunsInsideBlock)
            {
                context.CreateLDat().InitCircMode();
            }
        }

        protected override bool IsCartesian() => true;

        /// <summary>
        /// The text is fixed and does not depend on the parameters.
        /// </summary>
        private void AppendIsGlobal(ICodeGenerationContext context)
        {
            context.Append("; Landalia.IsGlobalPoint=False");
        }

        private void HideAngle(ICodeGenerationContext angleScope)
        {
            if (ParameterDictionary.GetAngle() == null)
            {
                angleScope.Replace(string.Empty);
            }
        }
    }
}
