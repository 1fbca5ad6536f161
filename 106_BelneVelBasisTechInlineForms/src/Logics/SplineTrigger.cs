/*
 * Edits one spline TRIGGER statement through an inline form and writes it back into the module as
 * a fold. OnDisplayInlineForm calls InitialiseProperties, which fills the public properties from
 * the passed parameters, ModuleParameters, GlobalCache and configuration defaults, and then builds
 * the fields; each field's change handler copies its value back into a property. On accept,
 * OnCloseInlineForm flushes pending input, saves the values as later defaults, and GenerateKrl
 * turns the properties into a fold holding the trigger line, its parameters and the trigger model,
 * which WriteKrl replaces or inserts. A block change goes through OnBlockChange instead, which
 * merges the changed keys and regenerates the fold directly. Path and delay each have a numeric
 * field and a text field, and the flags pathIsReal and delayIsInt decide which one is shown,
 * emitted and saved.
 */
#region Using Directives

using BelneVel.BasisTech.InlineForms.Helper;
using BelneVel.Common.Technology;
using BelneVel.Common.Technology.InlineFormGeneration;
using BelneVel.Common.Technology.Krl;
using BelneVel.Common.Technology.MovementBasics;
using BelneVel.Common.Technology.TechHandler2;
using BelneVel.Common.Technology.TechHandler2.FileWork;
using BelneVel.Common.Technology.TechHandler2.ParameterParser;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.Krl;
using BelneVel.KRCModel.Language;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Controls;

#endregion Using Directives

namespace BelneVel.BasisTech.InlineForms.Logics
{
    #region Class Documentation

    /// <summary>
    /// Defines the Trigger Assistent.
    /// </summary>

    #endregion Class Documentation

    public class SplineTrigger : InlineFormProviderBase
    {
        #region Enums

        /// <summary>
        /// Contains the trigger types available.
        /// </summary>

        public enum TriggerType
        {
            /// <summary>
            /// Trigger atomically generates an OUT when reached.
            /// </summary>
            Out = 0,

            /// <summary>
            /// Trigger atomically generates an PULSE when reached.
            /// </summary>
            Pulse = 1,

            /// <summary>
            /// Trigger atomically assigns a variable whith a value when reached.
            /// </summary>
            Assign = 2,

            /// <summary>
            /// Trigger atomically runs a function when reached.
            /// </summary>
            Func = 3
        }

        #endregion Enums

        #region Constants

        /// <summary>
        /// Parameter keys with the "Landalia." prefix name the stored trigger values in fold
        /// parameters, module parameters and the global cache; CanDoBlockChange and OnBlockChange
        /// both recognise the same twelve of these keys, so a new stored value must be added to
        /// both.
        /// </summary>
        private const string DelayParamIdentifier = "Landalia.Delay";

        /// <summary>
        /// Label keys and command names are only identifiers for generator elements and commands;
        /// the visible text is passed separately where each element is created.
        /// </summary>
        private const string DoLabelKey = "BelneVel.BasisTech.InlineForms.Logics.SplineTrigger.DoLabel";

        private const string FuncNameParamIdentifier = "Landalia.TriggerFuncName";

        private const string OnStartParamIdentifier = "Landalia.OnStart";

        private const string OutNameParamIdentifier = "Landalia.TriggerOutName";

        private const string OutParamIdentifier = "Landalia.TriggerOut";

        private const string PathFieldIdentifier = "BelneVel.BasisTech.InlineForms.SplineTriggerPath";

        /// <summary>
        /// These limits bound the numeric path field and also the $DIST_NEXT value that TeachPath
        /// accepts; the delay field uses its own literal range of -1000 to 1000 ms.
        /// </summary>
        private const double PathMaxLimit = 1000;

        private const double PathMinLimit = -1000;

        private const string PathParamIdentifier = "Landalia.Path";

        private const string PrioParamIdentifier = "Landalia.TriggerPrio";

        private const string PulseTimeParamIdentifier = "Landalia.TriggerPulseTime";

        /// <summary>
        /// Command names registered with Commands in OnFirstUsing and grouped into the soft key bar
        /// named by SoftKeyBarName.
        /// </summary>
        private const string SetPathName = "BelneVel.BasisTech.InlineForms.Logics.SplineTrigger.SetPath";

        private const string SoftKeyBarName = "BelneVel.BasisTech.InlineForms.Logics.SplineTrigger.SplineTrigger";

        private const string StateParamIdentifier = "Landalia.TriggerState";

        private const string SwitchDelayName = "BelneVel.BasisTech.InlineForms.Logics.SplineTrigger.SwitchDelay";

        private const string SwitchOnStartName = "BelneVel.BasisTech.InlineForms.Logics.SplineTrigger.SwitchOnStart";

        private const string SwitchTypeName = "BelneVel.BasisTech.InlineForms.Logics.SplineTrigger.OnTypeChanged";

        private const string TriggerWhenLabelKey = "BelneVel.BasisTech.InlineForms.Logics.SplineTrigger.TriggerWhenLabel";

        private const string TypeParamIdentifier = "Landalia.TriggerType";

        private const string VarNameParamIdentifier = "Landalia.TriggerVarName";

        private const string VarValueParamIdentifier = "Landalia.TriggerVarValue";

        #endregion Constants

        #region Fields

        /// <summary>
        /// Values that do not come from an editable field, currently the ONSTART toggle set by
        /// SwitchOnStart; GetChangedValues merges them after the field changes, and
        /// OnDisplayInlineForm starts a fresh set for each display.
        /// </summary>
        private InlineFormParameters additionalChanges = new InlineFormParameters();

        /// <summary>
        /// The delay has two fields for the same value, a numeric one and a text one for an
        /// expression; only one is visible at a time, chosen by delayIsInt.
        /// </summary>
        private InlineFormIntField delayField = null;

        private InlineFormTextField delayFieldFunc;

        /// <summary>
        /// True means Delay is emitted into KRL and saved, false means the DelayFunc text is;
        /// InitialiseProperties sets it from whether the stored delay parses as an int, and
        /// SwitchDelay toggles it.
        /// </summary>
        private bool delayIsInt = true;

        private InlineFormTextField funcNameField = null;

        /// <summary>
        /// Assign and Func fields are created the first time their type is chosen and are re-added
        /// to the group on later type switches instead of being rebuilt.
        /// </summary>
        private InlineFormTextField nameField = null;

        /// <summary>
        /// Only a label, since ONSTART has no value of its own; its visibility mirrors OnStart and
        /// is toggled by SwitchOnStart.
        /// </summary>
        private InlineFormLabel onStartLabel;

        /// <summary>
        /// The Out, OutName, State and pulse time fields are reset to null in OnDisplayInlineForm;
        /// AddPulseFields and OnTypeChanged test these references to decide between creating fields
        /// and re-adding existing ones.
        /// </summary>
        private InlineFormIntField outField = null;

        private InlineFormTextField outNameField = null;

        /// <summary>
        /// Numeric and text path fields, shown one at a time according to pathIsReal, in the same
        /// way as the two delay fields.
        /// </summary>
        private InlineFormRealField pathField;

        private InlineFormTextField pathFieldFunc;

