/*
 * Keeps up to eight spline trigger actions for one movement, each a TriggerActionItem keyed
 * "Trigger 1" to "Trigger 8" next to a "NONE" entry. It moves them between three forms: indexed
 * inline-form parameters (InitializeWithParams reads them, AddParameters writes them), a group of
 * parameter-list fields the user edits, and KRL TRIGGER WHEN statements built by AddStatements.
 * InitializeWithParams must run before the parameter list is built, because building the fields
 * reads the "NONE" entry. The fields show one action at a time: ShowDataForTrigger sets
 * actualTriggerItem, and the change handlers write into that action and set
 * SettingsHaveBeenChanged. Validate checks assignment targets and call syntax and reports the
 * first problem through a message.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using BelneVel.Common.Technology.InlineFormGeneration;
using BelneVel.Common.Technology.Krl;
using BelneVel.Common.Technology.MovementBasics;
using BelneVel.Common.Technology.TechHandler2;
using BelneVel.Krl;
using MovementBase = BelneVel.Common.Technology.MovementBasics.MovementBase;

namespace BelneVel.BasisTech.InlineForms.HopStructureParameter
{
    public class TriggerData : GenericStructure
    {
        /// <summary>
        /// Keeps the movement, which every later call uses for variables, messages, resources and
        /// the form generator. The action dictionary starts empty and gets its "NONE" entry only
        /// from InitializeWithParams.
        /// </summary>
        public TriggerData(MovementBase provider) : base(provider.Configuration)
        {
            this.provider = provider;
            this.triggerActionDict = new Dictionary<string, TriggerActionItem>();
            this.SettingsHaveBeenChanged = false;
        }

        /// <summary>
        /// Item list for both the ONSTART field and the STATE field. A new dictionary is built on
        /// each read, so editing the result changes nothing here.
        /// </summary>
        public Dictionary<string, string> BoolList
        {
            get
            {
                return new Dictionary<string, string>
                {
                    { "TRUE", "TRUE" },
                    { "FALSE", "FALSE" }
                };
            }
        }

        public Dictionary<string, string> DisEnabledList
        {
            get
            {
                return new Dictionary<string, string>
                {
                    { "DISABLED", "DISABLED" },
                    { "ENABLED", "ENABLED" }
                };
            }
        }

        public string DisplayName { get; set; }

        /// <summary>
        /// Returns the triggers field itself, so AddTrigger, RemoveTrigger and InitializeWithParams
        /// change the same dictionary that GenerateParameterList hands to the trigger list field.
        /// </summary>
        public Dictionary<string, string> Triggers
        {
            get
            {
                return this.triggers;
            }
        }

        public Dictionary<string, string> StartEndList
        {
            get
            {
                return new Dictionary<string, string>
                {
                    { "NONE", "DISABLED" },
                    { "START", "START" },
                    { "END", "END" }
                };
            }
        }

        /// <summary>
        /// The keys are the upper-case type names that every switch and visibility check in this
        /// class compares against.
        /// </summary>
        public Dictionary<string, string> TriggerTypeList
        {
            get
            {
                return new Dictionary<string, string>
                {
                    { "OUT", "OUT" },
                    { "PULSE", "PULSE" },
                    { "ASSIGNMENT", "ASSIGNMENT" },
                    { "CALL", "CALL" }
                };
            }
        }

        /// <summary>
        /// The button text and the value saved under TriggerDataParamIdentifier are both
        /// DisplayName.
        /// </summary>
        public override string VariableName
        {
            get
            {
                return this.DisplayName;
            }
        }

        /// <summary>
        /// Set true by every edit handler and by AddTrigger, RemoveTrigger, SetPath and
        /// SetTriggerOnStart. Only the constructor sets it false.
        /// </summary>
        public bool SettingsHaveBeenChanged { get; private set; }

        /// <summary>
        /// Writes DisplayName, then for each existing trigger index writes the shared fields and
        /// only the fields its type uses, under indexed keys such as "TriggerPath[3]". Numbers go
        /// through the invariant culture so InitializeWithParams can parse them back.
        /// </summary>
        public void AddParameters(InlineFormParameters ilfParams)
        {
            ilfParams.AddOrChangeWithEncode(TriggerDataParamIdentifier, this.DisplayName);
            // A missing "Trigger i" is skipped, so gaps in the numbering are allowed. If
            // "Trigger 2" was removed, "Trigger 3" and later are still saved, as
            // InitializeWithParams reads each index on its own.
            for (int i = 1; i <= 8; i++)
            {
                var trigger = $"Trigger {i}";
                if (!this.triggerActionDict.ContainsKey(trigger))
                {
                    continue;
                }

                // The saved value is the name, but reading back only checks that this key exists
                // and rebuilds "Trigger i" from the index.
                ilfParams.AddOrChangeWithEncode(string.Format(TriggerParamIdentifier, i), trigger);
                ilfParams.AddOrChangeWithEncode(string.Format(TriggerPathParamIdentifier, i), this.triggerActionDict[trigger].TriggerPath.ToString(CultureInfo.InvariantCulture));
                ilfParams.AddOrChangeWithEncode(string.Format(TriggerOnStartParamIdentifier, i), this.triggerActionDict[trigger].TriggerOnStart);
                ilfParams.AddOrChangeWithEncode(string.Format(TriggerDelayParamIdentifier, i), this.triggerActionDict[trigger].TriggerDelay.ToString(CultureInfo.InvariantCulture));
                ilfParams.AddOrChangeWithEncode(string.Format(TriggerTypeParamIdentifier, i), this.triggerActionDict[trigger].TriggerType);
                // A type outside the four cases saves only the shared fields.
                switch (this.triggerActionDict[trigger].TriggerType)
                {
                    case "OUT":
                        ilfParams.AddOrChangeWithEncode(string.Format(TriggerChannelParamIdentifier, i), this.triggerActionDict[trigger].Channel.ToString(CultureInfo.InvariantCulture));
                        ilfParams.AddOrChangeWithEncode(string.Format(TriggerStateParamIdentifier, i), this.triggerActionDict[trigger].State);
                        break;

                    case "PULSE":
                        ilfParams.AddOrChangeWithEncode(string.Format(TriggerChannelParamIdentifier, i), this.triggerActionDict[trigger].Channel.ToString(CultureInfo.InvariantCulture));
                        ilfParams.AddOrChangeWithEncode(string.Format(TriggerStateParamIdentifier, i), this.triggerActionDict[trigger].State);
                        ilfParams.AddOrChangeWithEncode(string.Format(TriggerPulseTimeParamIdentifier, i), this.triggerActionDict[trigger].PulseTime.ToString(CultureInfo.InvariantCulture));
                        break;

                    case "ASSIGNMENT":
                        ilfParams.AddOrChangeWithEncode(string.Format(TriggerAssignmentVariableParamIdentifier, i), this.triggerActionDict[trigger].AssignmentVariable);
                        ilfParams.AddOrChangeWithEncode(string.Format(TriggerAssignmentValueParamIdentifier, i), this.triggerActionDict[trigger].AssignmentValue);
                        break;

                    case "CALL":
                        ilfParams.AddOrChangeWithEncode(string.Format(TriggerCallMethodParamIdentifier, i), this.triggerActionDict[trigger].CallMethod);
                        ilfParams.AddOrChangeWithEncode(string.Format(TriggerCallPrioParamIdentifier, i), this.triggerActionDict[trigger].CallPriority.ToString(CultureInfo.InvariantCulture));
                        break;
                }
            }
        }

        /// <summary>
        /// True when any entry besides "NONE" exists. For example, NONE plus Trigger 1 gives a
        /// count of 2.
        /// </summary>
        public bool IsSplineLogicProgrammed()
        {
            // "NONE" is always part of the list
            if (this.triggerActionDict.Count > 1)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Emits one TRIGGER WHEN statement per real action. For example, path 50, ONSTART TRUE,
        /// delay 0 and OUT on channel 3 with state TRUE yield "TRIGGER WHEN PATH=50 ONSTART DELAY=0
        /// DO $OUT[3]=TRUE".
        /// </summary>
        public void AddStatements(StatementList statements)
        {
            foreach (var action in this.triggerActionDict)
            {
                if (string.IsNullOrEmpty(action.Key) || action.Key == "NONE")
                {
                    continue;
                }

                var typeStatement = string.Empty;
                switch (action.Value.TriggerType)
                {
                    case "OUT":
                        typeStatement = $"$OUT[{action.Value.Channel}]={action.Value.State}";
                        break;

                    case "PULSE":
                        {
                            // PulseTime is held in ms and written in seconds, so 250 becomes 0.25.
                            // The invariant culture keeps the decimal point a dot.
                            var time = action.Value.PulseTime / 1000.0;
                            typeStatement = $"PULSE($OUT[{action.Value.Channel}], {action.Value.State} , {time.ToString(CultureInfo.InvariantCulture)})";
                        }

                        break;

                    case "ASSIGNMENT":
                        typeStatement = $"{action.Value.AssignmentVariable}={action.Value.AssignmentValue}";
                        break;

                    case "CALL":
                        typeStatement = $"{action.Value.CallMethod} PRIO={action.Value.CallPriority}";
                        break;
                }

                // An unknown type leaves the action text empty, so that action produces no
                // statement.
                if (string.IsNullOrEmpty(typeStatement))
                {
                    continue;
                }

                // Only the exact upper-case "TRUE" adds ONSTART.
                var onStart = action.Value.TriggerOnStart == "TRUE" ? " ONSTART" : string.Empty;

                statements.Add(new StatementGeneral { Stuff = $"TRIGGER WHEN PATH={action.Value.TriggerPath}{onStart} DELAY={action.Value.TriggerDelay} DO {typeStatement}" });
            }
        }

        /// <summary>
        /// Dictionary.Add throws if the name is already in either dictionary, so callers must pass
        /// a new name.
        /// </summary>
        public void AddTrigger(string name)
        {
            this.Triggers.Add(name, name);
            this.triggerActionDict.Add(name, new TriggerActionItem());

            // Before the parameter list exists, triggerGroup is null and only the data is added.
            // Once the list exists, the new trigger becomes the selection and its defaults are
            // shown.
            var triggerList = this.triggerGroup?.GetChildByName(BelneVelActionDataTriggerList) as InlineFormListField;
            if (triggerList != null)
            {
                triggerList.Value = name;
                this.ShowDataForTrigger(name);
            }

            this.SettingsHaveBeenChanged = true;
            this.provider.InlineFormGenerator.RefreshVisibleParameterList();
        }

        /// <summary>
        /// Returns the selection of the trigger list field. Returns an empty string when the group
        /// has no children or that field is not found.
        /// </summary>
        public string GetActualTriggerName()
        {
            var triggerNameList = this.triggerGroup.GetChildByName(BelneVelActionDataTriggerList) as InlineFormListField;
            if (this.triggerGroup != null && this.triggerGroup.GetChildCount() > 0 && triggerNameList != null)
            {
                return triggerNameList.Value;
            }

            return string.Empty;
        }

        /// <summary>
        /// Rebuilds the actions from saved parameters. The dictionary is reset to just "NONE", then
        /// each index from 1 to 8 that has a Trigger[i] key becomes "Trigger i".
        /// </summary>
        public void InitializeWithParams(InlineFormParameters parameters)
        {
            // Clearing first makes a repeated call replace the earlier actions instead of adding
            // to them.
            this.triggerActionDict.Clear();
            this.triggerActionDict.Add("NONE", new TriggerActionItem());

            if (parameters.ContainsKey(TriggerDataParamIdentifier))
            {
                this.DisplayName = parameters[TriggerDataParamIdentifier];
            }

            for (int i = 1; i <= 8; i++)
            {
                var triggerParameterName = string.Format(TriggerParamIdentifier, i);
                var trigger = $"Trigger {i}";
                // For a present index, the path, ONSTART, delay and type keys are read without
                // checks. The numeric ones must parse as integers, or Convert.ToInt32 throws.
                if (parameters.ContainsKey(triggerParameterName))
                {
                    if (!this.triggerActionDict.ContainsKey(trigger))
                    {
                        this.triggerActionDict.Add(trigger, new TriggerActionItem());
                    }

                    if (!this.Triggers.ContainsKey(trigger))
                    {
                        this.Triggers.Add(trigger, trigger);
                    }

                    this.triggerActionDict[trigger].TriggerPath = Convert.ToInt32(parameters[string.Format(TriggerPathParamIdentifier, i)], CultureInfo.InvariantCulture);
                    this.triggerActionDict[trigger].TriggerOnStart = parameters[string.Format(TriggerOnStartParamIdentifier, i)];
                    this.triggerActionDict[trigger].TriggerDelay = Convert.ToInt32(parameters[string.Format(TriggerDelayParamIdentifier, i)], CultureInfo.InvariantCulture);
                    // Upper-casing the type lets saved values in any case match the switch below
                    // and the type checks elsewhere.
                    this.triggerActionDict[trigger].TriggerType = parameters[string.Format(TriggerTypeParamIdentifier, i)].ToUpper();
                    // Only the fields of the saved type are read. All other fields keep their
                    // TriggerActionItem defaults.
                    switch (this.triggerActionDict[trigger].TriggerType)
                    {
                        case "OUT":
                            this.triggerActionDict[trigger].Channel = Convert.ToInt32(parameters[string.Format(TriggerChannelParamIdentifier, i)], CultureInfo.InvariantCulture);
                            this.triggerActionDict[trigger].State = parameters[string.Format(TriggerStateParamIdentifier, i)].ToUpper();
                            break;

                        case "PULSE":
                            this.triggerActionDict[trigger].Channel = Convert.ToInt32(parameters[string.Format(TriggerChannelParamIdentifier, i)], CultureInfo.InvariantCulture);
                            this.triggerActionDict[trigger].State = parameters[string.Format(TriggerStateParamIdentifier, i)].ToUpper();
                            this.triggerActionDict[trigger].PulseTime = Convert.ToInt32(parameters[string.Format(TriggerPulseTimeParamIdentifier, i)], CultureInfo.InvariantCulture);
                            break;

                        case "ASSIGNMENT":
                            this.triggerActionDict[trigger].AssignmentVariable = parameters[string.Format(TriggerAssignmentVariableParamIdentifier, i)];
                            this.triggerActionDict[trigger].AssignmentValue = parameters[string.Format(TriggerAssignmentValueParamIdentifier, i)];
                            break;

                        case "CALL":
                            this.triggerActionDict[trigger].CallMethod = parameters[string.Format(TriggerCallMethodParamIdentifier, i)];
                            this.triggerActionDict[trigger].CallPriority = Convert.ToInt32(parameters[string.Format(TriggerCallPrioParamIdentifier, i)], CultureInfo.InvariantCulture);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// If the removed trigger is the current selection, the selection and shown data first move
        /// to newName, which also repoints actualTriggerItem. Only then is the entry removed.
        /// </summary>
        public void RemoveTrigger(string name, string newName)
        {
            var triggerNameList = this.triggerGroup.GetChildByName(BelneVelActionDataTriggerList) as InlineFormListField;
            if (triggerNameList != null && triggerNameList.Value == name)
            {
                triggerNameList.Value = newName;
                this.ShowDataForTrigger(newName);
            }

            // Dictionary.Remove on a missing name returns false and changes nothing.
            this.Triggers.Remove(name);
            this.triggerActionDict.Remove(name);
            this.SettingsHaveBeenChanged = true;
            this.provider.InlineFormGenerator.RefreshVisibleParameterList();
        }

        /// <summary>
        /// Takes the path from the controller variable $DIST_NEXT. A read failure, a value outside
        /// -2000..2000, or a program pointer outside this fold each show the same message and leave
        /// the data unchanged.
        /// </summary>
        public void SetPath()
        {
            double actualDistNext;
            try
            {
                actualDistNext = this.provider.Variables.GetLocalDoubleVariable("$DIST_NEXT");
            }
            catch (Exception)
            {
                this.provider.TechHandlerMessages.ShowMessage("ErrorSplineActionDistNextOutOfLimit");
                return;
            }

            if (actualDistNext < PathMinLimit || actualDistNext > PathMaxLimit)
            {
                this.provider.TechHandlerMessages.ShowMessage("ErrorSplineActionDistNextOutOfLimit");
                return;
            }

            if (!this.CheckIfPathIsValid())
            {
                this.provider.TechHandlerMessages.ShowMessage("ErrorSplineActionDistNextOutOfLimit");
                return;
            }

            var triggerNameList = this.triggerGroup.GetChildByName(BelneVelActionDataTriggerList) as InlineFormListField;
            var pathField = this.triggerGroup.GetChildByName(BelneVelActionDataTriggerPath) as InlineFormIntField;
            var onTriggerField = this.triggerGroup.GetChildByName(BelneVelActionDataTriggerOnStart) as InlineFormListField;

            var name = triggerNameList?.Value;

            // The trigger list is the first child, so more than one child means the detail fields
            // exist. A disabled path field blocks the change.
            if (this.triggerGroup != null && this.triggerGroup.GetChildCount() > 1 && triggerNameList != null && !string.IsNullOrEmpty(name) && pathField.IsEnabled)
            {
                // The cast truncates toward zero: 123.7 becomes 123 and -5.9 becomes -5.
                this.triggerActionDict[name].TriggerPath = (int)actualDistNext;
                pathField.Value = (int)actualDistNext;

                // A taught path and ONSTART exclude each other. OnTriggerOnStartChanged sets the
                // path to 0 when ONSTART turns TRUE, and this sets ONSTART back to FALSE.
                this.triggerActionDict[name].TriggerOnStart = "FALSE";
                onTriggerField.Value = "FALSE";
            }

            this.Update();
        }

        private bool CheckIfPathIsValid()
        {
            var currentLine = this.provider.Variables.GetIntVariable("$PRO_IP.SNR_C");
            var myFold = this.provider.Module.FoldModel.GetFoldByLineNumber(this.provider.Module.LineCursorWasOnOpening);

            if (currentLine < myFold.StartLine.LineNumber || currentLine > myFold.EndLine.LineNumber)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Creates the button that opens the parameter list and builds its fields from the "NONE"
        /// defaults. All fields except the trigger selector start hidden.
        /// </summary>
        public InlineFormParameterListButton AddToInlineForm(Action<ChildBase, string, string> onChanged)
        {
            this.button = this.provider.InlineFormGenerator.AddParameterListButton("Landalia.SplineActionData", onChanged, this.OnParamListClosing, this);
            this.button.Value = this.VariableName;

            this.GenerateParameterList(this.button.ParameterList, "NONE");

            return this.button;
        }

        /// <summary>
        /// Appends when index is past the last child, otherwise inserts there. With 5 children the
        /// last index is 4, so index 5 appends and index 4 inserts before the current fifth child.
        /// </summary>
        public InlineFormParameterListButton InsertIntoInlineForm(Action<ChildBase, string, string> onChanged, int index)
        {
            var indexRange = this.provider.InlineFormGenerator.GetChildCount() - 1;
            if (index > indexRange)
            {
                this.button = this.provider.InlineFormGenerator.AddParameterListButton("Landalia.SplineActionData", this);
            }
            else
            {
                this.button = this.provider.InlineFormGenerator.InsertParameterListButton("Landalia.SplineActionData", index, this);
            }

            this.button.Value = this.DisplayName;

            this.GenerateParameterList(this.button.ParameterList, "NONE");

            return this.button;
        }

        /// <summary>
        /// Copies the chosen action into every detail field and sets visibility. For "NONE" all
        /// fields are hidden; for a real trigger the shared fields show, plus only the fields its
        /// type uses.
        /// </summary>
        public void ShowDataForTrigger(string triggerName)
        {
            if (string.IsNullOrEmpty(triggerName))
            {
                return;
            }

            var isVisible = triggerName != "NONE";
            // The edit handlers write into the action named here, so this must run whenever the
            // selection changes.
            this.actualTriggerItem = triggerName;

            if (this.triggerActionDict.ContainsKey(triggerName))
            {
                var pathField = this.triggerGroup.GetChildByName(BelneVelActionDataTriggerPath) as InlineFormIntField;
                if (pathField != null)
                {
                    pathField.Value = this.triggerActionDict[triggerName].TriggerPath;
                    pathField.IsVisible = isVisible;
                }

                var onTriggerField = this.triggerGroup.GetChildByName(BelneVelActionDataTriggerOnStart) as InlineFormListField;
                if (onTriggerField != null)
                {
                    onTriggerField.Value = this.triggerActionDict[triggerName].TriggerOnStart;
                    onTriggerField.IsVisible = isVisible;
                }

                var delayField = this.triggerGroup.GetChildByName(BelneVelActionDataTriggerDelay) as InlineFormIntField;
                if (delayField != null)
                {
                    delayField.Value = this.triggerActionDict[triggerName].TriggerDelay;
                    delayField.IsVisible = isVisible;
                }

                var typeField = this.triggerGroup.GetChildByName(BelneVelActionDataTriggerType) as InlineFormListField;
                if (typeField != null)
                {
                    // Upper-cased to match the keys of TriggerTypeList.
                    typeField.Value = this.triggerActionDict[triggerName].TriggerType.ToUpper();
                    typeField.IsVisible = isVisible;
                }

                var placeHolder = this.triggerGroup.GetChildByName(BelneVelPlaceHolderKey) as InlineFormLabel;
                if (placeHolder != null)
                {
                    placeHolder.IsVisible = isVisible;
                }

                var channelField = this.triggerGroup.GetChildByName(BelneVelActionDataTriggerChannel) as InlineFormIntField;
                if (channelField != null)
                {
                    channelField.IsVisible = isVisible && (this.triggerActionDict[triggerName].TriggerType == "OUT" || this.triggerActionDict[triggerName].TriggerType == "PULSE");
                    channelField.Value = this.triggerActionDict[triggerName].Channel;
                }

                var stateField = this.triggerGroup.GetChildByName(BelneVelActionDataTriggerState) as InlineFormListField;
                if (stateField != null)
                {
                    stateField.IsVisible = isVisible && (this.triggerActionDict[triggerName].TriggerType == "OUT" || this.triggerActionDict[triggerName].TriggerType == "PULSE");
                    stateField.Value = this.triggerActionDict[triggerName].State;
                }

                var pulseTimeField = this.triggerGroup.GetChildByName(BelneVelActionDataTriggerPulseTime) as InlineFormIntField;
                if (pulseTimeField != null)
                {
                    pulseTimeField.IsVisible = isVisible && this.triggerActionDict[triggerName].TriggerType == "PULSE";
                    pulseTimeField.Value = this.triggerActionDict[triggerName].PulseTime;
                }

                var callMethodField = this.triggerGroup.GetChildByName(BelneVelActionDataTriggerCallMethod) as InlineFormTextField;
                if (callMethodField != null)
                {
                    callMethodField.IsVisible = isVisible && this.triggerActionDict[triggerName].TriggerType == "CALL";
                    callMethodField.Value = this.triggerActionDict[triggerName].CallMethod;
                }

                var callPrioField = this.triggerGroup.GetChildByName(BelneVelActionDataTriggerCallPrio) as InlineFormIntField;
                if (callPrioField != null)
                {
                    callPrioField.IsVisible = isVisible && this.triggerActionDict[triggerName].TriggerType == "CALL";
                    callPrioField.Value = this.triggerActionDict[triggerName].CallPriority;
                }

                var assignVariableField = this.triggerGroup.GetChildByName(BelneVelActionDataTriggerAssignmentVariable) as InlineFormTextField;
                if (assignVariableField != null)
                {
                    assignVariableField.IsVisible = isVisible && this.triggerActionDict[triggerName].TriggerType == "ASSIGNMENT";
                    assignVariableField.Value = this.triggerActionDict[triggerName].AssignmentVariable;
                }

                var assignValueField = this.triggerGroup.GetChildByName(BelneVelActionDataTriggerAssignmentValue) as InlineFormTextField;
                if (assignValueField != null)
                {
                    assignValueField.IsVisible = isVisible && this.triggerActionDict[triggerName].TriggerType == "ASSIGNMENT";
                    assignValueField.Value = this.triggerActionDict[triggerName].AssignmentValue;
                }
            }
        }

        public void Update()
        {
            this.provider.InlineFormGenerator.RefreshVisibleParameterList();
        }

        /// <summary>
        /// No property has a fixed position, so every name gets -1.
        /// </summary>
        protected override int GetPositionInParameterList(string propertyName)
        {
            return -1;
        }

        /// <summary>
        /// Builds the group in a fixed order: trigger list, path, ONSTART, delay, type, a blank
        /// label, then the type-specific fields. The names given here are the keys every
        /// GetChildByName lookup uses. triggerName must be a key of the action dictionary, or
        /// reading the defaults throws.
        /// </summary>
        private void GenerateParameterList(InlineFormParameterList parameter, string triggerName)
        {
            this.triggerGroup = parameter.AddGroup();
            this.triggerGroup.Label = this.provider.Resources.GetString("TechHandler#TriggerParamListGroupLabel");

            this.triggerGroup.AddListField(
                BelneVelActionDataTriggerList,
                this.Triggers,
                this.OnTriggerChanged).Label = this.provider.Resources.GetString("TechHandler#ParamListTrigger");

            // The range -2000..2000 mm uses the same limits SetPath checks against $DIST_NEXT.
            var triggerPath = this.triggerGroup.AddIntField(
                BelneVelActionDataTriggerPath,
                PathMinLimit,
                PathMaxLimit,
                this.triggerActionDict[triggerName].TriggerPath,
                this.OnTriggerPathChanged);
            triggerPath.Label = this.provider.Resources.GetString("TechHandler#ParamListPath");
            triggerPath.Step = 1;

            triggerPath.Unit = "mm";
            // Every detail field starts hidden. ShowDataForTrigger and OnTriggerTypeChanged decide
            // what shows.
            triggerPath.IsVisible = false;

            var triggerOnStart = this.triggerGroup.AddListField(
                BelneVelActionDataTriggerOnStart,
                this.BoolList,
                this.OnTriggerOnStartChanged);
            triggerOnStart.Label = this.provider.Resources.GetString("TechHandler#ParamListOnStart");
            triggerOnStart.Value = this.triggerActionDict[triggerName].TriggerOnStart;
            triggerOnStart.IsVisible = false;

            var triggerDelay = this.triggerGroup.AddIntField(
                BelneVelActionDataTriggerDelay,
                -1000,
                1000,
                this.triggerActionDict[triggerName].TriggerDelay,
                this.OnTriggerDelayChanged);
            triggerDelay.Label = this.provider.Resources.GetString("TechHandler#ParamListDelay");
            triggerDelay.Step = 1;
            triggerDelay.Unit = "ms";
            triggerDelay.IsVisible = false;

            var triggerType = this.triggerGroup.AddListField(
                BelneVelActionDataTriggerType,
                this.TriggerTypeList,
                this.OnTriggerTypeChanged);
            triggerType.Label = this.provider.Resources.GetString("TechHandler#ParamListTriggerType");
            triggerType.Value = this.triggerActionDict[triggerName].TriggerType;
            triggerType.IsVisible = false;

            var placeHolder = this.triggerGroup.AddLabel(BelneVelPlaceHolderKey, " ");
            placeHolder.Label = " ";
            placeHolder.IsVisible = false;

            // The channel field's upper bound is the output count read from $NUM_OUT.
            var channelRange = this.provider.Variables.GetIntVariable("$NUM_OUT");

            var triggerChannel = this.triggerGroup.AddIntField(
                BelneVelActionDataTriggerChannel,
                1,
                channelRange,
                this.triggerActionDict[triggerName].Channel,
                this.OnTriggerChannelChanged);
            triggerChannel.Label = this.provider.Resources.GetString("TechHandler#ParamListTriggerChannelOut");
            triggerChannel.Step = 1;
            triggerChannel.IsVisible = false;

            var triggerState = this.triggerGroup.AddListField(
                BelneVelActionDataTriggerState,
                this.BoolList,
                this.OnTriggerStateChanged);
            triggerState.Label = this.provider.Resources.GetString("TechHandler#ParamListTriggerState");
            triggerState.Value = this.triggerActionDict[triggerName].State;
            triggerState.IsVisible = false;

            // The 100 ms minimum matches the TriggerActionItem default.
            var triggerPulseTime = this.triggerGroup.AddIntField(
                BelneVelActionDataTriggerPulseTime,
                100,
                3000,
                this.triggerActionDict[triggerName].PulseTime,
                this.OnTriggerPulseTimeChanged);
            triggerPulseTime.Label = this.provider.Resources.GetString("TechHandler#ParamListTriggerPulseTime");
            triggerPulseTime.Step = 1;
            triggerPulseTime.Unit = "ms";
            triggerPulseTime.IsVisible = false;

            var triggerCallMethod = this.triggerGroup.AddTextField(BelneVelActionDataTriggerCallMethod, this.triggerActionDict[triggerName].CallMethod, this.OnTriggerCallMethodChanged);
            triggerCallMethod.Label = this.provider.Resources.GetString("TechHandler#ParamListTriggerCallMethod");
            triggerCallMethod.IsVisible = false;

            // The range is -1..128. OnTriggerCallPrioChanged also turns away 0 and 40..80.
            var triggerCallPrio = this.triggerGroup.AddIntField(
                BelneVelActionDataTriggerCallPrio,
                -1,
                128,
                this.triggerActionDict[triggerName].CallPriority,
                this.OnTriggerCallPrioChanged);
            triggerCallPrio.Label = this.provider.Resources.GetString("TechHandler#ParamListTriggerCallPriority");
            triggerCallPrio.Step = 1;
            triggerCallPrio.IsVisible = false;

            var triggerAssignedVariable = this.triggerGroup.AddTextField(BelneVelActionDataTriggerAssignmentVariable, this.triggerActionDict[triggerName].AssignmentVariable, this.OnTriggerAssignmentVariableChanged);
            triggerAssignedVariable.Label = this.provider.Resources.GetString("TechHandler#ParamListTriggerAssignmentVariable");
            triggerAssignedVariable.IsVisible = false;

            var triggerAssignedValue = this.triggerGroup.AddTextField(BelneVelActionDataTriggerAssignmentValue, this.triggerActionDict[triggerName].AssignmentValue, this.OnTriggerAssignmentValueChanged);
            triggerAssignedValue.Label = this.provider.Resources.GetString("TechHandler#ParamListTriggerAssignmentValue");
            triggerAssignedValue.IsVisible = false;
        }

        private void OnParamListClosing()
        {
        }

        /// <summary>
        /// Like the other simple handlers, writes the new value into the action named by
        /// actualTriggerItem and marks the data as changed.
        /// </summary>
        private void OnTriggerAssignmentValueChanged(ChildBase field, string oldValue, string newValue)
        {
            this.triggerActionDict[this.actualTriggerItem].AssignmentValue = newValue;
            this.SettingsHaveBeenChanged = true;
        }

        private void OnTriggerAssignmentVariableChanged(ChildBase field, string oldValue, string newValue)
        {
            this.triggerActionDict[this.actualTriggerItem].AssignmentVariable = newValue;
            this.SettingsHaveBeenChanged = true;
        }

        /// <summary>
        /// Completes the parentheses: "MyFunc" becomes "MyFunc()" and "MyFunc(a" becomes
        /// "MyFunc(a)". Text that already holds ')' is stored as typed and returns early, without
        /// writing back or refreshing.
        /// </summary>
        private void OnTriggerCallMethodChanged(ChildBase field, string oldValue, string newValue)
        {
            if (newValue.IndexOfAny(new[] { '(', ')' }) < 0)
            {
                this.triggerActionDict[this.actualTriggerItem].CallMethod = $"{newValue}()";
            }
            else
            {
                if (newValue.IndexOf(')') < 0)
                {
                    this.triggerActionDict[this.actualTriggerItem].CallMethod = $"{newValue})";
                } 
                else 
                {
                    this.triggerActionDict[this.actualTriggerItem].CallMethod = newValue;
                    this.SettingsHaveBeenChanged = true;
                    return;
                }
            }

            ((InlineFormTextField)field).Value = this.triggerActionDict[this.actualTriggerItem].CallMethod;

            // The completed text was just written back into the field, and the refresh makes it
            // visible.
            this.SettingsHaveBeenChanged = true;
            this.provider.InlineFormGenerator.RefreshVisibleParameterList();
        }

        /// <summary>
        /// Zero and 40..80 are turned away and replaced by the nearest allowed value in the
        /// direction of the change. The valid priorities are therefore -1, 1..39 and 81..128.
        /// </summary>
        private void OnTriggerCallPrioChanged(ChildBase field, int oldValue, int newValue)
        {
            if (newValue == 0 || ((newValue > 39) && (newValue < 81)))
            {
                if (newValue == 0)
                {
                    // A step up from -1 to 0 lands on 1; a step down to 0 from above lands on -1.
                    this.triggerActionDict[this.actualTriggerItem].CallPriority = oldValue < 0 ? 1 : -1;
                }
                else if ((newValue > 39) && (newValue < 81))
                {
                    // Coming from below 40 jumps to 81, otherwise to 39. So 39 to 40 becomes 81,
                    // and 81 to 80 becomes 39.
                    this.triggerActionDict[this.actualTriggerItem].CallPriority = oldValue < 40 ? 81 : 39;
                }

                ((InlineFormIntField)field).Value = this.triggerActionDict[this.actualTriggerItem].CallPriority;
                this.provider.TechHandlerMessages.ShowMessage("TechHandler#ErrorSplineActionInvalidCallPriority");
                this.provider.InlineFormGenerator.RefreshVisibleParameterList();
            }
            else
            {
                this.triggerActionDict[this.actualTriggerItem].CallPriority = newValue;
            }

            this.SettingsHaveBeenChanged = true;
        }

        /// <summary>
        /// Switches the shown action. The edit handlers follow, because ShowDataForTrigger updates
        /// actualTriggerItem.
        /// </summary>
        private void OnTriggerChanged(ChildBase field, string oldValue, string newValue)
        {
            this.ShowDataForTrigger(newValue);
            this.provider.InlineFormGenerator.RefreshVisibleParameterList();
        }

        private void OnTriggerChannelChanged(ChildBase field, int oldValue, int newValue)
        {
            this.triggerActionDict[this.actualTriggerItem].Channel = newValue;
            this.SettingsHaveBeenChanged = true;
        }

        private void OnTriggerDelayChanged(ChildBase field, int oldValue, int newValue)
        {
            this.triggerActionDict[this.actualTriggerItem].TriggerDelay = newValue;
            this.SettingsHaveBeenChanged = true;
        }

        /// <summary>
        /// Stores the ONSTART choice. Turning it TRUE also resets the selected trigger's path to 0,
        /// in the data and in the field, unless the path field is disabled.
        /// </summary>
        private void OnTriggerOnStartChanged(ChildBase field, string oldVale, string newValue)
        {
            this.triggerActionDict[this.actualTriggerItem].TriggerOnStart = newValue;
            if (newValue == "TRUE")
            {
                var triggerNameList = this.triggerGroup.GetChildByName(BelneVelActionDataTriggerList) as InlineFormListField;
                var pathField = this.triggerGroup.GetChildByName(BelneVelActionDataTriggerPath) as InlineFormIntField;
                if (this.triggerGroup != null && this.triggerGroup.GetChildCount() > 1 && triggerNameList != null && pathField.IsEnabled)
                {
                    var name = triggerNameList.Value;
                    if (!string.IsNullOrEmpty(name))
                    {
                        this.triggerActionDict[name].TriggerPath = 0;
                        pathField.Value = 0;
                    }
                }
            }
            this.SettingsHaveBeenChanged = true;
            this.provider.InlineFormGenerator.RefreshVisibleParameterList();
        }

        private void OnTriggerPathChanged(ChildBase field, int oldValue, int newValue)
        {
            this.triggerActionDict[this.actualTriggerItem].TriggerPath = newValue;
            this.SettingsHaveBeenChanged = true;
        }

        private void OnTriggerPulseTimeChanged(ChildBase field, int oldValue, int newValue)
        {
            this.triggerActionDict[this.actualTriggerItem].PulseTime = newValue;
            this.SettingsHaveBeenChanged = true;
        }

        private void OnTriggerStateChanged(ChildBase field, string oldValue, string newValue)
        {
            this.triggerActionDict[this.actualTriggerItem].State = newValue;
            this.SettingsHaveBeenChanged = true;
        }

        /// <summary>
        /// Stores the chosen type and shows only the fields it uses. OUT and PULSE show channel and
        /// state, PULSE adds pulse time, CALL shows method and priority, and ASSIGNMENT shows
        /// variable and value.
        /// </summary>
        private void OnTriggerTypeChanged(ChildBase field, string oldValue, string newValue)
        {
            this.triggerActionDict[this.actualTriggerItem].TriggerType = newValue;

            var placeHolder = this.triggerGroup.GetChildByName(BelneVelPlaceHolderKey) as InlineFormLabel;
            if (placeHolder != null)
            {
                // The blank label is shown whatever type is chosen.
                placeHolder.IsVisible = true;
            }

            var channelField = this.triggerGroup.GetChildByName(BelneVelActionDataTriggerChannel) as InlineFormIntField;
            if (channelField != null)
            {
                channelField.IsVisible = newValue == "OUT" || newValue == "PULSE";
            }

            var stateField = this.triggerGroup.GetChildByName(BelneVelActionDataTriggerState) as InlineFormListField;
            if (stateField != null)
            {
                stateField.IsVisible = newValue == "OUT" || newValue == "PULSE";
            }

            var pulseTimeField = this.triggerGroup.GetChildByName(BelneVelActionDataTriggerPulseTime) as InlineFormIntField;
            if (pulseTimeField != null)
            {
                pulseTimeField.IsVisible = newValue == "PULSE";
            }

            var callMethodField = this.triggerGroup.GetChildByName(BelneVelActionDataTriggerCallMethod) as InlineFormTextField;
            if (callMethodField != null)
            {
                callMethodField.IsVisible = newValue == "CALL";
            }

            var callPrioField = this.triggerGroup.GetChildByName(BelneVelActionDataTriggerCallPrio) as InlineFormIntField;
            if (callPrioField != null)
            {
                callPrioField.IsVisible = newValue == "CALL";
            }

            var assignVariableField = this.triggerGroup.GetChildByName(BelneVelActionDataTriggerAssignmentVariable) as InlineFormTextField;
            if (assignVariableField != null)
            {
                assignVariableField.IsVisible = newValue == "ASSIGNMENT";
            }

            var assignValueField = this.triggerGroup.GetChildByName(BelneVelActionDataTriggerAssignmentValue) as InlineFormTextField;
            if (assignValueField != null)
            {
                assignValueField.IsVisible = newValue == "ASSIGNMENT";
            }

            this.SettingsHaveBeenChanged = true;
            this.provider.InlineFormGenerator.RefreshVisibleParameterList();
        }

        /// <summary>
        /// With "TRUE", zeroes the path and disables its field with a help text; any other value
        /// re-enables the field. When useOldValue is set, the path is saved before zeroing and put
        /// back when ONSTART is turned off.
        /// </summary>
        private void SetTriggerOnStart(string newValue, InlineFormIntField triggerPathField, bool useOldValue)
        {
            if (newValue == "TRUE")
            {
                if (useOldValue)
                {
                    // oldTriggerPathValue is one field for all triggers, so a restore puts back
                    // the path saved last, whichever trigger it came from.
                    this.oldTriggerPathValue = this.triggerActionDict[this.actualTriggerItem].TriggerPath;
                    this.triggerActionDict[this.actualTriggerItem].TriggerPath = 0;
                }

                if (triggerPathField != null)
                {
                    triggerPathField.DisabledHelpTextKey = this.provider.Resources.GetString("TechHandler#PathMustBeZeroIfTriggerOnStartIsSetTrue");
                    triggerPathField.IsEnabled = false;

                    if (useOldValue)
                    {
                        triggerPathField.Value = 0;
                    }
                }
            }
            else
            {
                if (useOldValue)
                {
                    this.triggerActionDict[this.actualTriggerItem].TriggerPath = this.oldTriggerPathValue;
                }

                if (triggerPathField != null)
                {
                    triggerPathField.IsEnabled = true;

                    if (useOldValue)
                    {
                        triggerPathField.Value = this.triggerActionDict[this.actualTriggerItem].TriggerPath;
                    }

                    triggerPathField.DisabledHelpTextKey = string.Empty;
                }
            }

            this.SettingsHaveBeenChanged = true;
        }

        /// <summary>
        /// Pending inputs are flushed first, so edits still in a field reach the actions before
        /// they are checked. Stops at the first failing action and names it in the message.
        /// </summary>
        public bool Validate()
        {
            this.provider.InlineFormGenerator.UpdatePendingInputs();
            var allActions = this.triggerActionDict.Where((e) => e.Key != "NONE");
            foreach (var action in allActions)
            {
                var singleAction = action.Value;
                if (singleAction.TriggerType == "ASSIGNMENT")
                {
                    // An uninitialized assignment target fails either way. The search only picks
                    // the message: declared in the current routine, or not found at all.
                    if (!this.provider.Variables.IsVariableInitialized(singleAction.AssignmentVariable))
                    {
                        if (this.SearchRuntimeVariable(singleAction.AssignmentVariable))
                        {
                            this.provider.TechHandlerMessages.ShowMessage("TriggerAssignmentVariableIsRuntimeVariable", singleAction.AssignmentVariable, action.Key);
                            return false;
                        }
                        else
                        {
                            this.provider.TechHandlerMessages.ShowMessage("TriggerAssignmentVariableDoesNotExist", singleAction.AssignmentVariable, action.Key);
                            return false;
                        }
                    }
                }

                if (singleAction.TriggerType == "CALL")
                {
                    // A call must have exactly one '(' and one ')'. "Move(1)" passes, while
                    // "Move((1))" fails.
                    if (singleAction.CallMethod.Count((char c) => c == '(') != 1)
                    {
                        this.provider.TechHandlerMessages.ShowMessage("TriggerCallMethodUnplausible", singleAction.CallMethod, action.Key);
                        return false;
                    }

                    if (singleAction.CallMethod.Count((char c) => c == ')') != 1)
                    {
                        this.provider.TechHandlerMessages.ShowMessage("TriggerCallMethodUnplausible", singleAction.CallMethod, action.Key);
                        return false;
                    }
                }
            }

            return true;
        }

        private bool SearchRuntimeVariable(string varName)
        {
            var code = this.provider.Editor.GetLines(0, this.provider.Module.LineCursorWasOnOpening).SplitLines().ToList();

            // search for declaration
            for (var i = this.provider.Module.LineCursorWasOnOpening; i >= 0; i--)
            {
                var line = code[i];

                if (Regex.IsMatch(line, @"((\s*DEF\s*\w*\()|(\s*DEFFCT\s*\w*\s*\w*\())", RegexOptions.Compiled | RegexOptions.Multiline | RegexOptions.CultureInvariant | RegexOptions.IgnoreCase))
                {
                    break;
                }

                // Matches INT, REAL, BOOL or CHAR, with or without DECL, before the name. It also
                // matches DECL followed by any single word and then the name.
                var pattern = @"(((DECL)?\s*(INT|REAL|BOOL|CHAR)\s*" + varName + @")|(DECL\s*\w*\s*" + varName + "))";
                if (Regex.IsMatch(line, pattern, RegexOptions.Compiled | RegexOptions.Multiline | RegexOptions.CultureInvariant | RegexOptions.IgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Settings of one trigger. Only the fields of its TriggerType are used when saving or
        /// generating code. The defaults give an OUT on channel 1 with state FALSE.
        /// </summary>
        public class TriggerActionItem
        {
            public TriggerActionItem()
            {
                this.TriggerPath = 0;
                this.TriggerOnStart = "FALSE";
                this.TriggerDelay = 0;
                this.TriggerType = "OUT";
                this.Channel = 1;
                this.State = "FALSE";
                // The default call text holds exactly one '(' and one ')', so it passes Validate.
                this.CallMethod = "NoFunc()";
                // -1 is the lowest value the priority field allows and is not among the values
                // OnTriggerCallPrioChanged turns away.
                this.CallPriority = -1;
                this.AssignmentVariable = "$OUT[1]";
                this.AssignmentValue = "FALSE";
                this.PulseTime = 100;
            }

            public string AssignmentValue { get; set; }

            public string AssignmentVariable { get; set; }

            public string CallMethod { get; set; }

            public int CallPriority { get; set; }

            public int Channel { get; set; }

            public int PulseTime { get; set; }

            public string State { get; set; }

            public int TriggerDelay { get; set; }

            public string TriggerOnStart { get; set; }

            public int TriggerPath { get; set; }

            public string TriggerType { get; set; }
        }

        /// <summary>
        /// Parameter keys. The indexed ones take the trigger number 1..8 through string.Format, as
        /// in "TriggerPath[3]".
        /// </summary>
        public const string TriggerDataParamIdentifier = "BelneVel.Movement.TriggerDataName";
        public const string TriggerAssignmentValueParamIdentifier = "TriggerAssignValue[{0}]";
        public const string TriggerAssignmentVariableParamIdentifier = "TriggerAssignVariable[{0}]";
        public const string TriggerCallMethodParamIdentifier = "TriggerCallMethod[{0}]";
        public const string TriggerCallPrioParamIdentifier = "TriggerCallPrio[{0}]";
        public const string TriggerChannelParamIdentifier = "TriggerChannel[{0}]";
        public const string TriggerDelayParamIdentifier = "TriggerDelay[{0}]";
        public const string TriggerOnStartParamIdentifier = "TriggerOnStart[{0}]";
        public const string TriggerParamIdentifier = "Trigger[{0}]";
        public const string TriggerPathParamIdentifier = "TriggerPath[{0}]";
        public const string TriggerPulseTimeParamIdentifier = "TriggerPulseTime[{0}]";
        public const string TriggerStateParamIdentifier = "TriggerState[{0}]";
        public const string TriggerTypeParamIdentifier = "TriggerType[{0}]";
        protected readonly MovementBase provider;

        /// <summary>
        /// Names of the group's child fields, used both when creating them and in every
        /// GetChildByName lookup.
        /// </summary>
        private const string BelneVelActionDataTriggerAssignmentValue = "BelneVel.TriggerData.TriggerAssignmentValue";
        private const string BelneVelActionDataTriggerAssignmentVariable = "BelneVel.TriggerData.TriggerAssignmentVariable";
        private const string BelneVelActionDataTriggerCallMethod = "BelneVel.TriggerData.TriggerCallMethod";
        private const string BelneVelActionDataTriggerCallPrio = "BelneVel.TriggerData.TriggerCallPrio";
        private const string BelneVelActionDataTriggerChannel = "BelneVel.TriggerData.TriggerChannel";
        private const string BelneVelActionDataTriggerDelay = "BelneVel.TriggerData.TriggerDelay";
        private const string BelneVelActionDataTriggerList = "BelneVel.TriggerData.TriggerList";
        private const string BelneVelActionDataTriggerOnStart = "BelneVel.TriggerData.TriggerOnStart";
        private const string BelneVelActionDataTriggerPath = "BelneVel.TriggerData.TriggerPath";
        private const string BelneVelActionDataTriggerPulseTime = "BelneVel.TriggerData.TriggerPulseTime";
        private const string BelneVelActionDataTriggerState = "BelneVel.TriggerData.TriggerState";
        private const string BelneVelActionDataTriggerType = "BelneVel.TriggerData.TriggerType";
        private const string BelneVelPlaceHolderKey = "BelneVel.TriggerData.PlaceHolder";
        /// <summary>
        /// Limits shared by the path field and by SetPath's check on $DIST_NEXT.
        /// </summary>
        private const int PathMaxLimit = 2000;
        private const int PathMinLimit = -2000;

        private readonly Dictionary<string, TriggerActionItem> triggerActionDict;
        /// <summary>
        /// Items for the trigger list field. This dictionary holds "NONE" from the start, while the
        /// action dictionary gets "NONE" only in InitializeWithParams.
        /// </summary>
        private readonly Dictionary<string, string> triggers = new Dictionary<string, string> { { "NONE", string.Empty } };

        private InlineFormParameterListButton button;

        /// <summary>
        /// The action the edit handlers write into. ShowDataForTrigger sets it.
        /// </summary>
        private string actualTriggerItem = "NONE";
        /// <summary>
        /// Path saved by SetTriggerOnStart, so it can be put back when ONSTART is turned off.
        /// </summary>
        private int oldTriggerPathValue;

        /// <summary>
        /// Created by GenerateParameterList and null until then.
        /// </summary>
        private InlineFormGroup triggerGroup;
    }
}
