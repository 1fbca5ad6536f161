/*
 * Provides an inline form for a spline STOP WHEN statement: a path distance in mm, an ONSTART flag
 * and a condition, written back to the program as a KRL fold. Opening seeds the three properties
 * from the passed parameters, module parameters and global cache, then builds the labels, fields
 * and soft keys that edit them. Accepting the form validates the input, caches the values,
 * regenerates the fold and either replaces or inserts it depending on how the form was opened.
 * Block changes merge the changed keys into this fold's parameters and rewrite the fold, and old
 * numbered parameters are migrated to the named keys.
 */
namespace BelneVel.BasisTech.InlineForms.Logics
{
    using System;
    using System.Globalization;
    using System.Windows.Controls;
    using Common.Technology.InlineFormGeneration;
    using Common.Technology.TechHandler2;

    using BelneVel.BasisTech.InlineForms.Helper;
    using BelneVel.Common.ApplicationServices;
    using BelneVel.Common.Technology.Krl;
    using BelneVel.Common.Technology.TechHandler2.ParameterParser;

    public class SplineConditionalStop : InlineFormProviderBase
    {
        #region Constants

        private const string ConditionFieldIdentifier = "ConditionFieldKey";
        private const string ConditionParamIdentifier = "Landalia.CondStop.Condition";
        private const string OnStartLabelIdentifier = "OnStartLabelKey";
        private const string OnStartParamIdentifier = "Landalia.CondStop.OnStart";
        private const string PathFieldIdentifier = "PathFieldKey";

        /// <summary>
        /// Bounds shared by the path field's allowed range and by TeachPath, which rejects a taught
        /// $DIST_NEXT outside them.
        /// </summary>
        private const double PathMaxLimit = 1000.0;
        private const double PathMinLimit = -1000.0;
        private const string PathParamIdentifier = "Landalia.CondStop.Path";
        private const string SoftKeyBarName = "BelneVel.BasisTech.InlineForms.Logics.Spline.SplineConditionalStop";
        private const string StopWhenLabelIdentifier = "StopWhenLabelKey";

        private const string SwitchOnStartName = "BelneVel.BasisTech.InlineForms.Logics.SplineConditionalStop.SwitchOnStart";
        private const string SwitchPathName = "BelneVel.BasisTech.InlineForms.Logics.SplineConditionalStop.SetPath";

        #endregion

        #region Public Properties

        /// <summary>
        /// Holds the decoded condition text; it is encoded only when written into fold or module
        /// parameters.
        /// </summary>
        public string Condition { get; set; }

        public bool OnStart { get; set; }

        public double Path { get; set; }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Closing is allowed only when Validate passes, which also flushes pending field input
        /// into the properties.
        /// </summary>
        protected override bool CanCloseInlineForm()
        {
            if (!Validate())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// A block change is accepted when any one of the three mask keys is present; otherwise the
        /// base class decides.
        /// </summary>
        protected override bool CanDoBlockChange(InlineFormParameters parameters)
        {
            // mask fields to react to
            if (parameters.ContainsKey(PathParamIdentifier))
            {
                return true;
            }

            if (parameters.ContainsKey(OnStartParamIdentifier))
            {
                return true;
            }

            if (parameters.ContainsKey(ConditionParamIdentifier))
            {
                return true;
            }

            return base.CanDoBlockChange(parameters);
        }

        /// <summary>
        /// Opening is refused while the cursor is in an opened spline fold, and a message is shown.
        /// </summary>
        protected override bool CanOpenInlineForm()
        {
            if (Helper.CheckFold.IsOnSplineFold(this.Module))
            {
                this.Messages.ShowMessage("NotAllowedInsideAnOpenedSplineFold");
                return false;
            }

            return true;
        }

        protected override InlineFormParameters GetChangedValues()
        {
            return this.InlineFormGenerator.GetChangedValues();
        }

        /// <summary>
        /// Copies each changed key into this fold's parameters, then reads all three back, so each
        /// key must exist in parametersOfMe either from before or from the merge. The fold is
        /// always replaced in place, whatever the open reason.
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

            if (changedParameters.ContainsKey(ConditionParamIdentifier))
            {
                parametersOfMe.AddOrChange(ConditionParamIdentifier, changedParameters[ConditionParamIdentifier]);
            }

            this.Path = KrlConvert.ToDouble(parametersOfMe[PathParamIdentifier]);
            this.OnStart = KrlConvert.ToBool(parametersOfMe[OnStartParamIdentifier]);
            // The condition is stored encoded in parameters, so it is decoded before it is used in
            // the KRL text.
            this.Condition = parametersOfMe[ConditionParamIdentifier].DecodeParameter();

            string krl = this.GenerateKrl();
            this.Module.ReplaceCurrentFold(krl);
        }