        /// <summary>
        /// True means Path is emitted and saved, false means the PathFunc text is; set by
        /// InitialiseProperties from whether the stored path parses as a double.
        /// </summary>
        private bool pathIsReal = true;

        private InlineFormIntField prioField = null;

        private InlineFormRealField pulseTimeField = null;

        private InlineFormBoolField stateField = null;

        /// <summary>
        /// Holds the type list followed by the fields of the current trigger type; OnTypeChanged
        /// removes the old type's fields from it and adds the new type's fields.
        /// </summary>
        private InlineFormGroup triggerGroup = null;

        private InlineFormListField typeField = null;

        private InlineFormTextField varValField = null;

        /// <summary>
        /// Cached user text service, filled on first use by the UserText property.
        /// </summary>
        private IUserText userText = null;

        /// <summary>
        /// Gets the delay.
        /// </summary>
        /// <value>Delay in milliseconds.</value>
        public Int32 Delay { get; set; }

        /// <summary>
        /// Gets the function to get delay.
        /// </summary>
        /// <value>Function to get delay.</value>
        public String DelayFunc { get; set; }

        /// <summary>
        /// Gets the name of the function.
        /// </summary>
        /// <value>the name of the function.</value>
        public string FuncName { get; set; }

        /// <summary>
        /// Gets the OnStart value.
        /// </summary>
        /// <value><c>True</c> if the trigger is to be executed upon the motion start,
        /// <c>false</c> otherwise.</value>
        public Boolean OnStart { get; set; }

        /// <summary>
        /// Gets the Out value.
        /// </summary>
        /// <value>The Out value.</value>
        public Int32 Out { get; set; }

        /// <summary>
        /// Gets the name of Out.
        /// </summary>
        /// <value>name of Out.</value>
        public String OutName { get; set; }

        /// <summary>
        /// Gets the path.
        /// </summary>
        /// <value>Path distance in millimeters.</value>
        public Double Path { get; set; }

        /// <summary>
        /// Gets the function to get path.
        /// </summary>
        /// <value>The function.</value>
        public String PathFunc { get; set; }

        /// <summary>
        /// Gets the value of the priority.
        /// </summary>
        /// <value><c>-1</c> or values from 1 to 128</value>
        public Int32 Prio { get; set; }

        /// <summary>
        /// Gets the PulseTime value.
        /// </summary>
        /// <value>Pulse time in seconds.</value>
        public Double PulseTime { get; set; }

        /// <summary>
        /// Gets the State value.
        /// </summary>
        /// <value>State of the Out.</value>
        public Boolean State { get; set; }

        /// <summary>
        /// Gets the type value.
        /// </summary>
        /// <value>The value.</value>
        public TriggerType Type { get; set; }

        /// <summary>
        /// Gets the name of the variable that shall be set.
        /// </summary>
        /// <value>the name of the variable.</value>
        public string VariableName { get; set; }

        /// <summary>
        /// Gets the value that shall be given to the inline form.
        /// </summary>
        /// <value>the value of the variable.</value>
        public string VariableValue { get; set; }

        /// <summary>
        /// Gets the user text service.
        /// </summary>
        /// <value>The user text service.</value>
        public IUserText UserText
        {
            // The service is fetched through GetService on first access and kept; because of the
            // ?? operator, a null result is fetched again on the next access.
            get
            {
                return userText ?? (userText = GetService<IUserText>());
            }
        }

        #endregion Fields

        /// <summary>
        /// Decides whether the form may close: pending input is flushed first so the properties
        /// hold what was last typed, then generator errors are checked, then type-specific rules;
        /// the first failing rule shows its message and returns false.
        /// </summary>
        protected override bool CanCloseInlineForm()
        {
            InlineFormGenerator.UpdatePendingInputs();

            if (!InlineFormGenerator.CheckInlineformForErrorsAndWriteMessage(Messages))
            {
                return false;
            }

            // Out and Pulse have no extra checks here; Assign needs both a variable name and a
            // value, Func needs a function name and a non-zero priority.
            switch (Type)
            {
                case TriggerType.Assign:
                    if (string.IsNullOrEmpty(VariableName))
                    {
                        Messages.ShowMessage("NotAllowedVarNameEmpty");
                        return false;
                    }
                    else if (string.IsNullOrEmpty(VariableValue))
                    {
                        Messages.ShowMessage("NotAllowedValueEmpty");
                        return false;
                    }

                    break;

                case TriggerType.Func:
                    if (string.IsNullOrEmpty(FuncName))
                    {
                        Messages.ShowMessage("FieldMustNotBeEmpty");
                        return false;
                    }
                    // The priority field allows -1 to 128, so 0 can be entered there and is only
                    // rejected at this point.
                    if (Prio == 0)
                    {
                        Messages.ShowMessage("NotAllowedVarPrio0");
                        return false;
                    }

                    break;
            }

            return true;
        }

        /// <summary>
        /// Returns true as soon as the changed parameters contain any key this trigger stores;
        /// otherwise the base class decides.
        /// </summary>
        protected override bool CanDoBlockChange(InlineFormParameters parameters)
        {
            if (parameters.ContainsKey(PathParamIdentifier))
            {
                return true;
            }
            if (parameters.ContainsKey(OnStartParamIdentifier))
            {
                return true;
            }
            if (parameters.ContainsKey(DelayParamIdentifier))
            {
                return true;
            }
            if (parameters.ContainsKey(TypeParamIdentifier))
            {
                return true;
            }
            if (parameters.ContainsKey(OutParamIdentifier))
            {
                return true;
            }
            if (parameters.ContainsKey(OutNameParamIdentifier))
            {
                return true;
            }
            if (parameters.ContainsKey(StateParamIdentifier))
            {
                return true;
            }
            if (parameters.ContainsKey(PulseTimeParamIdentifier))
            {
                return true;
            }
            if (parameters.ContainsKey(VarNameParamIdentifier))
            {
                return true;
            }
            if (parameters.ContainsKey(VarValueParamIdentifier))
            {
                return true;
            }
            if (parameters.ContainsKey(FuncNameParamIdentifier))
            {
                return true;
            }
            if (parameters.ContainsKey(PrioParamIdentifier))
            {
                return true;
            }

            // None of the trigger keys is present, e.g. only a key of another provider changed, so
            // the base rule applies.
            return base.CanDoBlockChange(parameters);
        }

        /// <summary>
        /// The form opens only where CheckFold.IsOnSplineFold reports the module position as inside
        /// a spline fold; anywhere else a message is shown and opening is refused.
        /// </summary>
        protected override bool CanOpenInlineForm()
        {
            if (CheckFold.IsOnSplineFold(Module))
            {
                return true;
            }
            Messages.ShowMessage("NotAllowedOutsideAnOpenedSplineFold");
            return false;
        }

