/*
 * Provides the shared lifecycle for control-structure inline forms, while subclasses supply the
 * fields, the KRL text and the declarations. On first use it reads the user list config and sets
 * up the softkey bars. Each open subscribes to rights changes and focus changes, reads $NUM_OUT,
 * initializes properties and builds the form. Quick insert, paste, block change and accepted close
 * all follow the same order: initialize properties, RedeclareStructures, GenerateKrl, then insert
 * or replace the text. Only an accepted close saves the last used values to the global cache and
 * the module parameters.
 */
namespace BelneVel.BasisTech.InlineForms.ControlStructure
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using BelneVel.Common.Technology;
    using BelneVel.Common.Technology.InlineFormGeneration;
    using BelneVel.Common.Technology.TechHandler2;
    using BelneVel.Common.Technology.TechHandler2.FileWork;
    using BelneVel.Krl;
    using Common.Technology.MovementBasics;

    public abstract class CtrlStructBase : InlineFormProviderBase
    {
        /// <summary>
        /// The contdictionary.
        /// </summary>
        protected Dictionary<string, string> contDictionary = new Dictionary<string, string> { { "NOCONT", string.Empty }, { "CONT", "CONT" } };

        /// <summary>
        /// Number of inputs/outputs.
        /// </summary>
        protected int numInOut = 4096;

        /// <summary>
        /// The user list config.
        /// </summary>
        private ConfigWaitForUserList userListConfig;

        public CtrlStructBase()
        {
            // Created here so that CtrlStructParams is never null when OnFirstUsing calls it to
            // initialize the softkey bars.
            this.CtrlStructParams = new CtrlStructParameters();
        }

        /// <summary>
        /// WriteKrl reads this when it changes an existing statement: true replaces the cursor line
        /// with the last generated line, false with the first.
        /// </summary>
        public virtual bool ChangeLastKrlLine { get; set; }

        /// <summary>
        /// Gets or sets the ctrl struct params.
        /// </summary>
        public CtrlStructParameters CtrlStructParams { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether is cont.
        /// </summary>
        public bool IsCont { get; set; }

        /// <summary>
        /// Returns the line after the inserted block. Example: lineToPasteAfter 10 outside any fold
        /// and three generated lines give an insert at 10 and a return of 13; empty output returns
        /// 10 unchanged. Unlike OnPaste, this path does not call UpdateLongTexts.
        /// </summary>
        public override int OnQuickInsert(InlineFormParameters parameters, int lineToPasteAfter)
        {
            this.InitializeProperties(parameters);
            this.RedeclareStructures();
            var lines = this.GenerateKrl();

            if (string.IsNullOrEmpty(lines))
            {
                return lineToPasteAfter;
            }

            lineToPasteAfter = this.InsertLinesOnPaste(lines, lineToPasteAfter);
            var linesToAdd = lines.SplitLines().Count();
            return lineToPasteAfter + linesToAdd;
        }

        /// <summary>
        /// Hook run at the end of OnAccessRightsChanged, so overrides see the field states that
        /// were already updated.
        /// </summary>
        public virtual void UserLevelChanged(object sender, EventArgs e)
        {
            // nothing to do here
        }

        /// <summary>
        /// Adds the cont field.
        /// </summary>
        protected void AddContField()
        {
            // The CONT field is offered only for a new statement; when an existing statement is
            // changed the field is left out.
            if (this.OpenReason.OpenAction == OpenActions.OpenNewStatement)
            {
                this.InlineFormGenerator.AddListField(CtrlParamIdentifiers.CtrlStructContParamIdentifier, this.contDictionary, this.OnContChanged);
            }
        }

        /// <summary>
        /// Hook run after BuildInlineForm and before the softkey bar is shown.
        /// </summary>
        protected virtual void AddElementsAfter()
        {
      }

        protected abstract void BuildInlineForm();

        protected override bool CanChangeInlineForm(InlineFormParameters parameters)
        {
            if (this.Module.IsProgramSelected)
            {
                this.Messages.ShowMessage("NotAllowedIfModuleIsSelected");
                return false;
            }

            return true;
        }

        protected override bool CanCloseInlineForm()
        {
            // The generator writes the error message itself, so a form with invalid fields stays
            // open without any further text.
            if (!this.InlineFormGenerator.CheckInlineformForErrorsAndWriteMessage(this.Messages))
            {
                return false;
            }

            return base.CanCloseInlineForm();
        }

        protected override bool CanExternalInlineFormInsertCode(string providerName, InlineFormParameters parameters, int foldStartLineNumber)
        {
            // Refuses every request, so no other inline form can place code inside one of these
            // structures.
            this.Messages.ShowMessage("TechHandler#ErrorNoOtherIlfAllowedInside", "BasisTech");
            return false;
        }

        protected override bool CanOpenInlineForm()
        {
            // cursor is in a fold and fold is not closed => other ilf is not allowed here
            if (this.Module.FoldModel.GetFoldByLineNumber(this.Module.LineCursorIsOn) != null && !this.Module.IsCursorOnClosedFold)
            {
                this.Messages.ShowMessage("NotAllowedInsideAnOpenedFold");
                return false;
            }

            if (this.Module.IsProgramSelected)
            {
                this.Messages.ShowMessage("NotAllowedIfModuleIsSelected");
                return false;
            }

            return base.CanOpenInlineForm();
        }

        protected virtual void FirstUsing()
        {
        }

        protected abstract string GenerateKrl();

        protected override InlineFormParameters GetChangedValues()
        {
            return this.InlineFormGenerator.GetChangedValues();
        }

        /// <summary>
        /// Gets the initial value.
        /// </summary>
        /// <typeparam name="T">Type of value to get</typeparam>
        /// <param name="parameterIdentifier">ParameterIdentifier for parameter</param>
        /// <param name="parameters">InlineFormParameters from OnDisplayInline</param>
        /// <param name="defaultValue">defaultValue of parameter</param>
        /// <returns>The initial value.</returns>
        protected T GetInitialValue<T>(string parameterIdentifier, InlineFormParameters parameters, T defaultValue)
        {
            // first try to retrieve value from inline form parameters
            if (parameters != null && parameters.ContainsKey(parameterIdentifier))
            {
                return parameters[parameterIdentifier].ConvertTo<T>();
            }

            // nothing found => try to retrieve value from module
            if (this.ModuleParameters.ContainsKey(parameterIdentifier))
            {
                return this.ModuleParameters[parameterIdentifier].ConvertTo<T>();
            }

            // nothing found => try to retrieve value from cache
            if (this.GlobalCache.ContainsKey(parameterIdentifier))
            {
                return this.GlobalCache.GetValue<T>(parameterIdentifier);
            }

            // still not found => use default value
            return defaultValue;
        }

        protected abstract InlineFormParameters GetParameters();

        protected abstract void InitializeProperties(InlineFormParameters parameters);

        /// <summary>
        /// The default ignores the paste model; overrides can read declarations from the pasted
        /// source and data.
        /// </summary>
        protected virtual void InitializePropertiesForPaste(InlineFormParameters parameters, KrlModel model)
        {
            this.InitializeProperties(parameters);
        }

        /// <summary>
        /// Inserts the lines.
        /// </summary>
        /// <param name="lines">The lines.</param>
        /// <returns>Line Number of inserted fold</returns>
        protected int InsertLines(string lines)
        {
            var lineNrToInsert = this.Module.LineCursorWasOnOpening;
            var currentFold = this.Module.FoldModel.GetFoldByLineNumber(this.Module.LineCursorWasOnOpening);

            if (currentFold == null)
            {
                lineNrToInsert = this.Module.LineCursorWasOnOpening;
            }
            else if (currentFold.IsSplineFold() || currentFold.IsPtpSplineFold())
            {
                // data from spline can not be edited with ctrl structs!!
                // insert code after spline
                if (currentFold.StartLine.LineNumber == this.Module.LineCursorWasOnOpening)
                {
                    lineNrToInsert = currentFold.Children.Where(f => f is FoldModelFold).Cast<FoldModelFold>().First().EndLine.LineNumber;

                    if (this.Module.IsCursorOnClosedFold)
                    {
                        this.Module.OpenCloseFoldCursorIsOn();
                    }
                }
                else
                {
                    lineNrToInsert = this.Module.LineCursorWasOnOpening;
                }
            }
            else if (this.Module.IsCursorOnClosedFold)
            {
                lineNrToInsert = currentFold.EndLine.LineNumber;
            }

            this.Module.InsertLines(lineNrToInsert, lines);

            return lineNrToInsert;
        }

        protected void OnAccessRightsChanged(object sender, EventArgs e)
        {
            // A missing group for an op key is skipped, so keys without a built operand group do
            // not fail.
            foreach (var opKey in this.CtrlStructParams.OpKeys)
            {
                var group = this.InlineFormGenerator.GetChildByName(CtrlParamIdentifiers.CtrlStructOpGroupParamIdentifier + opKey) as InlineFormGroup;
                if (group != null)
                {
                    // The name field of each operand can be edited only by users who hold the
                    // HMIFeatures.ChangeIoName right.
                    group.GetChildByName(CtrlParamIdentifiers.CtrlStructIndexNameParamIdentifier + opKey).IsEnabled = this.UserAccess.HasRights("HMIFeatures.ChangeIoName");
                }
            }

            // Ties softkey 4 of the long-text bar to the same right as the name fields above.
            this.SoftKeyBars[CtrlStructParameters.SoftKeyBarLongText].SetSoftKeyEnabled(4, this.UserAccess.HasRights("HMIFeatures.ChangeIoName"));

            this.UserLevelChanged(sender, e);
        }

        protected override void OnBlockChange(InlineFormParameters changedPointParameters, InlineFormParameters parametersOfMe, InlineFormParameters changedParameters)
        {
            // Parameters are updated before InitializeProperties reads them, so the changed block
            // values reach the properties before the KRL is generated again.
            this.UpdateParametersOnBlockChange(parametersOfMe, changedParameters);
            this.InitializeProperties(parametersOfMe);

            this.UpdateStructuresOnBlockChange(changedParameters);
            this.RedeclareStructures();
            var lines = this.GenerateKrl();
            // Replaces the whole current fold, not a single line as in the change path of
            // WriteKrl.
            Module.ReplaceCurrentFold(lines);
        }

        protected override void OnCloseInlineForm(bool accept)
        {
            // Unsubscribes on every close, accepted or not, so the handler does not run for a
            // closed form.
            this.UserAccess.RightsChanged -= this.OnAccessRightsChanged;
            if (accept)
            {
                this.WriteKrl();
            }
        }

        protected override Control OnDisplayInlineForm(InlineFormParameters parameters, object[] transferParameters)
        {
            // The order matters: $NUM_OUT must be read and the properties initialized before
            // BuildInlineForm uses them, and the extra elements are added before the control is
            // generated.
            this.UserAccess.RightsChanged += this.OnAccessRightsChanged;
            this.InlineFormGenerator.OnCurrentFieldIndexChangedAction += this.OnFocusChanged;
            this.numInOut = this.Variables.GetLocalIntVariable("$NUM_OUT");
            this.InitializeProperties(parameters);
            this.BuildInlineForm();
            this.AddElementsAfter();
            this.ShowSoftkeyBar();
            return this.InlineFormGenerator.GenerateControl(string.Empty);
        }

        /// <summary>
        /// The softkey bars are set up before the FirstUsing hook, so subclasses can use them
        /// there.
        /// </summary>
        protected override void OnFirstUsing()
        {
            base.OnFirstUsing();
            this.userListConfig = this.CtrlStructParams.ReadUserListConfig();
            this.CtrlStructParams.InitializeSoftKeyBars(this.Commands, this.SoftKeyBars);
            this.FirstUsing();
        }

        protected override int OnPaste(InlineFormParameters parameters, IPasteBuffer pasteBuffer, int lineToPasteAfter)
        {
            // Builds a temporary model from the buffer's source and data parts, so that pasted
            // declarations can be read without touching the open module.
            var tempModel = new KrlModel(pasteBuffer.SrcSource, pasteBuffer.DatSource);
            this.InitializePropertiesForPaste(parameters, tempModel);
            this.RedeclareStructures();
            this.CtrlStructParams.UpdateLongTexts();
            var lines = this.GenerateKrl();

            if (string.IsNullOrEmpty(lines))
            {
                return lineToPasteAfter;
            }

            // Same return rule as OnQuickInsert: the line after the inserted block.
            lineToPasteAfter = this.InsertLinesOnPaste(lines, lineToPasteAfter);
            var linesToAdd = lines.SplitLines().Count();
            return lineToPasteAfter + linesToAdd;
        }

        protected abstract void RedeclareStructures();

        protected abstract void SaveLastUsedValuesToGlobalCacheAndModuleParameters();

        /// <summary>
        /// Saves the value to global cache and modul parameters.
        /// </summary>
        /// <param name="parameterIdentifier">ParameterIdentifier for parameter</param>
        /// <param name="value">parameter value</param>
        protected void SaveValueToGlobalCacheAndModulParameters(string parameterIdentifier, object value)
        {
            this.GlobalCache.AddOrChange(parameterIdentifier, value);

            ////do not call the function AddOrChange cause this will result in an endless loop!!
            this.ModuleParameters.AddOrChangeWithEncode(parameterIdentifier,
                                                        Convert.ToString(value, CultureInfo.InvariantCulture));
        }

        protected virtual void ShowSoftkeyBar()
        {
            this.SoftKeyBars["Default"].Show();
        }

        protected virtual void UpdateParametersOnBlockChange(InlineFormParameters parametersOfMe, InlineFormParameters changedParameters)
        {
            // nothing to do here
        }

        protected virtual void UpdateStructuresOnBlockChange(InlineFormParameters changedParameters)
        {
            // nothing to do here
        }

        /// <summary>
        /// Writes the krl.
        /// </summary>
        protected void WriteKrl()
        {
            this.RedeclareStructures();
            this.CtrlStructParams.UpdateLongTexts();
            var lines = this.GenerateKrl();

            // write statements
            if (this.OpenReason.OpenAction == OpenActions.OpenChangeStatement)
            {
                var lineToReplace = this.ChangeLastKrlLine ? lines.SplitLines().Last() : lines.SplitLines().First();
                this.Editor.ReplaceLines(this.Module.LineCursorWasOnOpening, 1, lineToReplace);
            }
            else if (this.Module.CursorWasOnClosedFoldOnOpening)
            {
                var insertedLine = this.Module.InsertLinesAfterCurrentFold(lines);

                // set cursor to first line after inserted code
                this.Module.LineCursorIsOn = insertedLine + 1;
            }
            else
            {
                this.InsertLines(lines);

                // cursor after first line
                this.Module.LineCursorIsOn = this.Module.LineCursorWasOnOpening + 1;
            }

            this.SaveLastUsedValuesToGlobalCacheAndModuleParameters();
        }

        /// <summary>
        /// Inserts the lines.
        /// </summary>
        /// <param name="lines">The lines.</param>
        /// <param name="lineNrToInsert">The line nr to insert.</param>
        /// <returns>Line Number of inserted fold</returns>
        private int InsertLinesOnPaste(string lines, int lineNrToInsert)
        {
            var currentFold = this.Module.FoldModel.GetFoldByLineNumber(lineNrToInsert);

            if (currentFold == null)
            {
                lineNrToInsert = lineNrToInsert;
            }
            else if (currentFold.IsSplineFold() || currentFold.IsPtpSplineFold())
            {
                // data from spline can not be edited with ctrl structs!!
                // insert code after spline
                if (currentFold.StartLine.LineNumber == lineNrToInsert)
                {
                    lineNrToInsert = currentFold.Children.Where(f => f is FoldModelFold).Cast<FoldModelFold>().First().EndLine.LineNumber;

                    if (this.Module.IsCursorOnClosedFold)
                    {
                        this.Module.OpenCloseFoldCursorIsOn();
                    }
                }
                else
                {
                    lineNrToInsert = lineNrToInsert;
                }
            }
            else if (this.Module.IsCursorOnClosedFold)
            {
                lineNrToInsert = currentFold.EndLine.LineNumber;
            }

            this.Module.InsertLines(lineNrToInsert, lines);

            return lineNrToInsert;
        }

        private void OnContChanged(ChildBase field, string oldValue, string newValue)
        {
            // Keeps IsCont in step with the list field so that GenerateKrl can read it without
            // querying the form.
            this.IsCont = newValue == "CONT";
        }

        private void OnFocusChanged(object field, CurrentFieldIndexChangedEventArgs e)
        {
            // Passes the key and the displayed value of the newly focused field, so
            // CtrlStructParams can show the softkey bar that fits that field.
            this.CtrlStructParams.ShowSoftKeyBar(e.NewField.Key, e.NewField.TPValueString, this.Commands, this.SoftKeyBars);
        }
    }
}