        /// <summary>
        /// Runs only on accept; cancelling leaves the program unchanged. Values are cached before
        /// the KRL is generated and written.
        /// </summary>
        protected override void OnCloseInlineForm(bool accept)
        {
            if (accept == true)
            {
                this.SaveLastUsedValuesToGlobalCacheAndModuleParameters();
                this.InlineFormGenerator.UpdatePendingInputs();
                var krl = this.GenerateKrl();
                this.WriteKrl(krl);
            }
        }

        /// <summary>
        /// Controls are added in display order: STOP WHEN label, path field, ONSTART label,
        /// condition field.
        /// </summary>
        protected override Control OnDisplayInlineForm(InlineFormParameters parameters, object[] transferParameters)
        {
            this.InitializeProperties(parameters);

            this.AddStopWhenLabel();
            this.AddPathRealField();
            this.AddOnStartLabel();
            this.AddConditionField();

            // Soft key 2 is enabled only when the editor has a program selected.
            this.SoftKeyBars[SoftKeyBarName].SetSoftKeyEnabled(2, this.Editor.IsProgramSelected);
            this.SoftKeyBars[SoftKeyBarName].Show();

            return this.InlineFormGenerator.GenerateControl(string.Empty);
        }

        /// <summary>
        /// Registers the two commands and the soft key bar, with SetPath in the first slot and
        /// SwitchOnStart in the third; soft key 2 starts disabled until a form is displayed.
        /// </summary>
        protected override void OnFirstUsing()
        {
            base.OnFirstUsing();

            this.Commands.AddCommand(
                SwitchPathName,
                "BasisTech#SetPath",
                this.SetPath);

            this.Commands.AddCommand(
                SwitchOnStartName,
                "BasisTech#SwitchOnStart",
                this.SwitchOnStart);

            this.SoftKeyBars.AddSoftKeyBar(
                SoftKeyBarName,
                SwitchPathName,
                null,
                SwitchOnStartName,
                null,
                null);

            this.SoftKeyBars[SoftKeyBarName].SetSoftKeyEnabled(2, false);
        }

        /// <summary>
        /// Maps old positional keys to named ones: "3" is copied unchanged as the path, "5" becomes
        /// "True" only when its upper-cased text is ONSTART (for example "onstart" gives "True" and
        /// "" gives "False"), and "7" is encoded as the condition. A missing old key adds nothing.
        /// </summary>
        protected override InlineFormParameters OnMigrateParameters(InlineFormParameters parameters)
        {
            InlineFormParameters newParameters = base.OnMigrateParameters(parameters);
            newParameters.Add("IlfProvider", this.ProviderName);

            if (parameters.ContainsKey("3"))
            {
                newParameters.Add(PathParamIdentifier, parameters["3"]);
            }

            if (parameters.ContainsKey("5"))
            {
                newParameters.Add(OnStartParamIdentifier, parameters["5"].ToUpper() == "ONSTART" ? "True" : "False");
            }

            if (parameters.ContainsKey("7"))
            {
                newParameters.AddOrChangeWithEncode(ConditionParamIdentifier, parameters["7"]);
            }

            return newParameters;
        }

        #endregion

        #region Non-Public Methods

        private void AddConditionField()
        {
            // The change callback keeps Condition in step with the text the user types.
            this.InlineFormGenerator.AddTextField(ConditionFieldIdentifier, this.Condition, "CONDITION", this.OnConditionChanged);
        }

        private void AddOnStartLabel()
        {
            InlineFormLabel label = this.InlineFormGenerator.AddLabel(OnStartLabelIdentifier, "ONSTART");
            // The label is hidden rather than left out, so SwitchOnStart can toggle its visibility
            // without rebuilding the form.
            label.IsVisible = this.OnStart;
        }