        /// <summary>
        /// Collects the generator's changed field values, then the extra values in
        /// additionalChanges; AddOrChange lets a later entry with the same key replace an earlier
        /// one, so the extra values take precedence.
        /// </summary>
        protected override InlineFormParameters GetChangedValues()
        {
            InlineFormParameters ret = new InlineFormParameters();

            foreach (KeyValuePair<string, string> pair in InlineFormGenerator.GetChangedValues())
            {
                // Transfare all chanched inline form field.

                string key = pair.Key;
                // Path and delay values may come from the "Landalia.PathFunc" or
                // "Landalia.DelayFunc" text field. Stripping "Func" maps both onto the same
                // parameter key as the numeric field, so the parameters store one path and one
                // delay whichever field is in use.
                if (key.StartsWith(PathParamIdentifier) || key.StartsWith(DelayParamIdentifier))
                {
                    // Remove the name insertion "Func", because only the selected value have to be transfered.
                    key = key.Replace("Func", String.Empty);
                }

                ret.AddOrChange(key, pair.Value);
            }

            // Add extra values.
            foreach (KeyValuePair<string, string> pair in additionalChanges)
            {
                // Added after the field values, so the ONSTART state recorded by SwitchOnStart is
                // reported even though no field carries it.
                ret.AddOrChange(pair.Key, pair.Value);
            }

            return ret;
        }

        /// <summary>
        /// Applies a block change to this fold: each recognised key present in changedParameters
        /// overwrites the same key in parametersOfMe, the merged set is loaded into the properties,
        /// and the fold is regenerated and replaced.
        /// </summary>
        protected override void OnBlockChange(InlineFormParameters changedPointParameters, InlineFormParameters parametersOfMe, InlineFormParameters changedParameters)
        {
            if (changedParameters.ContainsKey(PathParamIdentifier))
            {
                parametersOfMe.AddOrChange(PathParamIdentifier, changedParameters[PathParamIdentifier]);
            }
            if (changedParameters.ContainsKey(OnStartParamIdentifier))
            {
                parametersOfMe.AddOrChange(OnStartParamIdentifier, changedParameters[OnStartParamIdentifier]);
            }
            if (changedParameters.ContainsKey(DelayParamIdentifier))
            {
                parametersOfMe.AddOrChange(DelayParamIdentifier, changedParameters[DelayParamIdentifier]);
            }
            if (changedParameters.ContainsKey(TypeParamIdentifier))
            {
                parametersOfMe.AddOrChange(TypeParamIdentifier, changedParameters[TypeParamIdentifier]);
            }
            if (changedParameters.ContainsKey(OutParamIdentifier))
            {
                parametersOfMe.AddOrChange(OutParamIdentifier, changedParameters[OutParamIdentifier]);
            }
            if (changedParameters.ContainsKey(OutNameParamIdentifier))
            {
                parametersOfMe.AddOrChange(OutNameParamIdentifier, changedParameters[OutNameParamIdentifier]);
            }
            if (changedParameters.ContainsKey(StateParamIdentifier))
            {
                parametersOfMe.AddOrChange(StateParamIdentifier, changedParameters[StateParamIdentifier]);
            }
            if (changedParameters.ContainsKey(PulseTimeParamIdentifier))
            {
                parametersOfMe.AddOrChange(PulseTimeParamIdentifier, changedParameters[PulseTimeParamIdentifier]);
            }
            if (changedParameters.ContainsKey(VarNameParamIdentifier))
            {
                parametersOfMe.AddOrChange(VarNameParamIdentifier, changedParameters[VarNameParamIdentifier]);
            }
            if (changedParameters.ContainsKey(VarValueParamIdentifier))
            {
                parametersOfMe.AddOrChange(VarValueParamIdentifier, changedParameters[VarValueParamIdentifier]);
            }
            if (changedParameters.ContainsKey(FuncNameParamIdentifier))
            {
                parametersOfMe.AddOrChange(FuncNameParamIdentifier, changedParameters[FuncNameParamIdentifier]);
            }
            if (changedParameters.ContainsKey(PrioParamIdentifier))
            {
                parametersOfMe.AddOrChange(PrioParamIdentifier, changedParameters[PrioParamIdentifier]);
            }

            // InitialiseProperties also decides pathIsReal and delayIsInt from the merged values,
            // so a block change that sets a non-numeric path or delay switches this fold to the
            // expression form.
            InitialiseProperties(parametersOfMe);
            string krl = GenerateKrl();
            // The regenerated fold replaces the current one in place; no cursor movement or
            // insertion happens on this path.
            Module.ReplaceCurrentFold(krl);
        }

        /// <summary>
        /// The base handler runs first; on cancel nothing else happens and the module is left
        /// unchanged.
        /// </summary>
        protected override void OnCloseInlineForm(bool accept)
        {
            base.OnCloseInlineForm(accept);

            if (accept)
            {
                InlineFormGenerator.UpdatePendingInputs();
                // Saving here makes the accepted values the defaults that InitialiseProperties
                // finds in GlobalCache and ModuleParameters the next time the form opens.
                SaveLastUsedValuesToGlobalCacheAndModuleParameters();

                string krl = GenerateKrl();
                WriteKrl(krl);
            }
        }

        /// <summary>
        /// Builds the form for the given parameters: per-display state is reset, properties are
        /// loaded, and the fields are added in the order of the parts of the generated TRIGGER
        /// line.
        /// </summary>
        protected override Control OnDisplayInlineForm(InlineFormParameters parameters, params object[] transferParameters)
        {
            // Clearing the Out-related references makes AddPulseFields and OnTypeChanged create
            // new fields for this display instead of re-adding ones from an earlier display.
            additionalChanges = new InlineFormParameters();
            outField = null;
            outNameField = null;
            stateField = null;
            pulseTimeField = null;
            InitialiseProperties(parameters);

            // Label, path, ONSTART, delay and DO group follow the order "TRIGGER WHEN PATH=...
            // ONSTART DELAY=... DO ...".
            AddTriggerWhenLabel();
            AddPathField();
            AddOnStartField();
            AddDelayField();
            AddTriggerGroup();

            // Soft key 2 of this bar, disabled in OnFirstUsing, is enabled only when Editor
            // reports a selected program.
            SoftKeyBars[SoftKeyBarName].SetSoftKeyEnabled(2, Editor.IsProgramSelected);
            SoftKeyBars[SoftKeyBarName].Show();

            return InlineFormGenerator.GenerateControl(string.Empty);
        }

        /// <summary>
        /// Registers the three commands and the soft key bar that groups them; soft key 2 starts
        /// disabled until OnDisplayInlineForm sets it from the program selection.
        /// </summary>
        protected override void OnFirstUsing()
        {
            base.OnFirstUsing();

            Commands.AddCommand(SetPathName, "BasisTech#SetPath", SetPath);
            Commands.AddCommand(SwitchOnStartName, "BasisTech#SwitchOnStart", SwitchOnStart);
            Commands.AddCommand(SwitchDelayName, "BasisTech#switchDelay", SwitchDelay);

            SoftKeyBars.AddSoftKeyBar(SoftKeyBarName, SetPathName, SwitchOnStartName, SwitchDelayName);
            SoftKeyBars[SoftKeyBarName].SetSoftKeyEnabled(2, false);
        }

