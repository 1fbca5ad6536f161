/*
 * Generates a HOP motion variant that carries spline triggers. Content still follows
 * MotionCodeGenerator's order of assignments, then calls, then motion, but the calls omit BAS. The
 * motion part becomes a HopMove call with base and frame data arguments, followed by the trigger
 * lines, a LIN to the point and a SetDefaultValues() call. Only $BWDSTART is assigned, because the
 * frame data name is passed to HopMove directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Landalia.TechnologyCore.CodeGenerators
{
    public class HopWithTriggersCodeGenerator
          : MotionCodeGenerator
    {
        public HopWithTriggersCodeGenerator(IDictionary<string, ICommandParameter> parameters)
            : base(parameters)
        {
        }

        /// <summary>
        /// Default parameters come from ParameterBuilder.ForHopMovement with
        /// HopVersion.HopWithTriggers, which is the only difference from HopCodeGenerator's default
        /// constructor.
        /// </summary>
        public HopWithTriggersCodeGenerator()
            : this(ParameterBuilder.ForHopMovement(HopVersion.HopWithTriggers).ToDictionary())
        {
        }

        public override string Movement
        {
            get;
        } = "HOP";

        /// <summary>
        /// Read/write view of the "Triggers" parameter with null as the fallback value; the
        /// triggers that get emitted come from context.GetSplineTriggers(), not from this property.
        /// </summary>
        public SplineTriggers SplineTriggers
        {
            get
            {
                return this.GetParameterValue("Triggers", p => (SplineTriggers)null);
            }
            set
            {
                this.SetParameterValue("Triggers", value);
            }
        }

        /// <summary>
        /// The empty override leaves the calls scope with only SET_CD_PARAMS and any motion sync
        /// command.
        /// </summary>
        protected override void CreateBasStatement(ICodeGenerationContext context, ICodeGenerationContext callsScope)
        {
            // Not used
        }

        protected override void CreateMotionStatement(ICodeGenerationContext context)
        {
            using (var motionScope = context.CreateScope("hopmove"))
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
                motionScope.AppendInScope("moveindirect", context.Parameters.GetHopMoveIndirect() == true ? "TRUE" : "FALSE");
                motionScope.Append(", ");
                motionScope.AppendInScope("tranfsfertype", "H" + context.Parameters.GetPointName());
                motionScope.Append(", ");
                // Compared with HopCodeGenerator, HopMove gets two extra arguments: $BASE_C and
                // the frame data name.
                motionScope.AppendInScope("base", "$BASE_C");
                motionScope.Append(", ");
                motionScope.AppendInScope("fdat", context.GetFrameDataName());
                motionScope.Append(")");
                motionScope.AppendLine();
            }

            // Triggers are emitted after HopMove and before the LIN line.
            this.CreateTriggers(context);

            using (var motionScope = context.CreateScope("motion"))
            {
                // The motion type is fixed to LIN here, while Movement stays "HOP" for the fold
                // text. No blending scope is added, unlike the base motion statement.
                motionScope.AppendInScope("type", "LIN");
                this.CreatePoints(motionScope);
                motionScope.AppendInScope("newline", Environment.NewLine);
            }

            // reset of default values
            using (var motionScope = context.CreateScope("setdefaultvalues"))
            {
                motionScope.AppendInScope("name", "SetDefaultValues");
                motionScope.Append("(");
                motionScope.Append(")");
                motionScope.AppendLine();
            }
        }

        protected override void CreateVariables(IVariableGenerationContext context)
        {
            context.CreatePointVariable();
            context.CreateFrameDataVariable();
            context.CreateHDat();
            context.CreateTransferredTypeVariable();
        }

        protected override IEnumerable<KeyValuePair<string, string>> GetAssignments(ICodeGenerationContext context)
        {
            yield return new KeyValuePair<string, string>("$BWDSTART", "FALSE");
        }

        /// <summary>
        /// A parameter owned by a SplineTrigger is judged by that trigger; any other parameter is
        /// enabled only when its value is non-null.
        /// </summary>
        protected override bool IsParameterEnabled(ICommandParameter parameter)
        {
            if (parameter.Container is SplineTrigger splineTrigger)
            {
                return splineTrigger.IsParameterEnabled(parameter);
            }
            return (parameter.Value is not null);
        }

        private void CreateTriggers(ICodeGenerationContext context)
        {
            // Materialized once, so the empty check and the loop see the same sequence.
            SplineTrigger[] triggers = context.GetSplineTriggers().ToArray();
            // With no triggers, no "triggers" scope is created at all.
            if (triggers.Length == 0)
            {
                return;
            }

            using (var triggersScope = context.CreateScope("triggers"))
            {
                // Child scopes are numbered from 1: trigger1, trigger2, and so on.
                var index = 1;
                foreach (var trigger in triggers)
                {
                    using (var triggerScope = triggersScope.CreateScope(string.Format("trigger{0}", index)))
                    {
                        trigger.AppendTrigger(triggerScope);
                    }
                    ++index;
                }
            }
        }
    }
}
