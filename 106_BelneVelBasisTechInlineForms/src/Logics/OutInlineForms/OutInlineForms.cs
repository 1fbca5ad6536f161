/*
 * Three inline-form providers for output instructions: Pulse, SynOut, and SynPulse, which derives
 * from Pulse. Each keeps its extra fields as text in InlineFormParameters, copies them when a
 * neighbouring block changes, and maps numbered keys from older parameter sets onto its field keys
 * during migration. GenerateKrl builds a fold: a header line, the stored parameter block, the
 * statement itself, and a closing fold end. Soft keys switch between the providers by passing the
 * parameters from SwitchBase to DisplayOtherProvider. Because SynPulse inherits from Pulse, each
 * of its base calls runs Pulse's override first and only then reaches Out.
 */
using BelneVel.Common.Technology;
using BelneVel.Common.Technology.InlineFormGeneration;
using BelneVel.Common.Technology.Krl;
using BelneVel.Common.Technology.TechHandler2;
using BelneVel.Krl;
using System;
using System.IO;
using System.Linq;
using System.Windows.Controls;

namespace BelneVel.BasisTech.InlineForms.Logics.OutInlineForms
{
    /// <summary>
    /// Adds a pulse time to Out's fields and emits a PULSE call on $OUT[n]. SynPulse derives from
    /// this class, so these overrides also run through SynPulse's base calls.
    /// </summary>
    public class Pulse : Out
    {
        /// <summary>
        /// Key of the soft-key bar built in OnFirstUsing and handed to the form in
        /// OnDisplayInlineForm. The two command names below are the entries on that bar.
        /// </summary>
        private const string SoftKeyBarName = "BelneVel.BasisTech.InlineForms.Logics.OutInlineForms.Pulse";
        private const string SwitchToOut1Name = "BelneVel.BasisTech.InlineForms.Logics.OutInlineForms.Pulse.SwitchToOut";
        private const string SwitchToOut2Name = "BelneVel.BasisTech.InlineForms.Logics.OutInlineForms.Pulse.SwitchToSynPulse";

        #region override InlineForm Methods

        /// <summary>
        /// A block change is allowed when the time field is among the parameters; otherwise Out
        /// decides. SynPulse falls back to this method, so the time field counts there as well.
        /// </summary>
        protected override bool CanDoBlockChange(InlineFormParameters parameters)
        {
            if (parameters.ContainsKey(TimeFieldString))
            {
                return true;
            }
            return base.CanDoBlockChange(parameters);
        }

        protected override bool CanCloseInlineForm()
        {
            // Pending inputs are committed first so the error check sees the values just typed. If
            // the check finds errors, it writes a message and the form stays open.
            InlineFormGenerator.UpdatePendingInputs();
            if (!InlineFormGenerator.CheckInlineformForErrorsAndWriteMessage(Messages))
            {
                return false;
            }
            return true;
        }

        protected override void OnBlockChange(InlineFormParameters changedPointParameters, InlineFormParameters parametersOfMe, InlineFormParameters changedParameters)
        {
            // Only the time value is copied from the changed block; the fields defined in Out are
            // handled by the base call.
            if (changedParameters.ContainsKey(TimeFieldString))
            {
                parametersOfMe.AddOrChange(TimeFieldString, changedParameters[TimeFieldString]);
            }

            base.OnBlockChange(changedPointParameters, parametersOfMe, changedParameters);
        }

        protected override string GenerateKrl()
        {
            // The output's name is written to the "IO" configuration entry on every generation, so
            // the stored name follows the form's IoName.
            SetNameOfOutput(IoNr, IoName);

            var generator = new StatementList();

            // Header text of the fold. The CONT slot is empty unless Cont is set, and the doubled
            // braces produce literal braces in the output.
            generator.Add(new Fold { Value = string.Format("PULSE {0} '{1}' State={2} {3} Time={4} sec ;%{{PE}}", IoNr, IoName, KrlConvert.ToString(State), Cont ? "CONT" : string.Empty, KrlConvert.ToString(PulseTime))});
            // The parameter set is embedded between the two markers inside the fold so that it
            // travels with the generated code.
            generator.Add(GetParameters(), "FoldParametersStart", "FoldParametersEnd");


            // A Continue statement goes before the pulse call only when Cont is set.
            if (Cont)
            {
                generator.Add(new Continue());
            }

            // For example, IoNr 5 gives "$OUT[5]", which is passed as an identifier and not as a
            // string value.
            string outputNr = string.Format("$OUT[{0}]", IoNr);
            // Arguments in order: the output, the state to pulse to, and the pulse time.
            var pulseStatement = new Call("PULSE", new Id(outputNr), State, PulseTime);

            generator.Add(pulseStatement);
            // Closes the fold that the header opened.
            generator.Add(new FoldEnd());

            return generator.ToKrl();
        }