        /// <summary>
        /// Converts an older parameter set: numbered keys are copied under new lowercase names, and
        /// the "Variant" value picks the trigger type and the name under which key "14" is stored.
        /// </summary>
        protected override InlineFormParameters OnMigrateParameters(InlineFormParameters parameters)
        {
            InlineFormParameters migratedParameters = base.OnMigrateParameters(parameters);

            // The provider name is always recorded, so the migrated fold is tied to this provider.
            migratedParameters.Add("IlfProvider", ProviderName);

            if (parameters.ContainsKey("12"))
            {
                migratedParameters.Add("name", parameters["12"]);
            }

            if (parameters.ContainsKey("13"))
            {
                migratedParameters.Add("out", parameters["13"]);
            }

            if (parameters.ContainsKey("16"))
            {
                migratedParameters.Add("state", parameters["16"]);
            }

            if (parameters.ContainsKey("18"))
            {
                migratedParameters.Add("pulsetime", parameters["18"]);
            }

            // Worked case: Variant "DO_PULSE_TYPE" with a "14" entry adds "outname" with that
            // value and "triggertype" "1"; a Variant matching none of the cases adds no
            // "triggertype" at all.
            switch (parameters["Variant"])
            {
                case "DO_SETOUT_TYPE":
                    Type = TriggerType.Out;
                    migratedParameters.Add("triggertype", "0");
                    break;

                case "DO_PULSE_TYPE":
                    // Key "14" is read only inside a case, and its meaning differs per variant:
                    // out name, assigned value or priority.
                    if (parameters.ContainsKey("14"))
                    {
                        migratedParameters.Add("outname", parameters["14"]);
                    }
                    Type = TriggerType.Pulse;
                    migratedParameters.Add("triggertype", "1");
                    break;

                case "TRIGGER_ASSIGN":
                    if (parameters.ContainsKey("14"))
                    {
                        migratedParameters.Add("value", parameters["14"]);
                    }
                    Type = TriggerType.Assign;
                    migratedParameters.Add("triggertype", "2");
                    break;

                case "TRIGGER_FUNCTION":
                    if (parameters.ContainsKey("14"))
                    {
                        migratedParameters.Add("prio", parameters["14"]);
                    }
                    Type = TriggerType.Func;

                    // TRIGGER_FUNCTION writes "triggertype" as "3", the code of Func. The Type
                    // assignments in this method change this instance, not the migrated
                    // parameters.
                    migratedParameters.Add("triggertype", "3");
                    break;
            }

            return migratedParameters;
        }

        /// <summary>
        /// The value field is labelled "=" so the row reads as "name = value", matching the " DO
        /// name = value" text GenerateKrl writes.
        /// </summary>
        private void AddAssignFields(string currentName, string currentVarVal)
        {
            nameField = triggerGroup.AddTextField(VarNameParamIdentifier, currentName, OnVarNameChanged);

            varValField = triggerGroup.AddTextField(VarValueParamIdentifier, currentVarVal, OnVarValueChanged);
            varValField.Label = "=";
        }

        /// <summary>
        /// Creates both delay fields every time; the numeric one allows -1000 to 1000 in steps of
        /// 1, and the text one takes an expression.
        /// </summary>
        private void AddDelayField()
        {
            delayField = InlineFormGenerator.AddIntField(DelayParamIdentifier, -1000, 1000, Delay, OnDelayChanged);
            delayField.Label = "DELAY=";
            delayField.Step = 1;
            delayField.Unit = "ms";
            delayField.IsEnabled = true;

            delayFieldFunc = InlineFormGenerator.AddTextField("Landalia.DelayFunc", DelayFunc, OnDelayFuncChanged);
            delayFieldFunc.Label = "DELAY=";
            delayFieldFunc.Unit = "ms";
            delayFieldFunc.IsEnabled = true;

            // Exactly one of the two fields is visible; SwitchDelay later flips both visibilities
            // together with delayIsInt.
            if (delayIsInt)
            {
                delayField.IsVisible = true;
                delayFieldFunc.IsVisible = false;
            }
            else
            {
                delayField.IsVisible = false;
                delayFieldFunc.IsVisible = true;
            }
        }

        /// <summary>
        /// Creates the function name and priority fields in the trigger group.
        /// </summary>
        private void AddFuncFields(string currentName, int currentPrio)
        {
            funcNameField = triggerGroup.AddTextField(FuncNameParamIdentifier, currentName, OnFuncNameChanged);

            // The -1 to 128 range matches the documented priority values; 0 lies inside it and is
            // refused later by CanCloseInlineForm.
            prioField = triggerGroup.AddIntField(PrioParamIdentifier, -1, 128, currentPrio, OnPrioChanged);
            prioField.Label = "PRIO=";
        }

        /// <summary>
        /// Adds the ONSTART label visible only when OnStart is true; it carries no input and is
        /// toggled through SwitchOnStart.
        /// </summary>
        private void AddOnStartField()
        {
            onStartLabel = InlineFormGenerator.AddLabel(OnStartParamIdentifier, "ONSTART");
            if (OnStart)
            {
                onStartLabel.IsVisible = true;
            }
            else
            {
                onStartLabel.IsVisible = false;
            }
        }

        /// <summary>
        /// Creates the output number, output name and state fields in the trigger group.
        /// </summary>
        private void AddOutFields(int currentOut, string currentOutName, bool currentState)
        {
            // The upper bound of the output number is read from $NUM_OUT when the fields are
            // built, so the range is 1 to that count.
            int numberOfOut = Variables.GetIntVariable("$NUM_OUT");
            outField = triggerGroup.AddIntField(OutParamIdentifier, 1, numberOfOut, currentOut, OnOutChanged);
            outField.Step = 1;

            outNameField = triggerGroup.AddTextField(OutNameParamIdentifier, currentOutName, OnOutNameChanged);
            // The name field is read-only in the form; OnOutChanged refills it from the user text
            // configuration whenever the output number changes.
            outNameField.IsEnabled = false;

            stateField = triggerGroup.AddBoolField(StateParamIdentifier, currentState, OnStateChanged);
            stateField.Label = "State";
        }

        /// <summary>
        /// Creates both path fields; the numeric one spans PathMinLimit to PathMaxLimit in 0.5 mm
        /// steps.
        /// </summary>
        private void AddPathField()
        {
            pathField = InlineFormGenerator.AddRealField(PathParamIdentifier, PathMinLimit, PathMaxLimit, Path, OnPathChanged);
            pathField.Label = "PATH=";
            pathField.Step = 0.5;
            pathField.Unit = "mm";
            pathField.IsEnabled = true;

            pathFieldFunc = InlineFormGenerator.AddTextField("Landalia.PathFunc", PathFunc, OnPathFuncChanged);
            pathFieldFunc.Label = "PATH=";
            pathFieldFunc.Unit = "mm";
            pathFieldFunc.IsVisible = false;

            // As with the delay, exactly one path field ends up visible, chosen by pathIsReal.
            if (pathIsReal)
            {
                pathField.IsVisible = true;
                pathFieldFunc.IsVisible = false;
            }
            else
            {
                pathField.IsVisible = false;
                pathFieldFunc.IsVisible = true;
            }
        }

        /// <summary>
        /// Pulse uses the Out fields plus a pulse time field.
        /// </summary>
        private void AddPulseFields(int currentOut, string currentOutName, bool currentState, double currentPulseTime)
        {
            // If the Out fields already exist, e.g. after switching from Out in the same display,
            // they are re-added to the group rather than created again, so their values carry
            // over.
            if (outField == null)
            {
                AddOutFields(currentOut, currentOutName, currentState);
            }
            else
            {
                triggerGroup.AddField(outField);
                triggerGroup.AddField(outNameField);
                triggerGroup.AddField(stateField);
            }

            // Pulse time is limited to 0 to 3 seconds.
            pulseTimeField = triggerGroup.AddRealField(PulseTimeParamIdentifier, 0, 3, currentPulseTime, OnPulseTimeChanged);
            pulseTimeField.Label = "Time=";
            pulseTimeField.Unit = "s";
        }

