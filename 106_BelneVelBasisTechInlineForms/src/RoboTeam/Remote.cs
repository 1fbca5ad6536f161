/*
 * Edits and writes a REMOTE START or REMOTE WAIT fold that targets another robot of the team,
 * using a team configuration read from the controller variables. Opening the form restores the
 * selected robot and command from the fold parameters, module parameters or global cache. It then
 * builds a robot list and, for START only, a command text field whose handlers update the two
 * properties. On accept the values are saved, GenerateKrl builds the fold text, and WriteKrl
 * replaces or inserts it depending on how the form was opened. A block change copies robot and
 * command into a fold's parameters and regenerates it in place.
 */
namespace BelneVel.BasisTech.InlineForms.RoboTeam
{
    using BelneVel.BasisTech.InlineForms.Helper;
    using BelneVel.Common.Technology.InlineFormGeneration;
    using BelneVel.Common.Technology.Krl;
    using BelneVel.Common.Technology.RoboTeam.Interfaces;
    using BelneVel.Common.Technology.RoboTeam.TeamConfiguration;
    using BelneVel.Common.Technology.TechHandler2;
    using BelneVel.Krl;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using Id = BelneVel.Krl.Id;

    using VariableWrapper = BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer.VariableProviderWrapper;

    public class Remote : InlineFormProviderBase
    {
        private const string RemoteCmdParamIdentifier = "Remote.Command";
        private const string RemoteRobotParamIdentifier = "Remote.Robot";

        /// <summary>
        /// Built once on first access and then reused. Keys are RobName and values are DisplayName.
        /// The local robot is left out, so the list holds only robots that can be addressed
        /// remotely.
        /// </summary>
        private Dictionary<string, string> remoteRobotDictionary;
        private ITeamSetting teamSetting;

        public string Command { get; set; }

        public Dictionary<string, string> RemoteRobotDictionary
        {
            get
            {
                if (this.remoteRobotDictionary == null)
                {
                    this.remoteRobotDictionary = new Dictionary<string, string>();
                    // RobName must be unique among the other members, because Dictionary.Add
                    // throws on a duplicate key.
                    foreach (var member in this.TeamSetting.TeamMembers.OrderBy(t => t.IpAddress))
                    {
                        if (member != this.TeamSetting.LocalRobot)
                        {
                            this.remoteRobotDictionary.Add(member.RobName, member.DisplayName);
                        }
                    }
                }

                return this.remoteRobotDictionary;
            }
        }

        public string SelectedRemoteRobot { get; set; }

        public ITeamSetting TeamSetting
        {
            get
            {
                if (this.teamSetting == null)
                {
                    // Read once and cached, so later reads in the same provider see the same
                    // member objects and DisplayPos numbers.
                    var reader = new TeamConfigReader(new VariableWrapper(this.Variables));
                    this.teamSetting = reader.ReadConfiguration();
                    // Numbers every member, the local robot included, from 1 in IpAddress order.
                    // For example, three members get DisplayPos 1, 2 and 3.
                    var i = 1;
                    foreach (var member in this.teamSetting.TeamMembers.OrderBy(t => t.IpAddress))
                    {
                        member.DisplayPos = i++;
                    }
                }

                return this.teamSetting;
            }
        }

        protected override bool CanCloseInlineForm()
        {
            // An empty command would produce a START with no task name; WAIT has no command, so
            // the check applies to START only.
            if (this.ProviderCommand.ToUpper() == "START" && string.IsNullOrEmpty(this.Command))
            {
                this.Messages.ShowMessage("RemoteCommandMustNotBeEmpty");
                return false;
            }

            return base.CanCloseInlineForm();
        }

        /// <summary>
        /// A block change is accepted as soon as the changed values contain the robot or the
        /// command. Otherwise the base class decides.
        /// </summary>
        protected override bool CanDoBlockChange(InlineFormParameters parameters)
        {
            if (parameters.ContainsKey(RemoteRobotParamIdentifier))
            {
                return true;
            }

            if (parameters.ContainsKey(RemoteCmdParamIdentifier))
            {
                return true;
            }

            return base.CanDoBlockChange(parameters);
        }

        protected override bool CanOpenInlineForm()
        {
            // Refuses when the cursor is inside an expanded fold. Opening is allowed on a closed
            // fold or outside any fold.
            if (this.Module.FoldModel.GetFoldByLineNumber(this.Module.LineCursorIsOn) != null
                && !Module.IsCursorOnClosedFold)
            {
                Messages.ShowMessage("NotAllowedInsideAnOpenedFold");
                return false;
            }

            return base.CanOpenInlineForm();
        }