        protected override InlineFormParameters GetParameters()
        {
            // Starts from Out's parameter set and adds the pulse time as text. SynPulse adds its
            // own keys on top of this result.
            InlineFormParameters retVal = base.GetParameters();

            retVal.AddOrChange(TimeFieldString, KrlConvert.ToString(PulseTime));

            return retVal;
        }

        protected override Control OnDisplayInlineForm(InlineFormParameters parameters, params object[] transferParameters)
        {
            //Only for the normal PULSE or the first fold in PulseFromPath should set the text
            if (ProviderName.Contains(@"logics.out.pulse"))
            {
                // The check uses the provider name. A SynPulse provider name containing
                // "logics.out.synpulse" does not contain "logics.out.pulse", so this title is
                // skipped and SynPulse sets its own title.
                parameters.AddOrChange("Title", "PULSE");
                parameters.AddOrChange("SoftKeyBarName", SoftKeyBarName);
            }

            return base.OnDisplayInlineForm(parameters, transferParameters);
        }

        protected override void OnFirstUsing()
        {
            base.OnFirstUsing();

            // The commands must exist before AddSoftKeyBar refers to them by name. The first bar
            // slot switches to OUT and the second to SYNPULSE.
            Commands.AddCommand(SwitchToOut1Name, "OUT", SwitchToOut1);
            Commands.AddCommand(SwitchToOut2Name, "SYNPULSE", SwitchToOut2);

            SoftKeyBars.AddSoftKeyBar(SoftKeyBarName, SwitchToOut1Name, SwitchToOut2Name, SwitchLangTextName);
        }

        protected override InlineFormParameters OnMigrateParameters(InlineFormParameters parameters)
        {
            InlineFormParameters retValue = base.OnMigrateParameters(parameters);

            // Older parameter sets keep the time under a key that depends on the provider: "7"
            // when the provider name contains "logics.out.synpulse", "8" otherwise. If that key is
            // absent, no time entry is added.
            string key = ProviderName.Contains(@"logics.out.synpulse") ? "7" : "8";
            if (parameters.ContainsKey(key))
            {
                retValue.Add(TimeFieldString, parameters[key]);
            }

            return retValue;
        }

        #endregion

        #region WinGUI-Buttons

        protected override void SwitchToOut1(object[] obj)
        {
            // SwitchBase collects the parameters to carry over, and the Out provider then opens
            // with them.
            InlineFormParameters parameters = SwitchBase();

            DisplayOtherProvider("BelneVel.BasisTech.InlineForms.Logics.Out.Out", parameters);
        }

        protected override void SwitchToOut2(object[] obj)
        {
            // Same hand-over as SwitchToOut1, but it opens the SynPulse provider.
            InlineFormParameters parameters = SwitchBase();

            DisplayOtherProvider("BelneVel.BasisTech.InlineForms.Logics.Out.SynPulse", parameters);
        }

        #endregion

        #region Helper Methods

        // We cannot use buildin LANDALIA.IO.UserText.GetName as this Method don't work in the FML-application and has private access in WinGUI
        private string GetNameOfOutput(int number)
        {
            string outputKey = string.Format("OUT_{0}", number);
            return UserText.GetConfigString(true, "IO", outputKey);
        }

        private void SetNameOfOutput(int number, string name)
        {
            // Entry key per output number, e.g. output 12 → "OUT_12" in section "IO".
            // GetNameOfOutput reads the same entry.
            string outputKey = string.Format("OUT_{0}", number);
            UserText.SetConfigString(name, "IO", outputKey);
        }

