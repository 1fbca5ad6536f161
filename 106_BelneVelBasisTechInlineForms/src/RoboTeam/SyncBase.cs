/*
 * Builds and edits an inline form for a robot synchronization point, made of a sync label text
 * field and a choice of which team robots take part. OnDisplayInlineForm fills ActualSyncSetting
 * through InitializeProperties, then adds the fields, and the change callbacks keep
 * ActualSyncSetting current while the user edits. CanCloseInlineForm checks that state before
 * closing. OnBlockChange applies edits to an existing fold's parameter set, OnMigrateParameters
 * converts the older numbered-key parameter format, and WriteKrl places generated code depending
 * on how the form was opened. TeamSetting is read lazily once and numbers the members by IP
 * address, and both the display and the migration rely on that numbering.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using BelneVel.BasisTech.InlineForms.Helper;
using BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer;
using BelneVel.Common.Technology.InlineFormGeneration;
using BelneVel.Common.Technology.RoboTeam.Interfaces;
using BelneVel.Common.Technology.RoboTeam.TeamConfiguration;
using BelneVel.Common.Technology.TechHandler2;

namespace BelneVel.BasisTech.InlineForms.RoboTeam
{
    public class SyncBase : InlineFormProviderBase
    {

        private const string ProgSyncLabelIdentifier = "SyncLabel";
        private const string SyncParametersIdentifier = "CoopRobots";
        /// <summary>
        /// Anchored at both ends, so only whole keys such as "R1" or "r12" match (case is ignored),
        /// and never "R1x" or "R".
        /// </summary>
        private const string RobParameterPattern = @"^R\d+$";
        private const RegexOptions RobParameterOptions = RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.CultureInvariant;

        public ActualSyncSetting ActualSyncSetting { get; set; }

        private ITeamSetting teamSetting;
        public ITeamSetting TeamSetting
        {
            get
            {
                // The configuration is read only on first access and then cached, and DisplayPos
                // is given as 1, 2, 3… in ascending IpAddress order, which OnMigrateParameters
                // uses to turn bit positions into robots.
                if (teamSetting == null)
                {
                    var reader = new TeamConfigReader(new VariableProviderWrapper(Variables));
                    this.teamSetting = reader.ReadConfiguration();
                    var displayPos = 1;
                    foreach (var t in teamSetting.TeamMembers.OrderBy(t => t.IpAddress))
                    {
                        t.DisplayPos = displayPos++;
                    }
                }
                return teamSetting;
            }
        }

        /// <summary>
        /// Key of the label in the older parameter format; it is virtual so derived forms can read
        /// a different key.
        /// </summary>
        public virtual string MigrationLabelKey
        {
            get
            {
                return "3";
            }
        }

        /// <summary>
        /// Key of the robot bit string in the older parameter format, decoded in
        /// OnMigrateParameters.
        /// </summary>
        public virtual string MigrationSyncParamsKey
        {
            get
            {
                return "5";
            }
        }

        /// <summary>
        /// Hook called after the label and sync fields are added, for derived forms to append their
        /// own elements.
        /// </summary>
        protected virtual void AddElementsAfter()
        {
        }

        /// <summary>
        /// Hook called after InitializeProperties and before the label field, so derived elements
        /// appear first.
        /// </summary>
        protected virtual void AddElementsBefore()
        {
        }

        protected override bool CanCloseInlineForm()
        {
            // Closing is refused while the label is empty or fewer than two robots are in the sync
            // list; only after both checks pass does the base decide.
            if (string.IsNullOrEmpty(ActualSyncSetting.SyncMark))
            {
                Messages.ShowMessage("SyncLabelMustNotBeEmpty");
                return false;
            }
            if (ActualSyncSetting.SyncList.Count < 2)
            {
                Messages.ShowMessage("ErrorAtLeastTwoRobotsHaveToBeSynced");
                return false;
            }
            return base.CanCloseInlineForm();
        }

        protected override bool CanDoBlockChange(InlineFormParameters parameters)
        {
            // A block change is accepted if the changed set holds the label, the sync list, or any
            // single-robot key such as "R3".
            if (parameters.ContainsKey(SyncBase.ProgSyncLabelIdentifier))
                return true;
            if (parameters.ContainsKey(SyncBase.SyncParametersIdentifier))
                return true;
            if (parameters.Any(p => Regex.IsMatch(p.Key, RobParameterPattern, RobParameterOptions)))
            {
                return true;
            }
            return base.CanDoBlockChange(parameters);
        }

        protected override bool CanOpenInlineForm()
        {
            // Opening is refused when the cursor line lies inside a fold that is open; a closed
            // fold under the cursor is allowed.
            if (Module.FoldModel.GetFoldByLineNumber(Module.LineCursorIsOn) != null && !Module.IsCursorOnClosedFold)
            {
                Messages.ShowMessage("NotAllowedInsideAnOpenedFold");
                return false;
            }
            // The $PROGCOOP variable must be true, otherwise the form does not open.
            if (!Variables.GetBoolVariable(null, "$PROGCOOP"))
            {
                Messages.ShowMessage("BasisTech#ProgCoopIsNotActive");
                return false;
            }
            return base.CanOpenInlineForm();
        }

        protected override InlineFormParameters GetChangedValues()
        {
            return this.InlineFormGenerator.GetChangedValues();
        }

        /// <summary>
        /// The set written for a fold: provider name, label and the sync list in its stored string
        /// form.
        /// </summary>
        protected virtual InlineFormParameters GetParameters()
        {
            var result = new InlineFormParameters();
            result.Add("IlfProvider", ProviderName);
            result.Add(ProgSyncLabelIdentifier, ActualSyncSetting.SyncMark);
            result.Add(SyncParametersIdentifier, ActualSyncSetting.SyncListString);

            return result;
        }

        protected virtual void InitializeProperties(InlineFormParameters parameters)
        {
            // Each initial value is looked up through ParameterHelper among the passed parameters,
            // the module parameters and the global cache, with an empty string as the fallback.
            var syncListParameter = ParameterHelper.GetInitialValue(SyncBase.SyncParametersIdentifier, parameters, ModuleParameters, GlobalCache, string.Empty);

            ActualSyncSetting = new ActualSyncSetting(TeamSetting);
            ActualSyncSetting.SyncMark =
                ParameterHelper.GetInitialValue(SyncBase.ProgSyncLabelIdentifier, parameters, ModuleParameters,
                    GlobalCache, string.Empty);
            // An empty list leaves the setting exactly as the constructor built it.
            if (!string.IsNullOrEmpty(syncListParameter))
            {
                ActualSyncSetting.SynchronizeTeam(syncListParameter);
            }
        }

        /// <summary>
        /// Changes are written into parametersOfMe in place; the label is copied over directly,
        /// while robot keys are merged into the stored list.
        /// </summary>
        protected override void OnBlockChange(InlineFormParameters changedPointParameters, InlineFormParameters parametersOfMe, InlineFormParameters changedParameters)
        {
            if (changedParameters.ContainsKey(ProgSyncLabelIdentifier))
            {
                parametersOfMe.AddOrChange(ProgSyncLabelIdentifier, changedParameters[ProgSyncLabelIdentifier]);
            }

            var containsRobParameters = false;
            // A fresh setting is rebuilt from this fold's stored list so that each robot key is
            // applied on top of it; for example, a stored list of R1 and R2 plus the change
            // R3="true" gives R1, R2 and R3.
            var actualSyncSetting = new ActualSyncSetting(TeamSetting);
            actualSyncSetting.SynchronizeTeam(parametersOfMe[SyncParametersIdentifier]);
            foreach (var p in changedParameters)
            {
                if (Regex.IsMatch(p.Key, RobParameterPattern, RobParameterOptions))
                {
                    containsRobParameters = true;
                    // Only the exact string "true" adds a robot; any other value removes it.
                    if (p.Value == "true")
                    {
                        actualSyncSetting.SynchronizeRobot(p.Key);
                    }
                    else
                    {
                        actualSyncSetting.ResetSynchronization(p.Key);
                    }
                }
            }
            // The stored list is rewritten only when at least one single-robot key was part of the
            // change.
            if (containsRobParameters)
            {
                parametersOfMe.AddOrChange(SyncParametersIdentifier, actualSyncSetting.SyncListString);
            }
        }

        protected override Control OnDisplayInlineForm(InlineFormParameters parameters, object[] transferParameters)
        {
            // Must run before the elements are added, because they read ActualSyncSetting and
            // TeamSetting.
            InitializeProperties(parameters);
            AddElementsBefore();
            AddSyncLabel();
            AddSyncParameters();
            AddElementsAfter();

            SoftKeyBars["Default"].Show();
            return InlineFormGenerator.GenerateControl(string.Empty);
        }

        protected override void OnFirstUsing()
        {
            base.OnFirstUsing();
        }

        protected override InlineFormParameters OnMigrateParameters(InlineFormParameters parameters)
        {
            var result = base.OnMigrateParameters(parameters);
            result.Add("IlfProvider", ProviderName);
            if (parameters.ContainsKey(MigrationLabelKey))
            {   
                result.Add(SyncBase.ProgSyncLabelIdentifier, parameters[MigrationLabelKey]);
            }

            if (parameters.ContainsKey(MigrationSyncParamsKey))
            {
                // Quotes and 'B' are trimmed from both ends, leaving a bit string whose rightmost
                // character is DisplayPos 1. For example, "'B0101'" becomes "0101", and read from
                // the right it selects positions 1 and 3.
                var sync = parameters[MigrationSyncParamsKey].Trim('\'','B');
                int displayPos = 1;
                var robs = new List<string>();
                foreach (var i in sync.Reverse())
                {
                    if (i == '1')
                    {
                        // A '1' at a position with no team member is skipped.
                        if (TeamSetting.TeamMembers.Any(m => m.DisplayPos == displayPos))
                        {
                            robs.Add(TeamSetting.TeamMembers.First(m => m.DisplayPos == displayPos).RobName);
                        }
                    }
                    displayPos++;
                }
                // When no bit selected a known robot, the list is stored as an empty string.
                var s = string.Join("_", robs.OrderBy(a => a, new RobNameComparer()));
                result.Add(SyncBase.SyncParametersIdentifier, s);
            }

            return result;
        }

        protected virtual void SaveLastUsedValuesToGlobalCacheAndModuleParameters()
        {
            SaveValueToGlobalCacheAndModulParameters(SyncBase.ProgSyncLabelIdentifier, this.ActualSyncSetting.SyncMark);
            SaveValueToGlobalCacheAndModulParameters(SyncBase.SyncParametersIdentifier, this.ActualSyncSetting.SyncListString);
        }

        /// <summary>
        /// The global cache keeps the value as given, while the module parameters get an
        /// invariant-culture string that is encoded.
        /// </summary>
        protected void SaveValueToGlobalCacheAndModulParameters(string parameterIdentifier, object value)
        {
            GlobalCache.AddOrChange(parameterIdentifier, value);
            ModuleParameters.AddOrChangeWithEncode(parameterIdentifier, Convert.ToString(value, CultureInfo.InvariantCulture));
        }

        protected void WriteKrl(string krl)
        {
            // When the form was opened to change parameters, the current fold is replaced. When
            // the cursor was on a closed fold at opening, the code goes after that fold and the
            // cursor moves one line below the last inserted line. Otherwise it is inserted at the
            // opening line and the cursor moves one line below that line.
            if (OpenReason.OpenAction == OpenActions.ChangeParameter)
            {
                Module.ReplaceCurrentFold(krl);
            }
            else if (Module.CursorWasOnClosedFoldOnOpening)
            {
                var lastLine = Module.InsertLinesAfterCurrentFold(krl);
                Module.LineCursorIsOn = lastLine + 1;
            }
            else
            {
                Module.InsertLines(Module.LineCursorWasOnOpening, krl);
                Module.LineCursorIsOn = Module.LineCursorWasOnOpening + 1;
            }
        }

        private void AddSyncParameters()
        {
            // With two robots or fewer, R2 is always added and the list is shown as a plain label
            // that cannot be edited.
            if (TeamSetting.TeamCount <= 2)
            {
                ActualSyncSetting.SynchronizeRobot("R2");
                InlineFormGenerator.AddLabel(SyncParametersIdentifier, ActualSyncSetting.DisplaySyncListString).Translate = false;
            }
            else
            {
                // The button only displays the list; the choice is made through the per-robot bool
                // fields in its parameter list.
                var syncParameter = InlineFormGenerator.AddParameterListButton(SyncBase.SyncParametersIdentifier);
                syncParameter.Value = ActualSyncSetting.DisplaySyncListString;
                syncParameter.IsEnabled = false;
                syncParameter.Translate = false;
                var syncGroup = syncParameter.ParameterList.AddGroup("Synchronisation");
                foreach (var teamMember in TeamSetting.TeamMembers.OrderBy(t => t.IpAddress))
                {
                    // Each field is keyed by RobName, so its key matches RobParameterPattern when
                    // names are like "R3", and OnRobotSyncChanged uses that key directly.
                    var robParameter = syncGroup.AddBoolField(teamMember.RobName, ActualSyncSetting.IsSynchronized(teamMember), OnRobotSyncChanged);
                    // The label shows the DisplayPos and the display name, for example "2 [name]".
                    robParameter.Label = string.Format("{0} [{1}]", teamMember.DisplayPos, teamMember.DisplayName);
                    robParameter.IsEnabled = true;
                    robParameter.Translate = false;
                    // The local robot's entry stays visible but cannot be toggled.
                    if (teamMember == TeamSetting.LocalRobot)
                    {
                        robParameter.IsEnabled = false;
                    }
                }
            }
        }

        private void AddSyncLabel()
        {
            InlineFormGenerator.AddTextField(SyncBase.ProgSyncLabelIdentifier, ActualSyncSetting.SyncMark, OnSyncLabelChanged);
            // The arrow separates the label from the robot list and is shown as is, without
            // translation.
            InlineFormGenerator.AddLabel("->").Translate = false;
        }

        private void OnRobotSyncChanged(ChildBase field, bool oldValue, bool newValue)
        {
            if (newValue)
            {
                ActualSyncSetting.SynchronizeRobot(field.Key);
            }
            else
            {
                ActualSyncSetting.ResetSynchronization(field.Key);
            }
            
            // Refresh is suspended so that the state change and the updated display text show up
            // in one refresh.
            InlineFormGenerator.SuspendRefreshInlineForm();
            var syncParameter = InlineFormGenerator.GetChildByName(SyncBase.SyncParametersIdentifier);
            // The sync field is a label in the two-robot case and a parameter list button
            // otherwise, so both types are tried.
            var syncParameterLabel = syncParameter as InlineFormLabel;
            if (syncParameterLabel != null)
            {
                syncParameterLabel.Text = ActualSyncSetting.DisplaySyncListString;
            }
            else
            {
                var parameterListButton = syncParameter as InlineFormParameterListButton;
                if (parameterListButton != null)
                {
                    parameterListButton.Value = ActualSyncSetting.DisplaySyncListString;
                }
            }
            InlineFormGenerator.ResumeRefreshInlineForm();
        }

        private void OnSyncLabelChanged(ChildBase field, string oldValue, string newValue)
        {
            // Only the in-memory state is updated; GetParameters and
            // SaveLastUsedValuesToGlobalCacheAndModuleParameters read it from there.
            ActualSyncSetting.SyncMark = newValue;
        }
    }
}