        /// <summary>
        /// Adds the "DO" label and the group holding the type list and the fields of the current
        /// type.
        /// </summary>
        private void AddTriggerGroup()
        {
            InlineFormGenerator.AddLabel(DoLabelKey, "DO");
            triggerGroup = InlineFormGenerator.AddGroup();

            // The list keys equal the TriggerType names, which lets OnTypeChanged switch on them
            // and lets the stored Type.ToString() value be parsed back by Enum.TryParse.
            typeField = triggerGroup.AddListField(TypeParamIdentifier, new Dictionary<string, string>()
                {
                    {"Out", "OUT"},
                    {"Pulse", "PULSE"},
                    {"Assign", "ASSIGN"},
                    {"Func", "FUNC"}
                }, OnTypeChanged);

            // The list selection and the initial type fields are taken from the properties already
            // loaded by InitialiseProperties.
            switch (Type)
            {
                case TriggerType.Out:
                    typeField.Value = "Out";
                    AddOutFields(Out, OutName, State);
                    break;

                case TriggerType.Pulse:
                    typeField.Value = "Pulse";
                    AddPulseFields(Out, OutName, State, PulseTime);
                    break;

                case TriggerType.Assign:
                    typeField.Value = "Assign";
                    AddAssignFields(VariableName, VariableValue);
                    break;

                case TriggerType.Func:
                    typeField.Value = "Func";
                    AddFuncFields(FuncName, Prio);
                    break;
            }
        }

        private void AddTriggerWhenLabel()
        {
            InlineFormGenerator.AddLabel(TriggerWhenLabelKey, "TRIGGER WHEN");
        }

        /// <summary>
        /// Builds the fold text: a header line, the stored parameters between "FoldParametersStart"
        /// and "FoldParametersEnd", the SplTrigger statement and the fold end, returned as KRL by
        /// StatementList.ToKrl.
        /// </summary>
        private string GenerateKrl()
        {
            string pathValue, delayValue;
            string onStartString = string.Empty;

            if (OnStart)
            {
                onStartString = " ONSTART";
            }

            // Path and delay each come either from the number, converted with KrlConvert, or from
            // the expression text, according to pathIsReal and delayIsInt.
            if (pathIsReal)
            {
                pathValue = KrlConvert.ToString(Path);
            }
            else
            {
                pathValue = PathFunc;
            }

            if (delayIsInt)
            {
                delayValue = KrlConvert.ToString(Delay);
            }
            else
            {
                delayValue = DelayFunc;
            }

            string typeString = string.Empty;
            // Worked case for Assign: pathValue "10", OnStart true, delayValue "0", VariableName
            // "A", VariableValue "1" give the header "TRIGGER WHEN PATH=10 ONSTART DELAY=0 DO A =
            // 1 ;%{PE}".
            switch (Type)
            {
                case TriggerType.Out:
                    typeString = string.Format(" DO OUT {0} '{1}' State = {2}", KrlConvert.ToString(Out), OutName, KrlConvert.ToString(State));
                    break;

                case TriggerType.Pulse:
                    typeString = string.Format(" DO PULSE {0} '{1}' State = {2} Time = {3}", KrlConvert.ToString(Out), OutName, KrlConvert.ToString(State), KrlConvert.ToString(PulseTime));
                    break;

                case TriggerType.Assign:
                    typeString = string.Format(" DO {0} = {1}", VariableName, VariableValue);
                    break;

                case TriggerType.Func:
                    typeString = string.Format(" DO {0} Prio = {1}", FuncName, KrlConvert.ToString(Prio));
                    break;
            }

            StatementList triggerList = new StatementList();
            // The doubled braces in the format string produce the literal "{PE}" in the header
            // text.
            triggerList.Add(new Fold { Value = string.Format("TRIGGER WHEN PATH={0}{1} DELAY={2}{3} ;%{{PE}}", pathValue, onStartString, delayValue, typeString) });

            // The parameters hold the same path and delay strings used in the header, so reopening
            // the fold restores the form that was written.
            triggerList.Add(GetParameters(pathValue, delayValue), "FoldParametersStart", "FoldParametersEnd");

            Trigger trigger = null;
            // Second pass over the type builds the statement model; the path string is converted
            // to a number with the invariant culture for each trigger variant.
            switch (Type)
            {
                case TriggerType.Out:
                    // The system output array element is built from the output number, e.g. Out 5
                    // gives "$OUT[5]", and the assignment sets it to the state.
                    string outString = string.Format("$OUT[{0}]", Out);

                    Assignment outAssignment = new Assignment(outString);
                    outAssignment.SetId(outString, KrlConvert.ToString(State));

                    trigger = new Trigger(false, Convert.ToDouble(pathValue, CultureInfo.InvariantCulture), delayValue, outAssignment);

                    break;

                case TriggerType.Pulse:
                    string pulseString = string.Format("$OUT[{0}]", Out);

                    // PULSE is called with the output element, the state and the pulse time.
                    Call callOut = new Call("PULSE", new Id(pulseString), new Id(KrlConvert.ToString(State)), PulseTime);

                    trigger = new Trigger(false, Convert.ToDouble(pathValue, CultureInfo.InvariantCulture), delayValue, callOut);

                    break;

                case TriggerType.Assign:
                    Assignment assignment = new Assignment(VariableName);
                    assignment.SetId(VariableName, VariableValue);

                    trigger = new Trigger(false, Convert.ToDouble(pathValue, CultureInfo.InvariantCulture), delayValue, assignment);

                    break;

                case TriggerType.Func:
                    Call funcCall = new Call(FuncName);

                    // Only the Func variant passes the priority on to the Trigger.
                    trigger = new Trigger(false, Convert.ToDouble(pathValue, CultureInfo.InvariantCulture), delayValue, funcCall, Prio);

                    break;

                default:
                    // Reached only for a Type value outside the four named ones, which then gets
                    // an empty Trigger.
                    trigger = new Trigger();
                    break;
            }

            // The path is also set as an arithmetic expression from the same number.
            trigger.PathExpression = new ExpressionArithmetic(Convert.ToDouble(pathValue, CultureInfo.InvariantCulture));

            triggerList.Add(new SplTrigger { Trigger = trigger });

            triggerList.Add(new FoldEnd());

            return triggerList.ToKrl();
        }

        /// <summary>
        /// Looks up the configured text for key "OUT_n" in the "IO" section, e.g. output 5 reads
        /// "OUT_5".
        /// </summary>
        private string GetNameOfOutput(int number)
        {
            string name = string.Format("OUT_{0}", number);
            return UserText.GetConfigString(true, "IO", name);
        }

