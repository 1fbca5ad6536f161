/*
 * Edits one digital-output statement as an inline form and writes it into the module as a KRL fold
 * that assigns the chosen state to $OUT[n]. OnDisplayInlineForm first fills the properties through
 * InitialiseProperties, then builds fields whose change callbacks write back into those same
 * properties, so the properties are the single state that GenerateKrl reads. The "Title" parameter
 * adds pulse-time or trigger, path and delay fields for the pulse and synchronised variants.
 * Accepting the form generates the KRL, writes it at the cursor or over the edited fold, and saves
 * the values as defaults for the next use. A block change takes the same path without showing the
 * form, replacing the current fold directly.
 */
#region Using directives

using BelneVel.BasisTech.InlineForms.Helper;
using BelneVel.Common.Technology.InlineFormGeneration;
using BelneVel.Common.Technology.Krl;
using BelneVel.Common.Technology.TechHandler2;
using BelneVel.Krl;
using System;
using System.Globalization;
using System.Windows.Controls;

#endregion Using directives

namespace BelneVel.BasisTech.InlineForms.Logics.OutInlineForms
{
    public class Out : InlineFormProviderBase
    {
        #region Constructors and Destructors

        public Out()
        {
        }

        #endregion Constructors and Destructors

        #region Public Properties

        public bool Cont { get; set; }
        public int Delay { get; set; }
        public string IoName { get; set; }
        public int IoNr { get; set; }
        public int Path { get; set; }
        public double PulseTime { get; set; }
        public bool State { get; set; }
        public string TriggerType { get; set; }

        /// <summary>
        /// Resolved through GetService on the first read and cached in userText, so later reads
        /// reuse the same instance.
        /// </summary>
        public BelneVel.KRCModel.Language.IUserText UserText
        {
            get
            {
                return this.userText ?? (this.userText = this.GetService<BelneVel.KRCModel.Language.IUserText>());
            }
        }

        #endregion Public Properties

        #region Protected Methods and Operators