        protected override InlineFormParameters GetChangedValues()
        {
            return this.InlineFormGenerator.GetChangedValues();
        }

        /// <summary>
        /// The values are copied before InitializeProperties runs, because that method reads from
        /// parametersOfMe. The fold is then regenerated from the updated properties.
        /// </summary>
        protected override void OnBlockChange(InlineFormParameters changedPointParameters, InlineFormParameters parametersOfMe, InlineFormParameters changedParameters)
        {
            if (changedParameters.ContainsKey(RemoteRobotParamIdentifier))
            {
                parametersOfMe.AddOrChange(RemoteRobotParamIdentifier, changedParameters[RemoteRobotParamIdentifier]);
            }

            if (changedParameters.ContainsKey(RemoteCmdParamIdentifier))
            {
                parametersOfMe.AddOrChange(RemoteCmdParamIdentifier, changedParameters[RemoteCmdParamIdentifier]);
            }

            this.InitializeProperties(parametersOfMe);

            var krl = this.GenerateKrl();
            this.Module.ReplaceCurrentFold(krl);
        }

        protected override void OnCloseInlineForm(bool accept)
        {
            base.OnCloseInlineForm(accept);

            // Pending inputs are updated before saving and generating, since both read Command and
            // SelectedRemoteRobot.
            if (accept)
            {
                this.InlineFormGenerator.UpdatePendingInputs();
                this.SaveLastUsedValuesToGlobalCacheAndModuleParameters();

                var krl = this.GenerateKrl();
                this.WriteKrl(krl);
            }
        }

        protected override System.Windows.Controls.Control OnDisplayInlineForm(InlineFormParameters parameters, object[] transferParameters)
        {
            this.InitializeProperties(parameters);

            this.InlineFormGenerator.AddLabel("REMOTE " + this.ProviderCommand.ToUpper());

            // The list is keyed by RobName and shows DisplayName. Translation is off because the
            // entries are robot names.
            var robotField = this.InlineFormGenerator.AddListField(RemoteRobotParamIdentifier, this.RemoteRobotDictionary, this.OnRemoteRobotChanged);
            robotField.Value = this.SelectedRemoteRobot;
            robotField.TranslateValues = false;
            robotField.Translate = false;

            // WAIT has no task name, so only START gets a command field.
            if (this.ProviderCommand.ToUpper() == "START")
            {
                var cmdField = this.InlineFormGenerator.AddTextField(RemoteCmdParamIdentifier, this.Command, this.OnCommandChanged);
                cmdField.Translate = false;
            }

            this.SoftKeyBars["Default"].Show();

            return this.InlineFormGenerator.GenerateControl(string.Empty);
        }

        /// <summary>
        /// Converts parameters stored in another layout. A Variant of RM_START gives START and any
        /// other Variant gives WAIT. Without a Variant, a key "3" gives WAIT and its absence gives
        /// START. Key "2" carries the robot and key "3" the encoded command.
        /// </summary>
        protected override InlineFormParameters OnMigrateParameters(InlineFormParameters parameters)
        {
            var migratedParameters = base.OnMigrateParameters(parameters);
            migratedParameters.Add("IlfProvider", this.ProviderName);

            if (parameters.ContainsKey("Variant"))
            {
                migratedParameters.Add("IlfCommand", parameters["Variant"] == "RM_START" ? "START" : "WAIT");
            }
            else if (parameters.ContainsKey("3"))
            {
                migratedParameters.Add("IlfCommand", "WAIT");
            }
            else
                {                    
                migratedParameters.Add("IlfCommand", "START");
            }


            if (parameters.ContainsKey("2"))
            {
                migratedParameters.Add(RemoteRobotParamIdentifier, parameters["2"]);
            }

            if (parameters.ContainsKey("3"))
            {
                migratedParameters.Add(RemoteCmdParamIdentifier, parameters["3"].DecodeParameter());
            }

            return migratedParameters;
        }