        /// <summary>
        /// Builds the parameters stored in the fold: provider name, path, ONSTART, delay and type,
        /// plus only the keys of the current type; the output name is not stored and is looked up
        /// again on load.
        /// </summary>
        private InlineFormParameters GetParameters(string path, string delay)
        {
            InlineFormParameters parameters = new InlineFormParameters();

            parameters.Add("IlfProvider", ProviderName);

            parameters.Add(PathParamIdentifier, path);
            parameters.Add(OnStartParamIdentifier, KrlConvert.ToString(OnStart));
            parameters.Add(DelayParamIdentifier, delay);
            parameters.Add(TypeParamIdentifier, Type.ToString());
            switch (Type)
            {
                case TriggerType.Out:
                    parameters.Add(OutParamIdentifier, KrlConvert.ToString(Out));
                    parameters.Add(StateParamIdentifier, KrlConvert.ToString(State));
                    break;

                case TriggerType.Pulse:
                    parameters.Add(OutParamIdentifier, KrlConvert.ToString(Out));
                    parameters.Add(StateParamIdentifier, KrlConvert.ToString(State));
                    parameters.Add(PulseTimeParamIdentifier, KrlConvert.ToString(PulseTime));
                    break;

                case TriggerType.Assign:
                    // Free text entered by the user is encoded with EncodeParameter;
                    // InitialiseProperties decodes the same keys with DecodeParameter.
                    parameters.Add(VarNameParamIdentifier, VariableName.EncodeParameter());
                    parameters.Add(VarValueParamIdentifier, VariableValue.EncodeParameter());
                    break;

                case TriggerType.Func:
                    parameters.Add(FuncNameParamIdentifier, FuncName.EncodeParameter());
                    parameters.Add(PrioParamIdentifier, KrlConvert.ToString(Prio));
                    break;
            }

            return parameters;
        }

        /// <summary>
        /// Loads the properties; each value goes through ParameterHelper.GetInitialValue with the
        /// given parameters, ModuleParameters and GlobalCache, and a value from Configuration as
        /// fallback.
        /// </summary>
        private void InitialiseProperties(InlineFormParameters parameters)
        {
            // Get Path or Path function.
            double pathFromConfig = Configuration.GetValue("Ilf.SplinTrigger.Path", 0.0);
            string pathFromCfgStr = Configuration.GetValue<string>("Ilf.SplinTrigger.Path", string.Empty);
            double pathTest;
            // The stored path decides the mode: text that parses as a double under the current
            // culture, e.g. "10", loads Path from parameters; other text, e.g. an expression,
            // loads PathFunc from parameters instead.
            if (double.TryParse(ParameterHelper.GetInitialValue(PathParamIdentifier, parameters, ModuleParameters, GlobalCache, "0.0"), out pathTest))
            {
                Path = ParameterHelper.GetInitialValue(PathParamIdentifier, parameters, ModuleParameters, GlobalCache, pathFromConfig);
                // The other form is looked up with an empty parameter set, so it gets only the
                // module, cache or configuration value and does not receive the text that failed
                // to parse.
                PathFunc = ParameterHelper.GetInitialValue(PathParamIdentifier, new InlineFormParameters(), ModuleParameters, GlobalCache, pathFromCfgStr);
                pathIsReal = true;
            }
            else
            {
                Path = ParameterHelper.GetInitialValue(PathParamIdentifier, new InlineFormParameters(), ModuleParameters, GlobalCache, pathFromConfig);
                PathFunc = ParameterHelper.GetInitialValue(PathParamIdentifier, parameters, ModuleParameters, GlobalCache, pathFromCfgStr);
                pathIsReal = false;
            }

            // ONSTART is resolved the same way with a configured boolean as default.
            bool onStartFromCfg = Configuration.GetValue("Ilf.SplinTrigger.Onstart", false);
            OnStart = ParameterHelper.GetInitialValue(OnStartParamIdentifier, parameters, ModuleParameters, GlobalCache, onStartFromCfg);

            // Get Delay or Delay function.
            int delayFromCfg = Configuration.GetValue("Ilf.SplinTrigger.Delay", 0);
            string delayFromCfgStr = Configuration.GetValue<string>("Ilf.SplinTrigger.Delay", string.Empty);
            int intDelay;
            // Same scheme as the path using int.TryParse: "20" selects the numeric delay, while
            // "20.5" or an expression selects the text form.
            if (int.TryParse(ParameterHelper.GetInitialValue(DelayParamIdentifier, parameters, ModuleParameters, GlobalCache, "0"), out intDelay))
            {
                Delay = ParameterHelper.GetInitialValue(DelayParamIdentifier, parameters, ModuleParameters, GlobalCache, delayFromCfg);
                DelayFunc = ParameterHelper.GetInitialValue(DelayParamIdentifier, new InlineFormParameters(), ModuleParameters, GlobalCache, delayFromCfgStr);
                delayIsInt = true;
            }
            else
            {
                Delay = ParameterHelper.GetInitialValue(DelayParamIdentifier, new InlineFormParameters(), ModuleParameters, GlobalCache, delayFromCfg);
                DelayFunc = ParameterHelper.GetInitialValue(DelayParamIdentifier, parameters, ModuleParameters, GlobalCache, delayFromCfgStr);
                delayIsInt = false;
            }

            // The configured default type is an integer cast to the enum, so a configured 3 means
            // Func.
            TriggerType defaultTriggerType = (TriggerType)Configuration.GetValue("Ilf.SplinTrigger.TriggerType", 0);
            TriggerType parameterTriggerType;
            // Enum.TryParse with ignoreCase true accepts "pulse" as well as "Pulse", and also
            // numeric text such as "2" for Assign; text that does not parse falls back to the
            // configured default.
            if (Enum.TryParse(ParameterHelper.GetInitialValue(TypeParamIdentifier, parameters, ModuleParameters, GlobalCache, defaultTriggerType.ToString()), true, out parameterTriggerType))
            {
                Type = parameterTriggerType;
            }
            else
            {
                Type = defaultTriggerType;
            }

            int defaultOut = Configuration.GetValue("Ilf.SplinTrigger.OUT", 1);
            bool defaultState = Configuration.GetValue("Ilf.SplinTrigger.State", true);
            double defaultPulseTime = Configuration.GetValue("Ilf.SplinTrigger.PulseTime", 0.0);
            string defaultVariableName = Configuration.GetValue<string>("Ilf.SplinTrigger.VariableName", string.Empty);
            string defaultVariableValue = Configuration.GetValue<string>("Ilf.SplinTrigger.VariableValue", string.Empty);
            string defaultFuncName = Configuration.GetValue<string>("Ilf.SplinTrigger.FuncName", string.Empty);
            int defaultPrio = Configuration.GetValue("Ilf.SplinTrigger.Prio", -1);
            // Only the properties of the current type are loaded; those of other types keep
            // whatever values this instance already had.
            switch (Type)
            {
                case TriggerType.Out:
                    Out = ParameterHelper.GetInitialValue(OutParamIdentifier, parameters, ModuleParameters, GlobalCache, defaultOut);
                    // The output name is always refreshed from the user text configuration and
                    // never taken from stored parameters.
                    OutName = GetNameOfOutput(Out);
                    State = ParameterHelper.GetInitialValue(StateParamIdentifier, parameters, ModuleParameters, GlobalCache, defaultState);
                    break;

                case TriggerType.Pulse:
                    Out = ParameterHelper.GetInitialValue(OutParamIdentifier, parameters, ModuleParameters, GlobalCache, defaultOut);
                    OutName = GetNameOfOutput(Out);
                    State = ParameterHelper.GetInitialValue(StateParamIdentifier, parameters, ModuleParameters, GlobalCache, defaultState);
                    PulseTime = ParameterHelper.GetInitialValue(PulseTimeParamIdentifier, parameters, ModuleParameters, GlobalCache, defaultPulseTime);
                    break;

                case TriggerType.Assign:
                    VariableName = ParameterHelper.GetInitialValue(VarNameParamIdentifier, parameters, ModuleParameters, GlobalCache, defaultVariableName).DecodeParameter();
                    VariableValue = ParameterHelper.GetInitialValue(VarValueParamIdentifier, parameters, ModuleParameters, GlobalCache, defaultVariableValue).DecodeParameter();
                    break;

                case TriggerType.Func:
                    FuncName = ParameterHelper.GetInitialValue(FuncNameParamIdentifier, parameters, ModuleParameters, GlobalCache, defaultFuncName).DecodeParameter();
                    Prio = ParameterHelper.GetInitialValue(PrioParamIdentifier, parameters, ModuleParameters, GlobalCache, defaultPrio);
                    break;
            }
        }