        protected override bool CanCloseInlineForm()
        {
            // Commits values still being typed, so the error check below sees what the user
            // entered; returning false keeps the form open.
            this.InlineFormGenerator.UpdatePendingInputs();

            if (!this.InlineFormGenerator.CheckInlineformForErrorsAndWriteMessage(this.Messages))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Accepts a block change when any of the four shared keys (number, name, state, continue)
        /// is present; the pulse and trigger keys are not checked here and fall through to the base
        /// rule.
        /// </summary>
        protected override bool CanDoBlockChange(InlineFormParameters parameters)
        {
            if (parameters.ContainsKey(IoFieldString))
                return true;
            if (parameters.ContainsKey(IoNameFieldString))
                return true;
            if (parameters.ContainsKey(StateFieldString))
                return true;
            if (parameters.ContainsKey(ContFieldString))
                return true;
            return base.CanDoBlockChange(parameters);
        }

        protected virtual string GenerateKrl()
        {
            // Side effect: the output name is written back to the user text store each time KRL is
            // generated, so a name typed in the form becomes the configured name for that output
            // number.
            this.SetNameOfOutput(this.IoNr, this.IoName);
            StatementList statementList = new StatementList();
            // The doubled braces produce a literal "{PE}". Example: IoNr 5, IoName "Lamp", Cont
            // true gives "OUT 5 'Lamp' State=" plus the KrlConvert form of State, then " CONT
            // ;%{PE}".
            statementList.Add(new Fold { Value = string.Format("OUT {0} '{1}' State={2} {3} ;%{{PE}}", this.IoNr, this.IoName, KrlConvert.ToString(this.State), this.Cont ? "CONT" : string.Empty) });
            // The parameter set is stored between the two marker names inside the fold, next to
            // the statements it produced.
            statementList.Add(this.GetParameters(), "FoldParametersStart", "FoldParametersEnd");
            if (this.Cont)
            {
                // The Continue statement is added only when Cont is set and always comes right
                // before the $OUT assignment it belongs to.
                statementList.Add(new Continue());
            }
            string output = string.Format("$OUT[{0}]", this.IoNr);
            // For IoNr 5 the target is "$OUT[5]", and it is assigned the KrlConvert form of State.
            Assignment assignment = new Assignment(output);
            assignment.SetId(output, KrlConvert.ToString(this.State));
            statementList.Add(assignment);
            statementList.Add(new FoldEnd());
            return statementList.ToKrl();
        }

        protected override InlineFormParameters GetChangedValues()
        {
            return this.InlineFormGenerator.GetChangedValues();
        }

        /// <summary>
        /// Holds only provider, number, name, state and continue; pulse time, trigger type, path
        /// and delay are not part of this set. Values use the invariant culture, so booleans become
        /// "True" or "False".
        /// </summary>
        protected virtual InlineFormParameters GetParameters()
        {
            InlineFormParameters parameters = new InlineFormParameters();
            parameters.Add("IlfProvider", this.ProviderName);
            parameters.Add(IoFieldString, this.IoNr.ToString(CultureInfo.InvariantCulture));
            parameters.Add(IoNameFieldString, this.IoName);
            parameters.Add(StateFieldString, this.State.ToString(CultureInfo.InvariantCulture));
            parameters.Add(ContFieldString, this.Cont.ToString(CultureInfo.InvariantCulture));

            return parameters;
        }

        /// <summary>
        /// Only the four shared keys are copied from the changed set, each only if present.
        /// Example: if only State arrives as "False", number, name and continue keep their values
        /// from parametersOfMe, the properties are re-read and the fold is replaced.
        /// </summary>
        protected override void OnBlockChange(InlineFormParameters changedPointParameters, InlineFormParameters parametersOfMe, InlineFormParameters changedParameters)
        {
            if (changedParameters.ContainsKey(IoFieldString))
                parametersOfMe.AddOrChange(IoFieldString, changedParameters[IoFieldString]);
            if (changedParameters.ContainsKey(IoNameFieldString))
                parametersOfMe.AddOrChange(IoNameFieldString, changedParameters[IoNameFieldString]);
            if (changedParameters.ContainsKey(StateFieldString))
                parametersOfMe.AddOrChange(StateFieldString, changedParameters[StateFieldString]);
            if (changedParameters.ContainsKey(ContFieldString))
                parametersOfMe.AddOrChange(ContFieldString, changedParameters[ContFieldString]);

            this.InitialiseProperties(parametersOfMe);

            string krl = this.GenerateKrl();
            this.Module.ReplaceCurrentFold(krl);
        }

        protected override void OnCloseInlineForm(bool accept)
        {
            // The RightsChanged handler is removed whether or not the form was accepted, matching
            // the subscription made when the form was shown.
            base.OnCloseInlineForm(accept);

            this.UserAccess.RightsChanged -= OnAccessRightsChanged;
            if (accept)
            {
                // Only on accept: the KRL is written first, then the values are saved as defaults
                // for the next form.
                string krl = this.GenerateKrl();
                this.WriteKrl(krl);
                this.SaveLastUsedValues();
            }
        }

        protected override Control OnDisplayInlineForm(InlineFormParameters parameters, object[] transferParameters)
        {
            // Must run before the fields are built, since each field takes its start value from a
            // property, and the number field's upper bound comes from numInOut.
            this.InitialiseProperties(parameters);
            this.ioField = this.InlineFormGenerator.AddIntField(IoFieldString, 1, this.numInOut, this.IoNr, this.OnIoFieldChanged);

            this.ioNameField = this.InlineFormGenerator.AddTextField(IoNameFieldString, this.IoName, this.OnIoNameChanged);

            this.valueField = this.InlineFormGenerator.AddListField(StateFieldString, new System.Collections.Generic.Dictionary<string, string> { { "TRUE", "TRUE" }, { "FALSE", "FALSE" } }, this.OnStateChanged);
            this.valueField.Label = "State";
            this.valueField.Value = this.State ? "TRUE" : "FALSE";

            // "NOCONT" maps to an empty string, so only "CONT" marks the statement as continued.
            this.contField = this.InlineFormGenerator.AddListField(ContFieldString, new System.Collections.Generic.Dictionary<string, string> { { "NOCONT", string.Empty }, { "CONT", "CONT" } }, this.OnContChanged);
            this.contField.Value = this.Cont ? "CONT" : "NOCONT";

            // Without a "Title" the form is plain OUT. "PULSE" adds a time field limited to 0.1–3
            // s; "SYN OUT" hides continue, sets it to NOCONT, and adds trigger and delay fields;
            // "SYN PULSE" gets both groups.
            string title = "OUT";
            if (parameters.ContainsKey("Title"))
            {
                title = parameters["Title"];
                if (title == "PULSE" || title == "SYN PULSE")
                {
                    this.timeField = this.InlineFormGenerator.AddRealField(TimeFieldString, 0.1, 3, this.PulseTime, this.OnPulseTimeChanged);
                    this.timeField.Label = "Time";
                    this.timeField.Unit = "sec";
                }

                if (title == "SYN PULSE" || title == "SYN OUT")
                {
                    this.contField.IsVisible = false;
                    this.contField.Value = "NOCONT";

                    this.AddTriggerTypeField(this.TriggerType, parameters);

                    // The delay is limited to -1000 to 1000 ms.
                    this.delayField = this.InlineFormGenerator.AddIntField(DelayFieldString, -1000, 1000, this.Delay, this.OnDelayChanged);
                    this.delayField.Label = "Delay";
                    this.delayField.Unit = "ms";
                }
            }

            // The name field is editable only with the change-name right; the subscription below
            // keeps this current if rights change while the form is open.
            this.ioNameField.IsEnabled = this.UserAccess.HasRights(CanChangeIoNameString);
            this.UserAccess.RightsChanged += OnAccessRightsChanged;
            // A "SoftKeyBarName" parameter replaces the default bar, and that bar is the one
            // updated and shown here.
            string softKeyBarName = SoftKeyBarName;
            if (parameters.ContainsKey("SoftKeyBarName"))
            {
                softKeyBarName = parameters["SoftKeyBarName"];
            }

            this.SoftKeyBars[softKeyBarName].SetSoftKeyEnabled(4, this.UserAccess.HasRights(CanChangeIoNameString));
            this.SoftKeyBars[softKeyBarName].Show();
            return this.InlineFormGenerator.GenerateControl(title);
        }

        /// <summary>
        /// Registers the two switch commands and the reload-name command, then a soft key bar
        /// holding those three commands followed by two empty slots.
        /// </summary>
        protected override void OnFirstUsing()
        {
            base.OnFirstUsing();

            this.Commands.AddCommand(SwitchToOut1Name, "PULSE", this.SwitchToOut1);
            this.Commands.AddCommand(SwitchToOut2Name, "SYNOUT", this.SwitchToOut2);
            this.Commands.AddCommand(SwitchLangTextName, "BasisTech#SwitchLangText", this.ReloadLangText);

            this.SoftKeyBars.AddSoftKeyBar(SoftKeyBarName, SwitchToOut1Name, SwitchToOut2Name, SwitchLangTextName, null, null);
        }

        /// <summary>
        /// Maps the older numbered keys "2", "3", "5" and "6" to named keys. For key "6", only
        /// "CONTINUE" becomes "True" and any other value becomes "False"; missing keys are left
        /// out, so InitialiseProperties falls back to its defaults.
        /// </summary>
        protected override InlineFormParameters OnMigrateParameters(InlineFormParameters parameters)
        {
            InlineFormParameters newParameters = base.OnMigrateParameters(parameters);
            newParameters.Add("IlfProvider", this.ProviderName);
            if (parameters.ContainsKey("2"))
            {
                newParameters.Add(IoFieldString, parameters["2"]);
            }

            if (parameters.ContainsKey("3"))
            {
                newParameters.Add(IoNameFieldString, parameters["3"]);
            }

            if (parameters.ContainsKey("5"))
            {
                newParameters.Add(StateFieldString, parameters["5"]);
            }

            if (parameters.ContainsKey("6"))
            {
                newParameters.Add(ContFieldString, parameters["6"] == "CONTINUE" ? bool.TrueString : bool.FalseString);
            }
            return newParameters;
        }

        /// <summary>
        /// Re-reads the configured name for the number currently in the field, overwriting any
        /// typed name. Refresh is suspended around both changes so the form redraws once.
        /// </summary>
        protected void ReloadLangText(object[] obj)
        {
            this.InlineFormGenerator.UpdatePendingInputs();
            this.InlineFormGenerator.SuspendRefreshInlineForm();

            this.IoName = this.GetNameOfOutput(this.ioField.Value);
            this.ioNameField.Value = this.IoName;

            this.InlineFormGenerator.ResumeRefreshInlineForm();
        }

        protected InlineFormParameters SwitchBase()
        {
            // Any open selection list is closed before the form is cleared for the other provider.
            InlineFormParameterList parameterList = this.InlineFormGenerator.GetVisibleParameterList();
            if (parameterList != null)
            {
                parameterList.Close();
            }

            // The parameter set is built from the properties before Clear removes the fields. The
            // line the cursor was on when the form opened is added, so the target provider can
            // work at the same line.
            InlineFormParameters parameters = this.GetParameters();

            this.InlineFormGenerator.Clear();
            parameters.AddOrChange("Technology.LineCursorWasOnOpening", this.Module.LineCursorWasOnOpening.ToString(CultureInfo.InvariantCulture));

            return parameters;
        }

        protected virtual void SwitchToOut1(object[] obj)
        {
            InlineFormParameters switchParameters = this.SwitchBase();
            // Hands the current values to the pulse provider, which shows its form in place of
            // this one.
            this.DisplayOtherProvider("BelneVel.BasisTech.InlineForms.Logics.Out.Pulse", switchParameters);
        }

        protected virtual void SwitchToOut2(object[] obj)
        {
            InlineFormParameters switchParameters = this.SwitchBase();
            // Same handover as SwitchToOut1, but to the synchronised-output provider.
            this.DisplayOtherProvider("BelneVel.BasisTech.InlineForms.Logics.Out.SynOut", switchParameters);
        }

        #endregion Protected Methods and Operators

        #region Methods

        /// <summary>
        /// Builds one group with an "at" label, a START/END/PATH list, an "=" label and a path
        /// field from -2000 to 2000 mm. START or END shows "at" and hides "=" and path; PATH hides
        /// "at" and shows both. For any other value, "=" and path are hidden and "at" keeps its
        /// default visibility.
        /// </summary>
        private void AddTriggerTypeField(string triggerType, InlineFormParameters parameters)
        {
            InlineFormGroup group = this.InlineFormGenerator.AddGroup();
            this.triggerTypeLabel = group.AddLabel("BelneVel.BasisTech.InlineForms.SynTriggerTypeLabel", "at");
            if (triggerType == "START" || triggerType == "END")
            {
                this.triggerTypeLabel.IsVisible = true;
            }
            else if (triggerType == "PATH")
            {
                this.triggerTypeLabel.IsVisible = false;
            }

            this.triggerTypeField = group.AddListField(TriggerTypeFieldString, new System.Collections.Generic.Dictionary<string, string> { { "START", "START" }, { "END", "END" }, { "PATH", "PATH" } }, this.OnTriggerTypeChanged);
            this.triggerTypeField.Value = triggerType;

            this.equalLabel = group.AddLabel("BelneVel.BasisTech.InlineForms.SynEqualLabel", "=");

            this.pathField = group.AddIntField(PathFieldString, -2000, 2000, this.Path, this.OnPathChanged);
            this.pathField.Unit = "mm";

            if (triggerType != "PATH")
            {
                this.equalLabel.IsVisible = false;
                this.pathField.IsVisible = false;
            }
        }

        /// <summary>
        /// Example: number 12 reads key "OUT_12" from the "IO" section.
        /// </summary>
        private string GetNameOfOutput(int number)
        {
            string key = string.Format("OUT_{0}", number);
            return this.UserText.GetConfigString(true, "IO", key);
        }

        private void InitialiseProperties(InlineFormParameters parameters)
        {
            // Replaces the 4096 field initializer with the controller's $NUM_OUT value; that value
            // is used as the number field's upper bound.
            this.numInOut = this.Variables.GetLocalIntVariable("$NUM_OUT");

            // Each value comes from ParameterHelper, using the given parameters, module parameters
            // and global cache, with the last argument as fallback: number 1, state true, no
            // continue, delay 0, pulse 0.1, trigger "START", path 0.
            this.IoNr = ParameterHelper.GetInitialValue(IoFieldString, parameters, this.ModuleParameters, this.GlobalCache, 1);
            this.State = ParameterHelper.GetInitialValue(StateFieldString, parameters, this.ModuleParameters, this.GlobalCache, true);
            this.Cont = ParameterHelper.GetInitialValue(ContFieldString, parameters, this.ModuleParameters, this.GlobalCache, false);
            this.Delay = ParameterHelper.GetInitialValue(DelayFieldString, parameters, this.ModuleParameters, this.GlobalCache, 0);
            this.PulseTime = ParameterHelper.GetInitialValue(TimeFieldString, parameters, this.ModuleParameters, this.GlobalCache, 0.1);
            this.TriggerType = ParameterHelper.GetInitialValue(TriggerTypeFieldString, parameters, this.ModuleParameters, this.GlobalCache, "START");
            this.Path = ParameterHelper.GetInitialValue(PathFieldString, parameters, this.ModuleParameters, this.GlobalCache, 0);

            // The name is always taken from the user text store for the chosen number, not from
            // the parameters.
            this.IoName = this.GetNameOfOutput(this.IoNr);
        }

        private void OnAccessRightsChanged(object sender, EventArgs e)
        {
            // Uses the default bar name and soft key 4, the same key enabled when the form is
            // shown.
            this.ioNameField.IsEnabled = this.UserAccess.HasRights(CanChangeIoNameString);
            this.SoftKeyBars[SoftKeyBarName].SetSoftKeyEnabled(4, this.UserAccess.HasRights(CanChangeIoNameString));
        }

        private void OnContChanged(ChildBase field, string oldValue, string newValue)
        {
            // Any value other than "CONT", including "NOCONT", clears Cont.
            this.Cont = newValue == "CONT";
        }

        private void OnDelayChanged(ChildBase field, int oldValue, int newValue)
        {
            this.Delay = newValue;
        }

        private void OnIoFieldChanged(ChildBase child, int oldValue, int newValue)
        {
            this.IoNr = newValue;
            // Changing the number reloads that output's configured name and overwrites the name
            // field, discarding a typed name.
            this.IoName = this.GetNameOfOutput(newValue);
            this.ioNameField.Value = IoName;
        }

        private void OnIoNameChanged(ChildBase field, string oldValue, string newValue)
        {
            this.IoName = newValue;
        }

        private void OnPathChanged(ChildBase field, int oldValue, int newValue)
        {
            this.Path = newValue;
        }

        private void OnPulseTimeChanged(ChildBase field, double oldValue, double newValue)
        {
            this.PulseTime = newValue;
        }

        private void OnStateChanged(ChildBase field, string oldValue, string newValue)
        {
            this.State = newValue == "TRUE";
        }

        private void OnTriggerTypeChanged(ChildBase child, string oldValue, string newValue)
        {
            // Values other than the three listed leave visibility unchanged, but are still stored
            // in TriggerType.
            switch (newValue)
            {
                case "START":
                case "END":
                    this.triggerTypeLabel.IsVisible = true;
                    this.equalLabel.IsVisible = false;
                    this.pathField.IsVisible = false;
                    break;

                case "PATH":
                    this.triggerTypeLabel.IsVisible = false;
                    this.equalLabel.IsVisible = true;
                    this.pathField.IsVisible = true;
                    break;
            }

            this.TriggerType = newValue;
        }

        /// <summary>
        /// The cache keeps the value as an object, while module parameters get an invariant-culture
        /// string, e.g. true becomes "True" and 0.25 becomes "0.25".
        /// </summary>
        private void SaveLastUsedValue(string parameterIdentifier, object value)
        {
            this.GlobalCache.AddOrChange(parameterIdentifier, value);
            this.ModuleParameters.AddOrChange(parameterIdentifier, Convert.ToString(value, CultureInfo.InvariantCulture));
        }

        private void SaveLastUsedValues()
        {
            this.SaveLastUsedValue(IoFieldString, this.IoNr);
            this.SaveLastUsedValue(IoNameFieldString, this.IoName);
            this.SaveLastUsedValue(StateFieldString, this.State);
            this.SaveLastUsedValue(ContFieldString , this.Cont);
            // Checks are case-sensitive substring matches on ProviderName. A name containing
            // "logics.out.synpulse" passes both checks, so it saves the trigger, path and delay
            // values as well as the pulse time.
            if (this.ProviderName.Contains("logics.out.synout") || this.ProviderName.Contains("logics.out.synpulse"))
            {
                this.SaveLastUsedValue(TriggerTypeFieldString , this.TriggerType);
                this.SaveLastUsedValue(PathFieldString , this.Path);
                this.SaveLastUsedValue(DelayFieldString, this.Delay);
            }

            if (this.ProviderName.Contains("logics.out.pulse") || this.ProviderName.Contains("logics.out.synpulse"))
            {
                this.SaveLastUsedValue(TimeFieldString , this.PulseTime);
            }
        }

        /// <summary>
        /// Uses the same "OUT_n" key under "IO" as GetNameOfOutput, so a name written here is what
        /// a later read returns.
        /// </summary>
        private void SetNameOfOutput(int number, string name)
        {
            string key = string.Format("OUT_{0}", number);
            this.UserText.SetConfigString(name, "IO", key);
        }

        private void WriteKrl(string krl)
        {
            // When editing an existing statement, the fold is replaced in place and the cursor is
            // not moved.
            if (this.OpenReason.OpenAction == OpenActions.Edit)
            {
                this.Module.ReplaceCurrentFold(krl);
                return;
            }

            if (this.Module.CursorWasOnClosedFoldOnOpening)
            {
                // If the cursor was on a closed fold when the form opened, the new fold goes after
                // it and the cursor moves to the line after the returned line number; otherwise
                // the fold is inserted at the opening line and the cursor moves one line down.
                int lineNumber = this.Module.InsertLinesAfterCurrentFold(krl);
                this.Module.LineCursorIsOn = lineNumber + 1;
            }
            else
            {
                this.Module.InsertLines(this.Module.LineCursorWasOnOpening, krl);
                this.Module.LineCursorIsOn = this.Module.LineCursorWasOnOpening + 1;
            }
        }

        #endregion Methods

        #region Fields

        /// <summary>
        /// These identifiers double as field names, parameter keys and cache keys, so one string
        /// links the form, the stored parameters and the saved defaults.
        /// </summary>
        protected const string DelayFieldString = "Landalia.Logics.Delay";
        protected const string PathFieldString = "Landalia.Logics.Path";
        protected const string SwitchLangTextName = "BelneVel.BasisTech.InlineForms.Logics.OutInlineForms.ReloadLangText";
        protected const string TimeFieldString = "Landalia.Logics.Time";
        protected const string TriggerTypeFieldString = "Landalia.Logics.TriggerType";
        protected InlineFormListField contField;
        protected InlineFormIntField delayField;
        protected InlineFormLabel equalLabel;
        protected InlineFormIntField ioField;
        protected InlineFormTextField ioNameField;
        protected InlineFormIntField pathField;
        protected InlineFormRealField timeField;
        protected InlineFormListField triggerTypeField;
        protected InlineFormLabel triggerTypeLabel;
        protected InlineFormListField valueField;
        private const string CanChangeIoNameString = "HMIFeatures.ChangeIoName";
        private const string ContFieldString = "Landalia.Logics.Cont";
        private const string IoFieldString = "Landalia.Logics.Io";
        private const string IoNameFieldString = "Landalia.Logics.IoName";
        private const string SoftKeyBarName = "BelneVel.BasisTech.InlineForms.Logics.OutInlineForms.Out";
        private const string SwitchToOut1Name = "BelneVel.BasisTech.InlineForms.Logics.OutInlineForms.Out.SwitchToPulse";
        private const string SwitchToOut2Name = "BelneVel.BasisTech.InlineForms.Logics.OutInlineForms.Out.SwitchToSynOut";
        private const string StateFieldString = "Landalia.Logics.State";
        private BelneVel.KRCModel.Language.IUserText userText;

        /// <summary>
        /// Used only as the number field's upper bound; replaced in InitialiseProperties before any
        /// field is built.
        /// </summary>
        private int numInOut = 4096;

        #endregion Fields
    }
}