        #endregion Methods
    }

    /// <summary>
    /// Synchronized output: assigns State to $OUT[n] through a trigger placed at motion start, at
    /// motion end, or at a path distance, with a delay.
    /// </summary>
    public class SynOut : Out
    {
        private const string SoftKeyBarName = "BelneVel.BasisTech.InlineForms.Logics.OutInlineForms.SynOut";
        private const string SwitchToOut1Name = "BelneVel.BasisTech.InlineForms.Logics.OutInlineForms.SynOut.SwitchToSynPulse";
        private const string SwitchToOut2Name = "BelneVel.BasisTech.InlineForms.Logics.OutInlineForms.SynOut.SwitchToOut";

        #region override InlineForm Methods

        /// <summary>
        /// Any one of trigger type, path or delay is enough to allow a block change; otherwise Out
        /// decides.
        /// </summary>
        protected override bool CanDoBlockChange(InlineFormParameters parameters)
        {
            if (parameters.ContainsKey(TriggerTypeFieldString))
            {
                return true;
            }
            if (parameters.ContainsKey(PathFieldString))
            {
                return true;
            }
            if (parameters.ContainsKey(DelayFieldString))
            {
                return true;
            }
            return base.CanDoBlockChange(parameters);
        }

        protected override bool CanCloseInlineForm()
        {
            // Same commit-then-validate step as in Pulse; the form closes only when no errors are
            // reported.
            InlineFormGenerator.UpdatePendingInputs();
            if (!InlineFormGenerator.CheckInlineformForErrorsAndWriteMessage(Messages))
            {
                return false;
            }
            return true;
        }

        protected override void OnBlockChange(InlineFormParameters changedPointParameters, InlineFormParameters parametersOfMe, InlineFormParameters changedParameters)
        {
            // Each of the three fields is copied only if the changed block carries it, so a change
            // to one field leaves the others untouched.
            if (changedParameters.ContainsKey(TriggerTypeFieldString))
            {
                parametersOfMe.AddOrChange(TriggerTypeFieldString, changedParameters[TriggerTypeFieldString]);
            }
            if (changedParameters.ContainsKey(PathFieldString))
            {
                parametersOfMe.AddOrChange(PathFieldString, changedParameters[PathFieldString]);
            }
            if (changedParameters.ContainsKey(DelayFieldString))
            {
                parametersOfMe.AddOrChange(DelayFieldString, changedParameters[DelayFieldString]);
            }

            base.OnBlockChange(changedPointParameters, parametersOfMe, changedParameters);
        }

        protected override string GenerateKrl()
        {
            SetNameOfOutput(IoNr, IoName);

            // Header fragment: TriggerType "PATH" with Path 20 gives "PATH=20 mm", and "END" gives
            // "at END".
            string outputString = TriggerType == "PATH" ? string.Format("PATH={0} mm", KrlConvert.ToString(Path)) : string.Format("at {0}", TriggerType);
            var generator = new StatementList();

            generator.Add(new Fold { Value = string.Format("SYN OUT {0} '{1}' State={2} {3} Delay={4} ms ;%{{PE}}", IoNr, IoName, KrlConvert.ToString(State), outputString, KrlConvert.ToString(Delay)) });
            generator.Add(GetParameters(), "FoldParametersStart", "FoldParametersEnd");


            string outputNr = string.Format("$OUT[{0}]", IoNr);
            // The defaults cover START: snyq true and path 0.0. END keeps snyq true and sets path
            // 1.0. PATH sets snyq false and takes the Path field. Any other trigger type keeps the
            // START defaults.
            bool snyq = true;
            double path = 0.0;
            switch (TriggerType)
            {
                case "START":
                    break;
                case "END":
                    path = 1.0;
                    break;
                case "PATH":
                    snyq = false;
                    path = Path;
                    break;
            }

            // The triggered action is a plain assignment, $OUT[n] = State. SynPulse triggers a
            // PULSE call here instead.
            var assignment = new Assignment(new Id(outputNr), new Expression(State));
            var trigger = new Trigger(snyq, path, Delay, assignment);

            // For PATH, the distance is also applied through SetPath after construction, in
            // addition to the constructor argument.
            if (TriggerType == "PATH")
            {
                trigger.SetPath(path);
            }

            generator.Add(trigger);
            generator.Add(new FoldEnd());

            return generator.ToKrl();
        }

