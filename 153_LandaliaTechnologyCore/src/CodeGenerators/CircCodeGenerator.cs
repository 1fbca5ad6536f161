using System.Collections.Generic;

namespace Landalia.TechnologyCore.CodeGenerators
{
    /// <summary>
    /// Code generator for CIRC - Simultaneously moving to a destination point along a circular path.
    /// </summary>
    public class CircCodeGenerator : MotionCodeGenerator, IMotionSync
    {
        public override string Movement { get; } = "CIRC";

        /// <summary>
        /// Instantiates a new instance of the <see cref="CircCodeGenerator"/> class.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        public CircCodeGenerator(IDictionary<string, ICommandParameter> parameters) : base(parameters.EnsureCircParameters())
        {
            // The callback is keyed by the full scope path and matched ignoring case. It runs when
            // that scope closes.
            this.RegisterCallback("content|parameters|comment|ilfprovider", this.AppendIsGlobal);
        }

        /// <summary>
        /// Instantiates a new instance of the <see cref="CircCodeGenerator"/> class with a default parameter set.
        /// </summary>
        public CircCodeGenerator() : this(ParameterBuilder.ForCircMovement().ToDictionary())
        {            
        }

        /// <summary>
        /// Gets or sets the motion synchronization.
        /// </summary>
        public MotionSync MotionSync
        {
            get
            {
                return this.GetParameterValue<MotionSync>("MotionSync", c =>
                {
                    return null;
                });
            }
            set { this.SetParameterValue("MotionSync", value); }
        }

        protected override void AppendPoints(ICodeGenerationContext context)
        {
            // A null help point name is written as empty text so the name scope still exists.
            string pointName = context.Parameters.GetHelpPointName();
            // The help point is emitted before the base class appends its points, so it comes
            // first in the line.
            using (ICodeGenerationContext helpPointScope = context.CreateScope("helpPoint"))
            {
                helpPointScope.AppendInScope("separator", " ");
                helpPointScope.AppendInScope("name", pointName ?? "");
            }
            base.AppendPoints(context);
        }

        protected override void CreatePoints(ICodeGenerationContext motionScope)
        {
            // The help point variable and its comma come before the base class's points.
            using (ICodeGenerationContext helpPointScope = motionScope.CreateScope("helpPoint"))
            {
                helpPointScope.AppendInScope("separator", " ");
                helpPointScope.AppendInScope("variable", motionScope.GetHelpPointVariableName());
                helpPointScope.AppendInScope("colon", ",");
            }
            base.CreatePoints(motionScope);
        }

        private void AppendIsGlobal(ICodeGenerationContext context)
        {
            // Because this runs on close of the ilfprovider scope, the text ends up at the end of
            // that scope.
            context.Append("; Landalia.IsGlobalPoint=False");
        }
    }
}
