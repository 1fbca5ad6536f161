using System;
using System.Collections.Generic;
using System.Linq;
using Landalia.TechnologyCore.CodeGenerators;

namespace Landalia.TechnologyCore
{
    /// <summary>
    /// Parameter container for spline trigger commands.
    /// </summary>
    public class SplineTrigger : CloneableParameterContainer<SplineTrigger>
    {
        /// <summary> The display names of the paramaters which are relevant for all trigger types. </summary>
        private static readonly string[] DefaultParameters = new[]
        {
            "TriggerName",
            "TriggerPath",
            "TriggerDelay",
            "TriggerOnStart",
            "TriggerType",
        };

        /// <summary> The display names of the additional parameters per trigger type. </summary>
        private static readonly Dictionary<string, HashSet<string>> UsedParameters = new Dictionary<string, HashSet<string>>(StringComparer.OrdinalIgnoreCase)
        {
            { "OUT", CreateHashSet("TriggerChannel", "TriggerState") },
            { "ASSIGNMENT", CreateHashSet("TriggerAssignmentVariable", "TriggerAssignmentValue") },
            { "CALL", CreateHashSet("CallMethod", "TriggerPrio") },
            { "PULSE", CreateHashSet("TriggerChannel", "TriggerState", "TriggerPulseTime") },
        };

        /// <summary>
        /// Initializes a new instance of the <see cref="SplineTrigger"/> class.
        /// </summary>
        public SplineTrigger()
            : base(CreateParameters(), enableRaisingEvents: true)
        {
            // Runs once at construction so the initial visibilities match the default type OUT;
            // after that only a change of TriggerType updates them.
            UpdateParameterVisibility();
        }

        /// <summary> Gets or sets the trigger assignment value. </summary>
        public string AssignmentValue
        {
            // The lambdas passed as the second argument supply defaults, presumably used when the
            // parameter has no value yet. Each key must match a name in UsedParameters, or the
            // matching field is hidden for every trigger type.
            get { return this.GetParameterValue("TriggerAssignmentValue", p => "False"); }
            set { this.SetParameterValue("TriggerAssignmentValue", value); }
        }

        /// <summary> Gets or sets the trigger assignment variable. </summary>
        public string AssignmentVariable
        {
            get { return this.GetParameterValue("TriggerAssignmentVariable", p => "MyVar"); }
            set { this.SetParameterValue("TriggerAssignmentVariable", value); }
        }

        /// <summary> Gets or sets the trigger call method. </summary>
        public string Call
        {
            get { return this.GetParameterValue("CallMethod", p => "NoFunc()"); }
            set { this.SetParameterValue("CallMethod", value); }
        }

        /// <summary> Gets or sets the trigger channel. </summary>
        public int Channel
        {
            get { return this.GetParameterValue("TriggerChannel", p => 1); }
            set { this.SetParameterValue("TriggerChannel", value); }
        }

        /// <summary> Gets or sets the delay. </summary>
        public int Delay
        {
            get { return this.GetParameterValue("TriggerDelay", p => 0); }
            set { this.SetParameterValue("TriggerDelay", value); }
        }

        /// <summary> Gets or sets a value indicating on start. </summary>
        public bool OnStart
        {
            get { return this.GetParameterValue("TriggerOnStart", p => false); }
            set { this.SetParameterValue("TriggerOnStart", value); }
        }

        /// <summary> Gets or sets the path. </summary>
        public int Path
        {
            get { return this.GetParameterValue("TriggerPath", p => 0); }
            set { this.SetParameterValue("TriggerPath", value); }
        }

        /// <summary> Gets or sets the trigger priority. </summary>
        public int Priority
        {
            // A priority of -1 is written as PRIO=-1 when the type is CALL.
            get { return this.GetParameterValue("TriggerPrio", p => -1); }
            set { this.SetParameterValue("TriggerPrio", value); }
        }

        /// <summary> Gets or sets the duration of the pulse. </summary>
        public int PulseTime
        {
            // Pulse time is kept as an integer; AppendTriggerPulse divides it by 1000, so the
            // default 100 is written as 0.1.
            get { return this.GetParameterValue("TriggerPulseTime", p => 100); }
            set { this.SetParameterValue("TriggerPulseTime", value); }
        }

        /// <summary> Gets or sets a value indicating the trigger state. </summary>
        public bool State
        {
            get { return this.GetParameterValue("TriggerState", p => false); }
            set { this.SetParameterValue("TriggerState", value); }
        }