        protected override InlineFormParameters GetParameters()
        {
            InlineFormParameters retVal = base.GetParameters();

            // All three values are stored as text under the same keys that OnBlockChange copies
            // and OnMigrateParameters fills.
            retVal.AddOrChange(TriggerTypeFieldString, TriggerType);
            retVal.AddOrChange(PathFieldString, KrlConvert.ToString(Path));
            retVal.AddOrChange(DelayFieldString, KrlConvert.ToString(Delay));

            return retVal;
        }

        protected override Control OnDisplayInlineForm(InlineFormParameters parameters, params object[] transferParameters)
        {
            //Only for the normal SYN OUT or the first fold in SynOutFromPath should set the text
            if (ProviderName.Contains(@"logics.out.synout"))
            {
                // Title and soft-key bar are set only when the provider name contains
                // "logics.out.synout".
                parameters.AddOrChange("Title", "SYN OUT");
                parameters.AddOrChange("SoftKeyBarName", SoftKeyBarName);
            }

            return base.OnDisplayInlineForm(parameters, transferParameters);
        }

        protected override void OnFirstUsing()
        {
            base.OnFirstUsing();

            // Here the first bar slot switches to SYNPULSE and the second to OUT, the reverse of
            // Pulse's order.
            Commands.AddCommand(SwitchToOut1Name, "SYNPULSE", SwitchToOut1);
            Commands.AddCommand(SwitchToOut2Name, "OUT", SwitchToOut2);

            SoftKeyBars.AddSoftKeyBar(SoftKeyBarName, SwitchToOut1Name, SwitchToOut2Name, SwitchLangTextName);
        }

        protected override InlineFormParameters OnMigrateParameters(InlineFormParameters parameters)
        {
            InlineFormParameters retValue = base.OnMigrateParameters(parameters);

            // Older trigger codes map as follows: "0" → START, "1" → END, "2" → PATH. Any other
            // code keeps the START default, and if key "7" is absent no trigger type is added.
            if (parameters.ContainsKey("7"))
            {
                string triggerState = "START"; // default for CONST
                switch (parameters["7"])
                {
                    case "0":
                        triggerState = "START"; // START and CONST
                        break;
                    case "1":
                        triggerState = "END";
                        break;
                    case "2":
                        triggerState = "PATH";
                        break;
                }
                retValue.Add(TriggerTypeFieldString, triggerState);
            }
            // Path from key "9" and delay from key "12" are copied as text without conversion.
            if (parameters.ContainsKey("9"))
            {
                retValue.Add(PathFieldString, parameters["9"]);
            }
            if (parameters.ContainsKey("12"))
            {
                retValue.Add(DelayFieldString, parameters["12"]);
            }

            return retValue;
        }

        #endregion

        #region WinGUI-Buttons

        protected override void SwitchToOut1(object[] obj)
        {
            // Opens the SynPulse provider with the carried-over parameters.
            InlineFormParameters parameters = SwitchBase();

            DisplayOtherProvider("BelneVel.BasisTech.InlineForms.Logics.Out.SynPulse", parameters);
        }

        protected override void SwitchToOut2(object[] obj)
        {
            // Opens the Out provider with the carried-over parameters.
            InlineFormParameters parameters = SwitchBase();

            DisplayOtherProvider("BelneVel.BasisTech.InlineForms.Logics.Out.Out", parameters);
        }

        #endregion

        #region Helper Methods

        // We cannot use buildin LANDALIA.IO.UserText.GetName as this Method don't work in the FML-application and has private access in WinGUI
        private string GetNameOfOutput(int number)
        {
            string outputKey = string.Format("OUT_{0}", number);
            return UserText.GetConfigString(true, "IO", outputKey);
        }

        private void SetNameOfOutput(int number, string name)
        {
            string outputKey = string.Format("OUT_{0}", number);
            UserText.SetConfigString(name, "IO", outputKey);
        }