        /// <summary>
        /// Inserts the KRL lines at a point derived from the cursor line at opening and returns
        /// that line number.
        /// </summary>
        private int InsertLinesInSplinFold(string lines)
        {
            // Stelle fest ob der Cursor vor der CPSplFoldNumber gestartet wurde oder auf einer CPSplFoldNumber.

            int inspoint = Module.LineCursorWasOnOpening;
            FoldModelFold fold = Module.FoldModel.GetFoldByLineNumber(Module.LineCursorWasOnOpening);
            // No fold at the cursor line: the lines go at the cursor line itself.
            if (fold == null)
            {
                inspoint = Module.LineCursorWasOnOpening;
            }
            else if (fold.IsSplineFold() || fold.IsPtpSplineFold())
            {
                // On the start line of a spline or PTP spline fold the insertion point becomes the
                // end line of its first child fold, and a closed fold under the cursor is opened
                // first; elsewhere inside such a fold the cursor line is used.
                if (fold.StartLine.LineNumber == Module.LineCursorWasOnOpening)
                {
                    inspoint = fold.Children.Where(f => f is FoldModelFold).Cast<FoldModelFold>().First().EndLine.LineNumber;
                    if (Module.IsCursorOnClosedFold)
                    {
                        Module.OpenCloseFoldCursorIsOn();
                    }
                }
                else
                {
                    inspoint = Module.LineCursorWasOnOpening;
                }
            }
            else
            {
                // Inside another kind of fold, a closed fold moves the insertion point to its end
                // line; an open one keeps the cursor line.
                if (Module.IsCursorOnClosedFold)
                {
                    inspoint = fold.EndLine.LineNumber;
                }
            }

            Module.InsertLines(inspoint, lines);
            return inspoint;
        }

        #region EventHandler
        /// <summary>
        /// These handlers copy field values into the properties; the KRL and saved values are
        /// produced from the properties when the form is accepted.
        /// </summary>
        private void OnDelayChanged(ChildBase field, int oldValue, int newValue)
        {
            Delay = newValue;
        }

        private void OnDelayFuncChanged(ChildBase field, string oldValue, string newValue)
        {
            DelayFunc = newValue;
        }

        private void OnFuncNameChanged(ChildBase field, string oldValue, string newValue)
        {
            FuncName = newValue;
        }

        /// <summary>
        /// A new output number also refreshes the output name from the configuration and shows it
        /// in the read-only name field when that field exists.
        /// </summary>
        private void OnOutChanged(ChildBase field, int oldValue, int newValue)
        {
            Out = newValue;
            OutName = GetNameOfOutput(Out);

            if (outNameField != null)
            {
                outNameField.Value = OutName;
            }
        }

        private void OnOutNameChanged(ChildBase field, string oldValue, string newValue)
        {
            OutName = newValue;
        }

        private void OnPathChanged(ChildBase field, double oldValue, double newValue)
        {
            Path = newValue;
        }

        private void OnPathFuncChanged(ChildBase field, string oldValue, string newValue)
        {
            PathFunc = newValue;
        }

        private void OnPrioChanged(ChildBase field, int oldValue, int newValue)
        {
            Prio = newValue;
        }

        private void OnPulseTimeChanged(ChildBase field, double oldValue, double newValue)
        {
            PulseTime = newValue;
        }

        private void OnStateChanged(ChildBase field, bool oldValue, bool newValue)
        {
            State = newValue;
        }

        /// <summary>
        /// Swaps the group's fields when the type changes: fields of oldValue are removed, fields
        /// of newValue are re-added if they already exist or created with defaults otherwise, and
        /// Type is set to match.
        /// </summary>
        private void OnTypeChanged(ChildBase childBase, string oldValue, string newValue)
        {
            bool changed = true;

            // Remove depending on oldValue.
            switch (oldValue)
            {
                case "Out":
                    triggerGroup.RemoveIlfField(outField);
                    triggerGroup.RemoveIlfField(outNameField);
                    triggerGroup.RemoveIlfField(stateField);
                    break;

                case "Pulse":
                    triggerGroup.RemoveIlfField(outField);
                    triggerGroup.RemoveIlfField(outNameField);
                    triggerGroup.RemoveIlfField(stateField);
                    triggerGroup.RemoveIlfField(pulseTimeField);
                    break;

                case "Assign":
                    triggerGroup.RemoveIlfField(nameField);
                    triggerGroup.RemoveIlfField(varValField);
                    break;

                case "Func":
                    triggerGroup.RemoveIlfField(funcNameField);
                    triggerGroup.RemoveIlfField(prioField);
                    break;
            }

            // Add depending on new value.
            if (changed)
            {
                InlineFormGenerator.ResumeRefreshInlineForm();
                switch (newValue)
                {
                    case "Out":
                        // New Out fields start at output 1 with state true; re-added fields keep
                        // their earlier values.
                        if (outField == null)
                        {
                            AddOutFields(1, string.Empty, true);
                        }
                        else
                        {
                            triggerGroup.AddField(outField);
                            triggerGroup.AddField(outNameField);
                            triggerGroup.AddField(stateField);
                        }

                        Type = TriggerType.Out;
                        break;

                    case "Pulse":
                        // The test is on the pulse time field: coming from Out, it is still null,
                        // and AddPulseFields then re-adds the existing Out fields and adds only
                        // the pulse time field, defaulting to 0.1 s.
                        if (pulseTimeField == null)
                        {
                            AddPulseFields(1, string.Empty, true, 0.1);
                        }
                        else
                        {
                            triggerGroup.AddField(outField);
                            triggerGroup.AddField(outNameField);
                            triggerGroup.AddField(stateField);
                            triggerGroup.AddField(pulseTimeField);
                        }
                        Type = TriggerType.Pulse;
                        break;

                    case "Assign":
                        if (nameField == null)
                        {
                            AddAssignFields(string.Empty, string.Empty);
                        }
                        else
                        {
                            triggerGroup.AddField(nameField);
                            triggerGroup.AddField(varValField);
                        }
                        Type = TriggerType.Assign;
                        break;

                    case "Func":
                        // On first creation the priority is reset to -1 so the property and the
                        // new field agree.
                        if (prioField == null)
                        {
                            Prio = -1;
                            AddFuncFields(string.Empty, Prio);
                        }
                        else
                        {
                            triggerGroup.AddField(funcNameField);
                            triggerGroup.AddField(prioField);
                        }
                        Type = TriggerType.Func;
                        break;
                }
            }

            // Keeps the list selection in step with the type handled above.
            typeField.Value = newValue;
            InlineFormGenerator.ResumeRefreshInlineForm();
        }