        /// <summary> Gets or sets the trigger type. </summary>
        public string Type
        {
            // Type is matched case-insensitively everywhere, so "out" and "OUT" behave the same.
            // An unknown type writes no action and leaves every parameter enabled.
            get { return this.GetParameterValue("TriggerType", p => "OUT"); }
            set { this.SetParameterValue("TriggerType", value); }
        }

        /// <summary>
        /// Generates the trigger code.
        /// </summary>
        /// <param name="triggerScope">The trigger scope.</param>
        public virtual void AppendTrigger(ICodeGenerationContext triggerScope)
        {
            if (triggerScope == null)
            {
                throw new ArgumentNullException(nameof(triggerScope));
            }

            // The order of the scopes below sets the emitted order, for example "TRIGGER WHEN
            // PATH=0 DELAY=0 DO $OUT[1]=False". Each part sits in its own named scope, and the
            // separators are part of the scope that follows them.
            triggerScope.AppendInScope("keyword", "TRIGGER WHEN ");

            using (var scope = triggerScope.CreateScope("path"))
            {
                scope.AppendInScope("keyword", "PATH");
                scope.AppendInScope("equal", "=");
                scope.AppendInScope("value", Path.ToString());
            }

            // ONSTART is written only when set, and it goes between PATH and DELAY.
            if (OnStart)
            {
                using (var scope = triggerScope.CreateScope("onstart"))
                {
                    scope.AppendInScope("separator", " ");
                    scope.AppendInScope("value", "ONSTART");
                }
            }

            using (var scope = triggerScope.CreateScope("delay"))
            {
                scope.AppendInScope("separator", " ");
                scope.AppendInScope("keyword", "DELAY");
                scope.AppendInScope("equal", "=");
                scope.AppendInScope("value", Delay.ToString());
            }

            using (var scope = triggerScope.CreateScope("do"))
            {
                scope.AppendInScope("separator", " ");
                scope.AppendInScope("keyword", "DO");
            }

            // The action is appended after DO. If the type matches nothing, the line ends at "DO".
            AppendTriggerAction(triggerScope);

            // Every trigger ends its own line, so several triggers can be written one after
            // another into the same context.
            triggerScope.AppendLine();
        }

        /// <summary>
        /// Determines whether the given parameter is enabled with respect to the
        /// current trigger type.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        /// <returns><c>true</c> if the parameter is relevant for the current trigger type; otherwise <c>false</c>.</returns>
        public bool IsParameterEnabled(ICommandParameter parameter)
        {
            // A type with no entry in UsedParameters enables every parameter. For a known type,
            // the parameter must be a default one or one listed for that type.
            return !UsedParameters.TryGetValue(Type, out var names) || names.Contains(parameter.Name);
        }

        /// <summary>
        /// Appends the concrete trigger action(s).
        /// </summary>
        /// <param name="triggerScope">The trigger scope.</param>
        protected virtual void AppendTriggerAction(ICodeGenerationContext triggerScope)
        {
            // Each branch returns, so at most one action is written. The comparison is
            // case-insensitive, matching the UsedParameters dictionary.
            if (string.Equals(Type, "CALL", StringComparison.OrdinalIgnoreCase))
            {
                AppendTriggerCall(triggerScope);
                return;
            }

            if (string.Equals(Type, "PULSE", StringComparison.OrdinalIgnoreCase))
            {
                AppendTriggerPulse(triggerScope);
                return;
            }

            if (string.Equals(Type, "OUT", StringComparison.OrdinalIgnoreCase))
            {
                AppendTriggerOut(triggerScope);
                return;
            }

            if (string.Equals(Type, "ASSIGNMENT", StringComparison.OrdinalIgnoreCase))
            {
                AppendTriggerAssignment(triggerScope);
            }
        }

        /// <summary>
        /// Appends the trigger call action.
        /// </summary>
        /// <param name="triggerScope">The trigger scope.</param>
        protected virtual void AppendTriggerCall(ICodeGenerationContext triggerScope)
        {
            using (var scope = triggerScope.CreateScope("call"))
            {
                scope.AppendInScope("separator", " ");
                scope.AppendInScope("value", Call);
            }

            using (var scope = triggerScope.CreateScope("prio"))
            {
                scope.AppendInScope("separator", " ");
                scope.AppendInScope("keyword", "PRIO");
                scope.AppendInScope("equal", "=");
                scope.AppendInScope("value", Priority.ToString());
            }
        }