        private void AddPathRealField()
        {
            // The field limits input to -1000 to 1000 mm; edits flow back to Path through
            // OnPathChanged.
            InlineFormRealField rf = this.InlineFormGenerator.AddRealField(PathFieldIdentifier, PathMinLimit, PathMaxLimit, this.Path, this.OnPathChanged);
            rf.Unit = "mm";
            rf.Label = "PATH=";
            rf.IsEnabled = true;
            rf.IsVisible = true;
        }

        private void AddStopWhenLabel()
        {
            this.InlineFormGenerator.AddLabel(StopWhenLabelIdentifier, "STOP WHEN");
        }

        /// <summary>
        /// Builds the fold: a readable header line, the parameter block between the start and end
        /// markers, the STOP WHEN statement and the fold end. For Path 50, OnStart true and
        /// condition $IN[1], the header reads STOP WHEN PATH=50 mm ONSTART CONDITION $IN[1] ;%{PE},
        /// with the number formatted by KrlConvert.
        /// </summary>
        private string GenerateKrl()
        {
            var stmtList = new StatementList();

            // fold line
            stmtList.Add(new Krl.Fold() { Value = $"STOP WHEN PATH={KrlConvert.ToString(this.Path)} mm{(this.OnStart == true ? " ONSTART" : string.Empty)} CONDITION {this.Condition} ;%{{PE}}" });
            stmtList.Add(this.GetParameters(), "FoldParametersStart", "FoldParametersEnd");

            var stopWhen = new Krl.StopWhen()
            {
                PathExpression = new Krl.ExpressionArithmetic(this.Path),
                OnStart = this.OnStart,
                Condition = new Krl.Expression(new Krl.IdReference(new Krl.Id(this.Condition)))
            };

            stmtList.Add(stopWhen);
            stmtList.Add(new Krl.FoldEnd());

            string krl = stmtList.ToKrl();

            return krl;
        }

        /// <summary>
        /// Writes the same keys that OnBlockChange and InitializeProperties read back; the numbered
        /// comments give the old positions that OnMigrateParameters maps from.
        /// </summary>
        private InlineFormParameters GetParameters()
        {
            InlineFormParameters parameters = new InlineFormParameters();
            parameters.Add("IlfProvider", this.ProviderName);

            // "|3|" path
            parameters.Add(PathParamIdentifier, KrlConvert.ToString(this.Path));

            // "|5|" aab_start
            parameters.Add(OnStartParamIdentifier, KrlConvert.ToString(this.OnStart));

            // "|7|" condition
            parameters.Add(ConditionParamIdentifier, this.Condition.EncodeParameter());

            return parameters;
        }

        /// <summary>
        /// Each value comes from ParameterHelper, which looks at the form parameters, module
        /// parameters and global cache and falls back to 0.0, false or an empty string.
        /// </summary>
        private void InitializeProperties(InlineFormParameters parameters)
        {
            this.Path = ParameterHelper.GetInitialValue(PathParamIdentifier, parameters, this.ModuleParameters, this.GlobalCache, 0.0);
            this.OnStart = ParameterHelper.GetInitialValue(OnStartParamIdentifier, parameters, this.ModuleParameters, this.GlobalCache, false);
            this.Condition = ParameterHelper.GetInitialValue(ConditionParamIdentifier, parameters, this.ModuleParameters, this.GlobalCache, string.Empty).DecodeParameter();
        }

        private void OnConditionChanged(ChildBase field, string oldValue, string newValue)
        {
            this.Condition = newValue;
        }

        private void OnPathChanged(ChildBase field, double oldValue, double newValue)
        {
            this.Path = newValue;
        }

        private void SaveLastUsedValuesToGlobalCacheAndModuleParameters()
        {
            this.SaveValueToGlobalCacheAndModulParameters(PathParamIdentifier, this.Path);
            this.SaveValueToGlobalCacheAndModulParameters(OnStartParamIdentifier, this.OnStart);
            this.SaveValueToGlobalCacheAndModulParameters(ConditionParamIdentifier, this.Condition);
        }