        private void OnVarNameChanged(ChildBase field, string oldValue, string newValue)
        {
            VariableName = newValue;
        }

        private void OnVarValueChanged(ChildBase field, string oldValue, string newValue)
        {
            VariableValue = newValue;
        }

        #endregion EventHandler

        /// <summary>
        /// Stores the accepted values as defaults: path and delay in whichever form is active, the
        /// ONSTART flag, the type, and the keys of the current type; the output name is not stored.
        /// </summary>
        private void SaveLastUsedValuesToGlobalCacheAndModuleParameters()
        {
            // A numeric path is written through ToInvariantString and an expression as its text,
            // so InitialiseProperties can tell them apart by parsing.
            SaveValueToGlobalCacheAndModulParameters(PathParamIdentifier, pathIsReal ? Path.ToInvariantString() : PathFunc);
            SaveValueToGlobalCacheAndModulParameters(OnStartParamIdentifier, OnStart);
            SaveValueToGlobalCacheAndModulParameters(DelayParamIdentifier, delayIsInt ? Delay.ToInvariantString() : DelayFunc);
            // The enum is stored as an object; Convert.ToString turns it into its name, e.g.
            // "Pulse", which Enum.TryParse reads back.
            SaveValueToGlobalCacheAndModulParameters(TypeParamIdentifier, Type);

            switch (Type)
            {
                case TriggerType.Out:
                    SaveValueToGlobalCacheAndModulParameters(OutParamIdentifier, Out);
                    SaveValueToGlobalCacheAndModulParameters(StateParamIdentifier, State);
                    break;

                case TriggerType.Pulse:
                    SaveValueToGlobalCacheAndModulParameters(OutParamIdentifier, Out);
                    SaveValueToGlobalCacheAndModulParameters(StateParamIdentifier, State);
                    SaveValueToGlobalCacheAndModulParameters(PulseTimeParamIdentifier, PulseTime);
                    break;

                case TriggerType.Assign:
                    SaveValueToGlobalCacheAndModulParameters(VarNameParamIdentifier, VariableName.EncodeParameter());
                    SaveValueToGlobalCacheAndModulParameters(VarValueParamIdentifier, VariableValue.EncodeParameter());
                    break;

                case TriggerType.Func:
                    SaveValueToGlobalCacheAndModulParameters(FuncNameParamIdentifier, FuncName.EncodeParameter());
                    SaveValueToGlobalCacheAndModulParameters(PrioParamIdentifier, Prio);
                    break;
            }
        }

        /// <summary>
        /// The global cache keeps the value object, while module parameters get its
        /// invariant-culture string, e.g. a double 0.5 as "0.5" and a bool as "True", encoded by
        /// AddOrChangeWithEncode.
        /// </summary>
        private void SaveValueToGlobalCacheAndModulParameters(string parameterIdentifier, object value)
        {
            GlobalCache.AddOrChange(parameterIdentifier, value);
            ModuleParameters.AddOrChangeWithEncode(parameterIdentifier, Convert.ToString(value, CultureInfo.InvariantCulture));
        }

        private void SetNameOfOutput(int number, string name)
        {
            string landaliaName = string.Format("OUT_{0}", number);
            UserText.SetConfigString(name, "IO", landaliaName);
        }

        /// <summary>
        /// Teaching the path is allowed only with a selected program; the form is refreshed
        /// afterwards so the new value shows.
        /// </summary>
        private void SetPath(object[] obj)
        {
            if (Module.IsProgramSelected)
            {
                TeachPath();
                InlineFormGenerator.RefreshInlineForm();
            }
            else
            {
                Messages.ShowMessage("ErrorSplineActionProgrammNotSelected", "Trigger");
            }
        }

        /// <summary>
        /// Flips which delay field is visible and which form GenerateKrl and the save use; both
        /// properties keep their values, so switching back restores the earlier entry.
        /// </summary>
        private void SwitchDelay(object[] objects)
        {
            if (delayIsInt)
            {
                delayField.IsVisible = false;
                delayFieldFunc.IsVisible = true;
                delayIsInt = false;
            }
            else
            {
                delayField.IsVisible = true;
                delayFieldFunc.IsVisible = false;
                delayIsInt = true;
            }
        }

        /// <summary>
        /// Toggles ONSTART and its label together.
        /// </summary>
        private void SwitchOnStart(object[] objects)
        {
            if (this.OnStart)
            {
                onStartLabel.IsVisible = false;
                this.OnStart = false;
            }
            else
            {
                onStartLabel.IsVisible = true;
                this.OnStart = true;
            }
            // The new state is recorded in additionalChanges because no form field reports it, so
            // GetChangedValues includes the ONSTART key.
            additionalChanges.AddOrChange(OnStartParamIdentifier, KrlConvert.ToString(this.OnStart));
        }

        /// <summary>
        /// Sets Path from the controller variable $DIST_NEXT; a read failure shows a message with
        /// "UNKNOWN" and keeps Path as it was.
        /// </summary>
        private void TeachPath()
        {
            double distNext;
            try
            {
                distNext = Variables.GetDoubleVariable("$DIST_NEXT");
            }
            catch (Exception)
            {
                Messages.ShowMessage("ErrorSplineActionDistNextOutOfLimit", "UNKNOWN");
                return;
            }

            // Values outside -1000 to 1000 are rejected with the value in the message, e.g. 1200
            // leaves Path unchanged.
            if (distNext < PathMinLimit || distNext > PathMaxLimit)
            {
                Messages.ShowMessage("ErrorSplineActionDistNextOutOfLimit", distNext);
                return;
            }

            Path = distNext;
            if (pathField != null)
            {
                pathField.Value = Path;
            }
        }

        /// <summary>
        /// A block change replaces the current fold; otherwise the lines are inserted and the
        /// cursor is placed on the line after the insertion point.
        /// </summary>
        private void WriteKrl(string krl)
        {
            if (OpenReason.OpenAction == OpenActions.BlockChange)
            {
                Module.ReplaceCurrentFold(krl);
            }
            else
            {
                // With a closed fold under the cursor at opening, the new fold goes after it and
                // the cursor moves one line past the returned insertion point.
                if (Module.CursorWasOnClosedFoldOnOpening)
                {
                    int insertionPoint = Module.InsertLinesAfterCurrentFold(krl);
                    Module.LineCursorIsOn = insertionPoint + 1;
                }
                else
                {
                    // Otherwise InsertLinesInSplinFold picks the point inside the spline fold, and
                    // the cursor moves to the line after the one it was on at opening.
                    InsertLinesInSplinFold(krl);
                    Module.LineCursorIsOn = Module.LineCursorWasOnOpening + 1;
                }
            }
        }
    }
}