        #endregion Methods
    }

    /// <summary>
    /// Combines Pulse's time with SynOut's trigger type, path and delay. Every base call here runs
    /// Pulse's override first, which handles the time field, and then Out's.
    /// </summary>
    public class SynPulse : Pulse
    {
        private const string SoftKeyBarName = "BelneVel.BasisTech.InlineForms.Logics.OutInlineForms.SynPulse";
        private const string SwitchToOut1Name = "BelneVel.BasisTech.InlineForms.Logics.OutInlineForms.SynPulse.SwitchToSynOut";
        private const string SwitchToOut2Name = "BelneVel.BasisTech.InlineForms.Logics.OutInlineForms.SynPulse.SwitchToPulse";

        #region override InlineForm Methods

        /// <summary>
        /// When none of the three keys is present, the check falls back to Pulse, which also
        /// accepts the time field.
        /// </summary>
        protected override bool CanDoBlockChange(InlineFormParameters parameters)
        {
            if (parameters.ContainsKey(TriggerTypeFieldString))
            {
                return true;
            }
            if (parameters.ContainsKey(PathFieldString))
            {
                return true;
            }
            if (parameters.ContainsKey(DelayFieldString))
            {
                return true;
            }
            return base.CanDoBlockChange(parameters);
        }

        protected override bool CanCloseInlineForm()
        {
            InlineFormGenerator.UpdatePendingInputs();
            // Same commit-then-validate step as in the other providers.
            if (!InlineFormGenerator.CheckInlineformForErrorsAndWriteMessage(Messages))
            {
                return false;
            }
            return true;
        }

        protected override string GenerateKrl()
        {
            SetNameOfOutput(IoNr, IoName);

            // For example, a pulse time of 0.5 with trigger END gives a header containing
            // "Time=0.5 sec at END".
            string outputString = triggerTypeField.Value == "PATH" ? string.Format("PATH={0} mm", KrlConvert.ToString(Path)) : string.Format("at {0}", TriggerType);
            var generator = new StatementList();

            generator.Add(new Fold { Value = string.Format("SYN PULSE {0} '{1}' State={2} Time={3} sec {4} Delay={5} ms ;%{{PE}}", IoNr, IoName, KrlConvert.ToString(State), KrlConvert.ToString(PulseTime), outputString, KrlConvert.ToString(Delay)) });
            generator.Add(GetParameters(), "FoldParametersStart", "FoldParametersEnd");


            string outputNr = string.Format("$OUT[{0}]", IoNr);
            bool snyq = true;
            double path = 0.0;
            // Same trigger mapping as in SynOut: START and unknown types give snyq true and path
            // 0.0, END gives path 1.0, and PATH gives snyq false with the Path field.
            switch (TriggerType)
            {
                case "START":
                    break;
                case "END":
                    path = 1.0;
                    break;
                case "PATH":
                    snyq = false;
                    path = Path;
                    break;
            }
            // The triggered action is the PULSE call with state and pulse time, so the output
            // pulses when the trigger fires.
            var action = new Call("PULSE", new Id(outputNr), State, PulseTime);
            var trigger = new Trigger(snyq, path, Delay, action);

            if (TriggerType == "PATH")
            {
                trigger.SetPath(path);
            }

            generator.Add(trigger);
            generator.Add(new FoldEnd());

            return generator.ToKrl();
        }

        protected override InlineFormParameters GetParameters()
        {
            // The base here is Pulse.GetParameters, so the result holds Out's fields, the pulse
            // time, and these three keys.
            InlineFormParameters retVal = base.GetParameters();

            retVal.AddOrChange(TriggerTypeFieldString, TriggerType);
            retVal.AddOrChange(PathFieldString, KrlConvert.ToString(Path));
            retVal.AddOrChange(DelayFieldString, KrlConvert.ToString(Delay));

            return retVal;
        }