        /// <summary>
        /// Appends the trigger out.
        /// </summary>
        /// <param name="triggerScope">The trigger scope.</param>
        protected virtual void AppendTriggerOut(ICodeGenerationContext triggerScope)
        {
            using (var scope = triggerScope.CreateScope("assignment"))
            {
                scope.AppendInScope("separator", " ");
                scope.AppendInScope("channel", $"$OUT[{Channel}]");
                scope.AppendInScope("equal", "=");
                // bool.ToString() gives "True" or "False", which is what the generated code
                // receives.
                scope.AppendInScope("value", State.ToString());
            }
        }

        /// <summary>
        /// Appends the trigger pulse.
        /// </summary>
        /// <param name="triggerScope">The trigger scope.</param>
        protected virtual void AppendTriggerPulse(ICodeGenerationContext triggerScope)
        {
            // Converts milliseconds to seconds in invariant culture so the decimal point never
            // follows the machine locale; 100 gives "0.1" and 1500 gives "1.5".
            string Code() => (PulseTime / 1000.0).ToInvariantString();

            using (var scope = triggerScope.CreateScope("call"))
            {
                scope.AppendInScope("separator", " ");
                scope.AppendInScope("value", "PULSE");
                scope.AppendInScope("braceOpen", "(");
                scope.AppendInScope("channel", $"$OUT[{Channel}]");
                // The ", " separators are written with plain Append, so they sit outside any named
                // sub-scope, unlike the other tokens.
                scope.Append(", ");
                scope.AppendInScope("value", State.ToString());
                scope.Append(", ");
                scope.AppendInScope("pulseTime", Code());
                scope.AppendInScope("braceClose", ")");
            }
        }

        /// <summary>
        /// Notifies about a changed parameter.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="ParameterChangedEventArgs"/> instance containing the event data.</param>
        protected override void ParameterChangedOverride(object sender, ParameterChangedEventArgs e)
        {
            // trigger type changed: update parameter visibilities
            if (e.Parameter.Name == "TriggerType")
            {
                // Only TriggerType affects visibility, so other parameter changes are ignored
                // here.
                UpdateParameterVisibility();
            }
        }

        /// <summary>
        /// Creates a hash set with all default parameters and the given parameter names.
        /// </summary>
        /// <param name="additionalParameters">The additional parameters.</param>
        /// <returns>A new hash set containing all default parameters plus the given additional parameters.</returns>
        private static HashSet<string> CreateHashSet(params string[] additionalParameters)
        {
            // Union removes duplicates, and the ignore-case comparer makes lookups match
            // regardless of letter case. DefaultParameters must be initialised before
            // UsedParameters, which holds because static fields initialise in textual order.
            return new HashSet<string>(DefaultParameters.Union(additionalParameters), StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Creates all parameters.
        /// </summary>
        /// <returns>A dictionary containing all parameters of this container keyed by their name.</returns>
        private static IDictionary<string, ICommandParameter> CreateParameters()
        {
            return SplineParameterBuilder
                .ForSplineTrigger()
                .ToDictionary();
        }

        /// <summary>
        /// Appends the trigger assignment action.
        /// </summary>
        /// <param name="triggerScope">The trigger scope.</param>
        private void AppendTriggerAssignment(ICodeGenerationContext triggerScope)
        {
            using (var scope = triggerScope.CreateScope("assignment"))
            {
                scope.AppendInScope("separator", " ");
                scope.AppendInScope("variable", AssignmentVariable);
                scope.AppendInScope("equal", "=");
                scope.AppendInScope("value", AssignmentValue);
            }
        }

        /// <summary>
        /// Determines whether the given parameter is visible with respect to the
        /// current trigger type.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        /// <returns><c>true</c> if the parameter is relevant for the current trigger type; otherwise <c>false</c>.</returns>
        private bool IsParameterVisible(ICommandParameter parameter)
        {
            // never show trigger name
            if (parameter.Name == "TriggerName")
            {
                // TriggerName stays hidden for every type, although it is still enabled through
                // IsParameterEnabled.
                return false;
            }

            return IsParameterEnabled(parameter);
        }

        /// <summary>
        /// Updates the visibility of this containers parameters.
        /// </summary>
        private void UpdateParameterVisibility()
        {
            foreach (var parameter in Parameters)
            {
                bool visible = IsParameterVisible(parameter);
                // Hidden parameters keep their values; only their visibility changes.
                parameter.SetIsVisible(visible);
            }
        }
    }
}
