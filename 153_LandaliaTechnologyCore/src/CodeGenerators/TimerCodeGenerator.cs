/*
 * Generates KRL for timer commands, turning the action, number, value and flag parameters into
 * $TIMER and $TIMER_STOP assignments or a TimerAction call. The GenerateCode overrides first
 * decide between a single blending statement from GeneratePlainBlendingCode and a full fold that
 * the base class builds through the registered fold-text and content callbacks. TimerVersion
 * drives that choice: with TimerWithActionTimer any blending gives plain code, while the
 * timer-only mode also looks at the action and the reset flag. The content callback reuses
 * GeneratePlainBlendingCode, so both paths share the same statement rules.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using BelneVel.Krl2;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.DataModel;

namespace Landalia.TechnologyCore.CodeGenerators
{
    public class TimerCodeGenerator : ExtendableInlineFormCodeGenerator
    {
        public TimerCodeGenerator()
            : this(ParameterBuilder.ForTimer().ToDictionary())
        {
        }

        /// <summary>
        /// Selects the generation mode. Only the two-argument constructor sets it; otherwise it
        /// keeps the enum's default value.
        /// </summary>
        public TimerVersion TimerVersion { get; set; }

        public TimerCodeGenerator([NotNull] IDictionary<string, ICommandParameter> parameters)
            : base(parameters)
        {
            RegisterFoldTextCallback(GenerateFoldText);
            RegisterContentCallback(GenerateFoldContent);
        }

        /// <summary>
        /// Does not chain to the other constructor, so it registers both callbacks itself.
        /// </summary>
        public TimerCodeGenerator(IDictionary<string, ICommandParameter> parameterDictionary, TimerVersion timerVersion)
            : base(parameterDictionary)
        {
            TimerVersion = timerVersion;

            RegisterFoldTextCallback(GenerateFoldText);
            RegisterContentCallback(GenerateFoldContent);
        }

        /// <summary>
        /// Timer-only rule (&amp;&amp; binds before ||): with blending on, a plain statement is
        /// returned unless the reset flag is set or the action is #Timeout, but blending with
        /// #TimerStop is always plain. For example, blending with reset true and #TimerStart takes
        /// the fold, while blending with reset true and #TimerStop stays plain. These comparisons
        /// are case-sensitive, unlike those in GeneratePlainBlendingCode.
        /// </summary>
        private ICodeGeneratorResult GenerateCodeWithTimerOnly(Func<ICodeGeneratorResult> generateFold)
        {
            var blendingStop = GetTimerBlending() && GetTimerAction().Equals("#TimerStop");
            if (GetTimerBlending() && !GetTimerOnResetFlag() && !GetTimerAction().Equals("#Timeout") || blendingStop)
            {
                return GeneratePlainBlendingCode();
            }
            return generateFold();
        }

        /// <summary>
        /// Both GenerateCode overloads apply the same rule and differ only in which base overload
        /// builds the fold.
        /// </summary>
        public override ICodeGeneratorResult GenerateCode(ICodeGeneratorEnvironment environment)
        {
            if (TimerVersion.Equals(TimerVersion.TimerWithActionTimer))
            {
                if (GetTimerBlending())
                {
                    return GeneratePlainBlendingCode();
                }
                return base.GenerateCode(environment);
            }
            return GenerateCodeWithTimerOnly(() => base.GenerateCode(environment));
        }

        public override ICodeGeneratorResult GenerateCode()
        {
            if (TimerVersion.Equals(TimerVersion.TimerWithActionTimer))
            {
                if (GetTimerBlending())
                {
                    return GeneratePlainBlendingCode();
                }
                return base.GenerateCode();
            }
            return GenerateCodeWithTimerOnly(() => base.GenerateCode());
        }

        /// <summary>
        /// Ordered checks that give one statement. #TimerStart without reset gives '$TIMER_STOP[n]
        /// = FALSE', and #TimerStop with the off-expert flag gives TRUE. In timer-only mode, start,
        /// stop and timeout map to FALSE, TRUE and FALSE. For example, timer-only mode with
        /// #TimerStart, reset true and timer 2 yields '$TIMER_STOP[2] = FALSE'.
        /// </summary>
        public ICodeGeneratorResult GeneratePlainBlendingCode()
        {
            var value = GetTimerValue();
            var timerNumber = GetTimerNumber();
            var timerAction = GetTimerAction();
            var resetFlag = GetTimerOnResetFlag();
            var offExpertFlag = GetTimerOffExpertFlag();

            if ("#TimerStart".Equals(timerAction, StringComparison.InvariantCultureIgnoreCase) && !resetFlag)
            {
                return new CodeGeneratorResult($"$TIMER_STOP[{timerNumber}] = FALSE");
            }

            if ("#TimerStop".Equals(timerAction, StringComparison.InvariantCultureIgnoreCase) && offExpertFlag)
            {
                return new CodeGeneratorResult($"$TIMER_STOP[{timerNumber}] = TRUE");
            }

            // From here on, the action-timer version emits a call for every remaining action, for
            // example 'TimerAction(#TimerStop, 2, 10)' when the off-expert flag is false.
            if (TimerVersion.Equals(TimerVersion.TimerWithActionTimer))
            {
                return new CodeGeneratorResult($"TimerAction({timerAction}, {timerNumber}, {value})");
            }
            if ("#TimerStart".Equals(timerAction, StringComparison.InvariantCultureIgnoreCase))
            {
                return new CodeGeneratorResult($"$TIMER_STOP[{timerNumber}] = FALSE");
            }

            if ("#TimerStop".Equals(timerAction, StringComparison.InvariantCultureIgnoreCase))
            {
                return new CodeGeneratorResult($"$TIMER_STOP[{timerNumber}] = TRUE");
            }

            if ("#Timeout".Equals(timerAction, StringComparison.InvariantCultureIgnoreCase))
            {
                return new CodeGeneratorResult($"$TIMER_STOP[{timerNumber}] = FALSE");
            }

            // Reached only by actions other than start, stop and timeout, which are compared
            // ignoring case.
            return new CodeGeneratorResult($"TimerAction({timerAction}, {timerNumber}, {value})");
        }

        private void GenerateFoldContent(ICodeGenerationContext context)
        {
            // Non-blending folds begin with 'WAIT SEC 0' before the timer statements.
            if (!GetTimerBlending())
            {
                context.AppendLine("WAIT SEC 0");
            }

            // A timer-only start with reset also zeroes the timer before the start statement
            // appended below.
            if (TimerVersion.Equals(TimerVersion.TimerOnly) && GetTimerOnResetFlag() && GetTimerAction().Equals("#TimerStart"))
            {
                context.AppendLine($"$TIMER[{GetTimerNumber()}] = 0");
            }

            // A timer-only timeout loads the timer with TimerValue and starts it, for example
            // '$TIMER[1] = 500' and then '$TIMER_STOP[1] = FALSE'. Every other case appends the
            // single statement from GeneratePlainBlendingCode.
            if (TimerVersion.Equals(TimerVersion.TimerOnly) && GetTimerAction().Equals("#Timeout"))
            {
                context.AppendLine($"$TIMER[{GetTimerNumber()}] = {GetTimerValue()}");
                context.AppendLine($"$TIMER_STOP[{GetTimerNumber()}] = FALSE");
            }
            else
            {
                context.AppendLine(GeneratePlainBlendingCode().Code);
            }
        }

        private void GenerateFoldText(ICodeGenerationContext context)
        {
            context.Append($"TIMER {GetTimerNumber()}");

            // Compared in upper case, so the action's casing does not matter here. An unknown
            // action is echoed as given, and a timeout gives, for example, 'TIMER 3 TIMEOUT 500'.
            switch (GetTimerAction().ToUpperInvariant())
            {
                case "#TIMERSTART":
                    context.Append(" ON");
                    break;
                case "#TIMERSTOP":
                    context.Append(" OFF");
                    break;
                case "#TIMEOUT":
                    context.Append($" TIMEOUT {GetTimerValue()}");
                    break;
                default:
                    context.Append(" " + GetTimerAction());
                    break;
            }
        }

        private string GetTimerAction()
        {
            return GetParameterValue<string>("TimerAction");
        }

        private bool GetTimerBlending()
        {
            // Passes a fallback that yields true, unlike the other getters, which take the typed
            // parameter value.
            return GetParameterValue("TimerBlending", p => true);
        }

        private int GetTimerNumber()
        {
            return GetParameterValue<int>("TimerNumber");
        }

        private bool GetTimerOffExpertFlag()
        {
            return GetParameterValue<bool>("TimerOffExpertFlag");
        }

        private bool GetTimerOnResetFlag()
        {
            return GetParameterValue<bool>("TimerOnResetFlag");
        }

        private int GetTimerValue()
        {
            return GetParameterValue<int>("TimerValue");
        }
    }
}
