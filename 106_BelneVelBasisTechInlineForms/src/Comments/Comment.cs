/*
 * Edits a one-line comment and writes it into the module as a fold. The fold header shows the
 * text, and the fold body keeps the encoded parameters. Opening the form seeds Content from the
 * passed parameters, module parameters or global cache, then builds one text field whose change
 * handler keeps Content in step. Accepting the form saves Content back to the cache and module
 * parameters, builds the fold KRL and inserts or replaces it, depending on how the form was
 * opened. A block change rewrites the current fold directly, and a soft key hands the current
 * parameters and Name to the date-time comment provider.
 */
namespace BelneVel.BasisTech.InlineForms.Comments
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using BelneVel.BasisTech.InlineForms.Helper;
    using BelneVel.Common.Technology.Krl;
    using BelneVel.Common.Technology.InlineFormGeneration;
    using BelneVel.Common.Technology.TechHandler2;
    using BelneVel.Common.Technology.TechHandler2.FileWork;
    using BelneVel.Common.Technology.TechHandler2.ParameterParser;
    using BelneVel.Krl;

    public class Comment : InlineFormProviderBase
    {
        /// <summary>
        /// Written as the IlfProvider entry only by OnMigrateParameters; GetParameters uses
        /// ProviderName instead.
        /// </summary>
        private const string ProviderIdentifier = "BelneVel.BasisTech.InlineForms.Comments.Comment";

        /// <summary>
        /// Key under which the encoded comment text is stored in fold parameters, module parameters
        /// and the global cache alike.
        /// </summary>
        private const string ContentParamKey = "Landalia.Content";
        private const string DeleteContentCommandName = "BelneVel.BasisTech.InlineForms.Comments.Comment.DeleteContentCommand";
        private const string SwitchToDateTimeCommandName = "BelneVel.BasisTech.InlineForms.Comments.Comment.SwitchToDateTimeCommand";

        private const string SoftKeyBarName = "BelneVel.BasisTech.InlineForms.Comments.Comment.CommentSoftKeyBar";

        private InlineFormTextField contentField;
        /// <summary>
        /// True only while OnClearContentField runs, so OnContentChanged keeps Content empty
        /// whatever value the field reports during the refreshes.
        /// </summary>
        private bool isClearing;

        public string Content { get; set; }

        public string Name { get; set; }

        protected override bool CanDoBlockChange(InlineFormParameters parameters)
        {
            // Any parameter set carrying the content key is accepted for a block change; others
            // fall back to the base rule.
            if (parameters.ContainsKey(ContentParamKey))
            {
                return true;
            }

            return base.CanDoBlockChange(parameters);
        }

        protected override bool CanOpenInlineForm()
        {
            // Opening is refused only when the cursor sits inside a fold that is open; a closed
            // fold or no fold is allowed.
            var currentFold = this.Module.FoldModel.GetFoldByLineNumber(this.Module.LineCursorIsOn);
            if (currentFold != null && !this.Module.IsCursorOnClosedFold)
            {
                this.Messages.ShowMessage("NotAllowedInsideAnOpenedFold");
                return false;
            }

            return true;
        }

        protected override InlineFormParameters GetChangedValues()
        {
            return this.InlineFormGenerator.GetChangedValues();
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1#", Justification = "Standard event handler")]
        protected override void OnBlockChange(InlineFormParameters parametersOfChangedPoint, InlineFormParameters parameters, InlineFormParameters changedParameters)
        {
            // Content is overwritten only when the change set includes it, so otherwise the value
            // already stored in the fold is kept.
            if (changedParameters.ContainsKey(ContentParamKey))
            {
                parameters.AddOrChangeWithEncode(ContentParamKey, changedParameters[ContentParamKey]);
            }

            // Parameters hold the text encoded, so it is decoded before it goes into the fold
            // header.
            this.Content = parameters[ContentParamKey].DecodeParameter();

            var krl = this.GenerateKrl();
            this.Module.ReplaceCurrentFold(krl);
        }

        protected override void OnCloseInlineForm(bool accept)
        {
            base.OnCloseInlineForm(accept);
            // Nothing is saved or written when the form is cancelled.
            if (accept)
            {
                this.SaveLastUsedValuesToGlobalCacheAndModuleParameters();
                this.InlineFormGenerator.UpdatePendingInputs();

                // Built after pending inputs are flushed, so the KRL is produced from the form
                // state as it stands at accept time.
                var krl = this.GenerateKrl();
                this.WriteKrl(krl);
            }
        }

        protected override System.Windows.Controls.Control OnDisplayInlineForm(InlineFormParameters parameters, object[] transferParameters)
        {
            this.InitializeProperties(parameters);

            // A string in the first transfer slot becomes Name; SwitchToDateTimeCommand passes
            // Name in this same slot.
            if (transferParameters != null && transferParameters.Length > 0 && transferParameters[0] is string)
            {
                this.Name = (string)transferParameters[0];
            }

            this.contentField = this.InlineFormGenerator.AddTextField("BelneVel.BasisTech.InlineForms.CommentContent", this.Content, this.OnContentChanged);

            // Relies on OnFirstUsing having registered this soft key bar.
            this.SoftKeyBars[SoftKeyBarName].Show();

            return this.InlineFormGenerator.GenerateControl(";");
        }

        protected override void OnFirstUsing()
        {
            base.OnFirstUsing();

            this.Commands.AddCommand(SwitchToDateTimeCommandName, "BasisTech#SwitchToDateTimeCommand", this.SwitchToDateTimeCommand);
            this.Commands.AddCommand(DeleteContentCommandName, "BasisTech#ClearContentCommand", this.OnClearContentField);
            // Switch-to-date-time sits in the first soft key slot and clear-content in the last;
            // the three middle slots stay empty.
            this.SoftKeyBars.AddSoftKeyBar(SoftKeyBarName, SwitchToDateTimeCommandName, null, null, null, DeleteContentCommandName);
        }

        protected override InlineFormParameters OnMigrateParameters(InlineFormParameters parameters)
        {
            var newParams = new InlineFormParameters();

            // Legacy parameter "2" becomes the encoded content; every other legacy entry is
            // dropped.
            newParams.Add("IlfProvider", ProviderIdentifier);

            if (parameters.ContainsKey("2"))
            {
                newParams.AddOrChangeWithEncode(ContentParamKey, parameters["2"]);
            }

            return newParams;
        }

        private string GenerateKrl()
        {
            var list = new StatementList();
            // Doubled braces yield literal braces, so Content "check gripper" gives the header ";
            // check gripper ;%{PE}".
            list.Add(new Fold { Value = string.Format(CultureInfo.InvariantCulture, "; {0} ;%{{PE}}", this.Content) });
            // The parameters are placed between the start and end markers inside the fold, ahead
            // of FoldEnd.
            list.Add(this.GetParameters(), "FoldParametersStart", "FoldParametersEnd");
            list.Add(new FoldEnd());
            return list.ToKrl();
        }

        private InlineFormParameters GetParameters()
        {
            InlineFormParameters parameters = new InlineFormParameters();
            parameters.Add("IlfProvider", this.ProviderName);
            parameters.Add(ContentParamKey, this.Content.EncodeParameter());
            return parameters;
        }

        private void InitializeProperties(InlineFormParameters parameters)
        {
            // Falls back to an empty string when no source holds the key, then decodes, since all
            // sources store the text encoded.
            this.Content = ParameterHelper.GetInitialValue(ContentParamKey, parameters, ModuleParameters, GlobalCache, string.Empty).DecodeParameter();
        }

        private void OnClearContentField(object[] obj)
        {
            this.isClearing = true;
            this.Content = string.Empty;

            // Sets the field and refreshes twice; isClearing stays set across both rounds so any
            // change callback they raise still leaves Content empty.
            this.contentField.Value = this.Content;

            this.InlineFormGenerator.RefreshInlineForm();

            this.contentField.Value = this.Content;

            this.InlineFormGenerator.RefreshInlineForm();
            this.isClearing = false;
        }

        private void OnContentChanged(ChildBase field, string oldValue, string newValue)
        {
            if (!this.isClearing)
            {
                this.Content = newValue;
            }
            else
            {
                this.Content = string.Empty;
            }
        }

        private void SaveLastUsedValuesToGlobalCacheAndModuleParameters()
        {
            this.SaveValueToGlobalCacheAndModulParameters(ContentParamKey, this.Content);
        }

        private void SaveValueToGlobalCacheAndModulParameters(string parameterIdentifier, object value)
        {
            // The global cache keeps the raw value, while module parameters get it as an
            // invariant-culture string, encoded.
            this.GlobalCache.AddOrChange(parameterIdentifier, value);
            this.ModuleParameters.AddOrChangeWithEncode(parameterIdentifier, Convert.ToString(value, CultureInfo.InvariantCulture));
        }

        private void SwitchToDateTimeCommand(object[] objects)
        {
            // Current content travels as encoded parameters and Name as the first transfer
            // parameter.
            base.DisplayOtherProvider("BelneVel.BasisTech.InlineForms.Comments.DateTimeComment", this.GetParameters(), new object[] { this.Name });
        }

        private void WriteKrl(string krl)
        {
            // A moved form replaces its fold in place; this is also what OnBlockChange does.
            if (this.OpenReason.OpenAction == OpenActions.Move)
            {
                this.Module.ReplaceCurrentFold(krl);
            }
            else if (this.Module.CursorWasOnClosedFoldOnOpening)
            {
                // Opened on a closed fold: the new fold goes after it, and the cursor is set one
                // past the line number the insert returns.
                int ln = this.Module.InsertLinesAfterCurrentFold(krl);
                this.Module.LineCursorIsOn = ln + 1;
            }
            else
            {
                // Otherwise the fold is inserted at the line the cursor was on when the form
                // opened, and the cursor moves one line below it.
                this.Module.InsertLines(this.Module.LineCursorWasOnOpening, krl);
                this.Module.LineCursorIsOn = (this.Module.LineCursorWasOnOpening) + 1;
            }
        }
    }
}