        /// <summary>
        /// The global cache keeps the typed value, while module parameters get an encoded
        /// invariant-culture string, so 12.5 is stored as "12.5" and never as "12,5".
        /// </summary>
        private void SaveValueToGlobalCacheAndModulParameters(string parameterIdentifier, object value)
        {
            this.GlobalCache.AddOrChange(parameterIdentifier, value);
            this.ModuleParameters.AddOrChangeWithEncode(parameterIdentifier, Convert.ToString(value, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Handler for the first soft key: it teaches the path from the robot only when a program
        /// is selected, otherwise it shows an error message.
        /// </summary>
        private void SetPath(object[] obj)
        {
            if (this.Module.IsProgramSelected)
            {
                this.TeachPath();
                this.InlineFormGenerator.RefreshInlineForm();
            }
            else
            {
                this.Messages.ShowMessage("ErrorSplineActionProgrammNotSelected", new object[] { "Trigger" });
            }
        }

        /// <summary>
        /// Reads $DIST_NEXT as the new path. A failed read shows the message with UNKNOWN, and a
        /// value out of range, for example 1200, shows that value and leaves Path unchanged. A
        /// value such as -250 is accepted.
        /// </summary>
        private void TeachPath()
        {
            double dist_next;
            try
            {
                dist_next = this.Variables.GetDoubleVariable("$DIST_NEXT");
            }
            catch (Exception)
            {
                this.Messages.ShowMessage("ErrorSplineActionDistNextOutOfLimit", new object[] { "UNKNOWN" });
                return;
            }

            if (dist_next < PathMinLimit || dist_next > PathMaxLimit)
            {
                this.Messages.ShowMessage("ErrorSplineActionDistNextOutOfLimit", new object[] { dist_next });
                return;
            }

            // Path is set before the field is updated, so the value is kept even if the field
            // cannot be found.
            this.Path = dist_next;

            var rf = this.InlineFormGenerator.GetChildByName(PathFieldIdentifier) as InlineFormRealField;
            if (rf != null)
            {
                rf.Value = Path;
            }
        }

        /// <summary>
        /// Toggles OnStart only when the ONSTART label exists, so the flag and the label's
        /// visibility stay in step; the form is refreshed either way.
        /// </summary>
        private void SwitchOnStart(object[] obj)
        {
            var lb = this.InlineFormGenerator.GetChildByName(OnStartLabelIdentifier) as InlineFormLabel;
            if (lb != null)
            {
                this.OnStart = !this.OnStart;
                lb.IsVisible = this.OnStart;
            }

            this.InlineFormGenerator.RefreshInlineForm();
        }

        /// <summary>
        /// Flushes pending input first, then checks the form's own field errors, then tries to read
        /// the condition as a boolean variable. Any exception leaves condition null, and its
        /// message, with the access prefix removed, is appended to the shown error.
        /// </summary>
        private bool Validate()
        {
            this.InlineFormGenerator.UpdatePendingInputs();

            var valid = this.InlineFormGenerator.CheckInlineformForErrorsAndWriteMessage(this.Messages);
            if (!valid)
            {
                return false;
            }

            bool? condition = null;
            string strError = null;

            try
            {
                condition = this.Variables.GetBoolVariable(null, this.Condition);
            }
            catch (Exception e)
            {
                condition = null;
                strError = e.Message.Replace("Error accessing variable ", string.Empty);
            }

            if (condition == null)
            {
                this.Messages.ShowMessage("ErrorSplineCondStopConditionInvalid", $": {strError}");
                return false;
            }

            return true;
        }

        /// <summary>
        /// An edit replaces the existing fold. Otherwise the KRL is inserted after a closed fold
        /// the cursor was on, or at the line the cursor was on when the form opened, and the cursor
        /// is moved one line past the insertion point.
        /// </summary>
        private void WriteKrl(string krl)
        {
            if (this.OpenReason.OpenAction == OpenActions.Edit)
            {
                this.Module.ReplaceCurrentFold(krl);
                return;
            }

            if (this.Module.CursorWasOnClosedFoldOnOpening)
            {
                int line = this.Module.InsertLinesAfterCurrentFold(krl);
                this.Module.LineCursorIsOn = line + 1;
            }
            else
            {
                this.Module.InsertLines(this.Module.LineCursorWasOnOpening, krl);
                this.Module.LineCursorIsOn = this.Module.LineCursorWasOnOpening + 1;
            }
        }

        #endregion
    }
}