        /// <summary>
        /// With ProviderCommand "Start", robot "R3" displayed as "Rob3" and Command "Prog", the
        /// fold line is "REMOTE Start Rob3 Prog ;%{PE}". SelectedRemoteRobot must be a key of
        /// RemoteRobotDictionary, or the indexer throws.
        /// </summary>
        private string GenerateKrl()
        {
            var list = new StatementList();
            var fold = new Fold
            {
                Value = string.Format(
                    "REMOTE {0} {1}{2} ;%{{PE}}",
                    this.ProviderCommand,
                    this.RemoteRobotDictionary[this.SelectedRemoteRobot],
                    this.ProviderCommand.ToUpper() == "START" ? string.Format(" {0}", this.Command) : string.Empty)
            };
            list.Add(fold);
            list.Add(this.GetParameters(), "FoldParametersStart", "FoldParametersEnd");

            // Every "R" is removed to get the index, so "R3" becomes $COOP_KRC[3].IP_ADDR[].
            var ipAddressId = new Id(string.Format("$COOP_KRC[{0}].IP_ADDR[]", this.SelectedRemoteRobot.Replace("R", string.Empty)));
            // The first remote command waits, case-insensitively, until the remote task variable
            // reads IDLE. Only for START does a second command then copy the task name into it.
            list.AddCall("BAS_REMOTECMD", ipAddressId, "WAIT FOR STRCOMP(COOP_TASK[],~#IDLE~, #NOT_CASE_SENS)");
            if (this.ProviderCommand.ToUpper() == "START")
            {
                list.AddCall("BAS_REMOTECMD", ipAddressId, string.Format("bStrFctRet=STRCOPY(COOP_TASK[], ~{0}~)", this.Command));
            }

            list.Add(new FoldEnd());
            return list.ToKrl();
        }

        /// <summary>
        /// These parameters are written between the fold markers. OnDisplayInlineForm and
        /// OnBlockChange later read them back through InitializeProperties, which decodes the
        /// command again.
        /// </summary>
        private InlineFormParameters GetParameters()
        {
            var result = new InlineFormParameters();
            result.Add("IlfProvider", this.ProviderName);
            result.Add("IlfCommand", this.ProviderCommand);
            result.Add(RemoteRobotParamIdentifier, this.SelectedRemoteRobot);
            result.Add(RemoteCmdParamIdentifier, this.Command.EncodeParameter());
            return result;
        }

        private void InitializeProperties(InlineFormParameters parameters)
        {
            // R2 and an empty command are passed to GetInitialValue as fallbacks after the
            // parameters, module parameters and global cache.
            this.SelectedRemoteRobot = ParameterHelper.GetInitialValue(RemoteRobotParamIdentifier, parameters, this.ModuleParameters, this.GlobalCache, "R2");
            this.Command = ParameterHelper.GetInitialValue(RemoteCmdParamIdentifier, parameters, this.ModuleParameters, this.GlobalCache, string.Empty).DecodeParameter();
        }

        private void OnCommandChanged(ChildBase field, string oldValue, string newValue)
        {
            this.Command = newValue;
        }

        private void OnRemoteRobotChanged(ChildBase field, string oldValue, string newValue)
        {
            this.SelectedRemoteRobot = newValue;
        }

        private void SaveLastUsedValuesToGlobalCacheAndModuleParameters()
        {
            this.SaveValueToGlobalCacheAndModulParameters(RemoteRobotParamIdentifier, this.SelectedRemoteRobot);
            this.SaveValueToGlobalCacheAndModulParameters(RemoteCmdParamIdentifier, this.Command.EncodeParameter());
        }

        /// <summary>
        /// The global cache keeps the value as given. The module parameters get an
        /// invariant-culture string, stored through AddOrChangeWithEncode.
        /// </summary>
        private void SaveValueToGlobalCacheAndModulParameters(string parameterIdentifier, object value)
        {
            this.GlobalCache.AddOrChange(parameterIdentifier, value);
            this.ModuleParameters.AddOrChangeWithEncode(parameterIdentifier, Convert.ToString(value, CultureInfo.InvariantCulture));
        }

        private void WriteKrl(string krl)
        {
            // handle opening on a fold differently than opening on non-empty or empty lines
            if (this.OpenReason.OpenAction == OpenActions.ModifyLine)
            {
                this.Module.ReplaceCurrentFold(krl);
            }
            else if (this.Module.CursorWasOnClosedFoldOnOpening)
            {
                // The cursor moves to the line after the last inserted line.
                var insertedAfter = this.Module.InsertLinesAfterCurrentFold(krl);
                this.Module.LineCursorIsOn = insertedAfter + 1;
            }
            else
            {
                // Inserts at the line the cursor was on when the form opened, then moves the
                // cursor one line further down.
                this.Module.InsertLines(this.Module.LineCursorWasOnOpening, krl);
                this.Module.LineCursorIsOn = this.Module.LineCursorWasOnOpening + 1;
            }
        }
    }
}