        protected override Control OnDisplayInlineForm(InlineFormParameters parameters, params object[] transferParameters)
        {
            //Only for the normal SYN PULSE or the first fold in SynPulseFromPath should set the text
            if (ProviderName.Contains(@"logics.out.synpulse"))
            {
                parameters.AddOrChange("Title", "SYN PULSE");
                parameters.AddOrChange("SoftKeyBarName", SoftKeyBarName);
            }

            return base.OnDisplayInlineForm(parameters, transferParameters);
        }

        protected override void OnBlockChange(InlineFormParameters changedPointParameters, InlineFormParameters parametersOfMe, InlineFormParameters changedParameters)
        {
            // These three fields are copied first. The base call then reaches Pulse, which copies
            // the time field, and finally Out.
            if (changedParameters.ContainsKey(TriggerTypeFieldString))
            {
                parametersOfMe.AddOrChange(TriggerTypeFieldString, changedParameters[TriggerTypeFieldString]);
            }
            if (changedParameters.ContainsKey(PathFieldString))
            {
                parametersOfMe.AddOrChange(PathFieldString, changedParameters[PathFieldString]);
            }
            if (changedParameters.ContainsKey(DelayFieldString))
            {
                parametersOfMe.AddOrChange(DelayFieldString, changedParameters[DelayFieldString]);
            }
            
            base.OnBlockChange(changedPointParameters, parametersOfMe, changedParameters);
        }

        protected override void OnFirstUsing()
        {
            // The base Pulse.OnFirstUsing runs first, so Pulse's commands and soft-key bar are
            // registered along with the ones below.
            base.OnFirstUsing();

            Commands.AddCommand(SwitchToOut1Name, "SYNOUT", SwitchToOut1);
            Commands.AddCommand(SwitchToOut2Name, "PULSE", SwitchToOut2);

            SoftKeyBars.AddSoftKeyBar(SoftKeyBarName, SwitchToOut1Name, SwitchToOut2Name, SwitchLangTextName);
        }

        protected override InlineFormParameters OnMigrateParameters(InlineFormParameters parameters)
        {
            InlineFormParameters retValue = base.OnMigrateParameters(parameters);

            // When the provider name contains "logics.out.synpulse", Pulse's migration has already
            // read the time from key "7". Here the trigger code comes from "10", the path from
            // "12" and the delay from "15", using the same code mapping as SynOut.
            if (parameters.ContainsKey("10"))
            {
                string triggerState = "START"; // default for CONST
                switch (parameters["10"])
                {
                    case "0":
                        triggerState = "START"; // START and CONST
                        break;
                    case "1":
                        triggerState = "END";
                        break;
                    case "2":
                        triggerState = "PATH";
                        break;
                }
                retValue.Add(TriggerTypeFieldString, triggerState);
            }
            if (parameters.ContainsKey("12"))
            {
                retValue.Add(PathFieldString, parameters["12"]);
            }
            if (parameters.ContainsKey("15"))
            {
                retValue.Add(DelayFieldString, parameters["15"]);
            }

            return retValue;
        }

        #endregion

        #region WinGUI-Buttons

        protected override void SwitchToOut1(object[] obj)
        {
            // Opens the SynOut provider with the carried-over parameters.
            InlineFormParameters parameters = SwitchBase();

            DisplayOtherProvider("BelneVel.BasisTech.InlineForms.Logics.Out.SynOut", parameters);
        }

        protected override void SwitchToOut2(object[] obj)
        {
            // Opens the Pulse provider with the carried-over parameters.
            InlineFormParameters parameters = SwitchBase();

            DisplayOtherProvider("BelneVel.BasisTech.InlineForms.Logics.Out.Pulse", parameters);
        }

        #endregion

        #region Helper Methods

        // We cannot use buildin LANDALIA.IO.UserText.GetName as this Method don't work in the FML-application and has private access in WinGUI
        private string GetNameOfOutput(int number)
        {
            string outputKey = string.Format("OUT_{0}", number);
            return UserText.GetConfigString(true, "IO", outputKey);
        }

        private void SetNameOfOutput(int number, string name)
        {
            // Writes to the same "IO" entry per output as the Pulse and SynOut helpers, so all
            // three providers share one name per output number.
            string outputKey = string.Format("OUT_{0}", number);
            UserText.SetConfigString(name, "IO", outputKey);
        }

        #endregion Methods
    }
}
