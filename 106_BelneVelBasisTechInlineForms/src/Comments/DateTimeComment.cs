namespace BelneVel.BasisTech.InlineForms.Comments
{
    using System;
    using System.Globalization;
    using BelneVel.Common.Technology.InlineFormGeneration;
    using BelneVel.Common.Technology.Krl;
    using BelneVel.Common.Technology.TechHandler2;
    using BelneVel.Common.Technology.TechHandler2.ParameterParser;
    using BelneVel.BasisTech.InlineForms.Helper;
    using BelneVel.Krl;

    /// <summary>
    /// Represents: "DateTiemComment".
    /// </summary>
    public class DateTimeComment : InlineFormProviderBase
    {
        /// <summary>
        /// Command name to clear the "Changes" value
        /// </summary>
        private const string ClearChangesCommandName = "BelneVel.BasisTech.InlineForms.Comments.DateTimeComment.ClearChangesCommand";
        
        /// <summary>
        /// Command name to clear the "Name" value.
        /// </summary>
        private const string ClearNameCommandName = "BelneVel.BasisTech.InlineForms.Comments.DateTimeComment.ClearNameCommand";

        /// <summary>
        /// Parameter identifier of the "Content" parameter.
        /// </summary>
        private const string ContentString = "Landalia.Content";

        /// <summary>
        /// Parameter identifier of the "Time" parameter.
        /// </summary>
        private const string TimeString = "Landalia.DateTime";

        /// <summary>
        /// Parameter identifier of the "Name" parameter.
        /// </summary>
        private const string NameString = "Landalia.Name";

        /// <summary>
        /// Command name to get a new time.
        /// </summary>
        private const string NewTimeCommandName = "BelneVel.BasisTech.InlineForms.Comments.DateTimeComment.newTimeCommand";

        /// <summary>
        /// Name of the SoftKeyBar, that is visible at runtime.
        /// </summary>
        private const string SoftKeyBarName = "CommentSoftKeyBar";

        /// <summary>
        /// Command to switch from this provider to the "Comment" one.
        /// </summary>
        private const string SwitchToDateTimeCommandName =
            "BelneVel.BasisTech.InlineForms.Comments.DateTimeComment.SwitchToDateTimeCommand";

        /// <summary>
        /// An editable text field, where one can add changes.
        /// </summary>
        private InlineFormTextField changesField;

        /// <summary>
        /// An editable text field, where the name of the  author is stored.
        /// </summary>
        private InlineFormTextField nameField;

        /// <summary>
        /// A label, which contains the current time.
        /// </summary>
        private InlineFormLabel dateTimeField;

        /// <summary>
        /// Gets or sets the Changes.
        /// This property is used for displaying inline forms.
        /// </summary>
        public string Changes { get; set; }

        /// <summary>
        /// Gets or sets the name of the author.
        /// This property is used for displaying inline forms.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the moment of the last change.
        /// This property is used for displaying inline forms.
        /// </summary>
        public DateTime DateTime { get; set; }

        /// <inheritdoc />
        protected override bool CanDoBlockChange(InlineFormParameters parameters)
        {
            // A change to the author name or the note text is enough to let this provider apply a
            // block change to a marked fold.
            if (parameters.ContainsKey(NameString))
            {
                return true;
            }

            if (parameters.ContainsKey(ContentString))
            {
                return true;
            }

            return base.CanDoBlockChange(parameters);
        }

        /// <inheritdoc />
        protected override bool CanOpenInlineForm()
        {
            // A fold lying at the cursor line only blocks opening when it is expanded; a closed
            // fold is allowed, and the new block then goes after it.
            if (this.Module.FoldModel.GetFoldByLineNumber(this.Module.LineCursorIsOn) != null)
            {
                if (!this.Module.IsCursorOnClosedFold)
                {
                    this.Messages.ShowMessage("NotAllowedInsideAnOpenedFold");
                    return false;
                }
            }

            return base.CanOpenInlineForm();
        }

        /// <inheritdoc />
        protected override InlineFormParameters GetChangedValues()
        {
            return this.InlineFormGenerator.GetChangedValues();
        }

        /// <inheritdoc />
        protected override void OnBlockChange(
            InlineFormParameters parametersOfChangedPoint,
            InlineFormParameters parameters,
            InlineFormParameters changedParameters)
        {
            // Only keys present in the changed set overwrite the stored ones, so an edit of one
            // field in a block change keeps the other field as it was.
            if (changedParameters.ContainsKey(ContentString))
            {
                parameters.AddOrChangeWithEncode(ContentString, changedParameters[ContentString]);
            }

            if (changedParameters.ContainsKey(NameString))
            {
                parameters.AddOrChangeWithEncode(NameString, changedParameters[NameString]);
            }
            
            // The time is read back from the stored parameter rather than taken fresh, so a block
            // change keeps the original time stamp. The stored text must match "dd.MM.yy HH:mm"
            // exactly, for example "07.03.21 14:05", or ParseExact throws.
            this.DateTime = DateTime.ParseExact(
                parameters[TimeString],
                "dd.MM.yy HH:mm",
                CultureInfo.InvariantCulture);
            // The stored values are encoded and must be decoded here, because GetParameters
            // encodes them again when the fold is rebuilt.
            this.Changes = parameters[ContentString].DecodeParameter();
            this.Name = parameters[NameString].DecodeParameter();

            // The whole fold is regenerated and put in place of the current one, so its header
            // text and stored parameters stay in step.
            var krl = this.GenerateKrl();
            this.Module.ReplaceCurrentFold(krl);
        }

        /// <inheritdoc />
        protected override void OnCloseInlineForm(bool accept)
        {
            // The base close runs first. The values are written only on accept, and a cancel
            // leaves the module untouched.
            base.OnCloseInlineForm(accept);

            if (accept)
            {
                // Pending inputs are pushed after the last used values are saved and before the
                // KRL is built, so text still held in an unconfirmed field reaches Name and
                // Changes through the change handlers.
                this.SaveLastUsedValuesToGlobalCacheAndModuleParameters();
                this.InlineFormGenerator.UpdatePendingInputs();
                var krl = this.GenerateKrl();
                this.WriteKrl(krl);
            }
        }

        /// <inheritdoc />
        protected override System.Windows.Controls.Control OnDisplayInlineForm(
            InlineFormParameters parameters,
            object[] transferParameters)
        {
            // Initialize properties
            this.InitializeProperties(parameters);

            // Initialize parameters
            if (transferParameters != null &&
                transferParameters.Length > 0 &&
                transferParameters[0] is string)
            {
                // A name handed over by another provider, for example when switching from the
                // plain comment form, overrides the one loaded from cache or parameters.
                this.Name = (string)transferParameters[0];
            }

            // Add the labels and textfields
            this.dateTimeField = this.InlineFormGenerator.AddLabel(string.Format("{0:dd.MM.yy HH:mm}", DateTime));

            // The parameter identifier doubles as the field key, so GetChangedValues and block
            // changes report edits under NameString.
            this.nameField = this.InlineFormGenerator.AddTextField(
                NameString, 
                this.Name, 
                this.Resources.GetString("BasisTech#Name"), 
                this.OnNameChanged);

            this.changesField = this.InlineFormGenerator.AddTextField(
                ContentString,
                Changes,
                this.Resources.GetString("BasisTech#Changes"),
                this.OnChangesChanged);

            // Show the inline form using the given soft key bar.
            this.SoftKeyBars[SoftKeyBarName].Show();

            // Generate inline form and return it.
            return this.InlineFormGenerator.GenerateControl(";");
        }

        /// <summary>
        /// Initialize the properties for displaying.
        /// </summary>
        /// <param name="parameters">The current parameter set.</param>
        private void InitializeProperties(InlineFormParameters parameters)
        {
            // Initialize Time
            this.DateTime = System.DateTime.Now;
            // When the fold already has a stored time, it replaces "now" so that reopening keeps
            // the original stamp. A new note gets the current time.
            if (parameters.ContainsKey(TimeString))
            {
                this.DateTime = System.DateTime.ParseExact(
                    parameters[TimeString],
                    "dd.MM.yy HH:mm",
                    CultureInfo.InvariantCulture);
            }

            // Laden der zuletzt gewählt Parameter bzw. von Cache und Modulparametern
            this.Name = ParameterHelper
                .GetInitialValue(
                    NameString,
                    parameters,
                    this.ModuleParameters,
                    this.GlobalCache,
                    string.Empty)
                .DecodeParameter();
            // The stored value is taken first, then module parameters, then the global cache, and
            // finally an empty string. The result is decoded because every source holds encoded
            // text.
            this.Changes = ParameterHelper
                .GetInitialValue(
                    ContentString,
                    parameters,
                    this.ModuleParameters,
                    this.GlobalCache,
                    string.Empty)
                .DecodeParameter();
        }

        /// <inheritdoc />
        protected override void OnFirstUsing()
        {
            // The commands and the soft key bar are registered only here, on first use, and are
            // reused by every later display.
            base.OnFirstUsing();

            // Add command to switch to other comment provider
            this.Commands.AddCommand(
                SwitchToDateTimeCommandName,
                "BasisTech#SwitchToCommentCommand",
                this.SwitchToDateTimeCommand);

            // Add command to clear the changes text field
            this.Commands.AddCommand(
                ClearChangesCommandName,
                "BasisTech#ClearContentCommand",
                objects =>
                    {
                        // Clear the Changes
                        this.Changes = string.Empty;

                        // Clear the field
                        this.changesField.Value = this.Changes;

                        // Refresh inline form
                        this.InlineFormGenerator.RefreshInlineForm();
                    });

            // Add command to clear the name text field
            this.Commands.AddCommand(
                ClearNameCommandName,
                "BasisTech#ClearNameCommand",
                objects =>
                    {
                        // Clear name property
                        this.Name = string.Empty;

                        // Clear the field
                        this.nameField.Value = this.Name;

                        // Refresh inline form
                        this.InlineFormGenerator.RefreshInlineForm();
                    });

            // Add command to get a new time
            this.Commands.AddCommand(
                NewTimeCommandName,
                "BasisTech#NewTimeCommand",
                objects =>
                    {
                        // Set "DateTime" property.
                        this.DateTime = System.DateTime.Now;

                        // Display new time.
                        this.dateTimeField.Text = string.Format("{0:dd.MM.yy HH:mm}", DateTime);

                        // Refresh inline form.
                        this.InlineFormGenerator.RefreshInlineForm();
                    });

            // Add SoftKeyBar for runtime.
            this.SoftKeyBars.AddSoftKeyBar(
                SoftKeyBarName,
                SwitchToDateTimeCommandName,
                null,
                NewTimeCommandName,
                ClearNameCommandName,
                ClearChangesCommandName);
        }

        /// <inheritdoc />
        protected override InlineFormParameters OnMigrateParameters(InlineFormParameters parameters)
        {
            // Old numbered keys are mapped onto the named parameters. The time key "2" is copied
            // as is, so it must already be in "dd.MM.yy HH:mm" form to parse later.
            var newParameters = new InlineFormParameters { { "IlfProvider", this.ProviderName } };
            if (parameters.ContainsKey("2"))
            {
                newParameters.Add(TimeString, parameters["2"]);
            }

            if (parameters.ContainsKey("5"))
            {
                // The name from key "5" is encoded here, as is the content from key "7".
                newParameters.Add(NameString, parameters["5"].EncodeParameter());
            }

            if (parameters.ContainsKey("7"))
            {
                // The content is encoded, because later readers decode it.
                newParameters.Add(ContentString, parameters["7"].EncodeParameter());
            }

            return newParameters;
        }

        /// <summary>
        /// Generate the KRL syntax based on the set parameters.
        /// </summary>
        /// <returns>The KRL syntax.</returns>
        private string GenerateKrl()
        {
            // The fold is laid out as a header line, then the hidden parameter block, then the
            // fold end. The parameter block is what allows reopening and block changes.
            var sl = new StatementList();

            // An example header is "; 07.03.21 14:05 NAME: Smith CHANGES: gripper offset ;%{PE}".
            // Name and Changes appear here undecoded and unencoded, as plain text.
            sl.Add(new Fold
                       {
                           Value =
                               string.Format(
                                   CultureInfo.InvariantCulture,
                                   "; {0:dd.MM.yy HH:mm} NAME: {1} CHANGES: {2} ;%{{PE}}",
                                   this.DateTime,
                                   this.Name,
                                   this.Changes)
                       });

            // The start and end markers bracket the parameter set, which is read back as the
            // parameters of the fold.
            sl.Add(this.GetParameters(), "FoldParametersStart", "FoldParametersEnd");
            sl.Add(new FoldEnd());

            return sl.ToKrl();
        }

        /// <summary>
        /// Get a parameter set based on the optionally set properties.
        /// </summary>
        /// <returns>A parameter set.</returns>
        private InlineFormParameters GetParameters()
        {
            // The provider name is stored so that reopening the fold is routed to this provider.
            var values = new InlineFormParameters { { "IlfProvider", this.ProviderName } };

            // The time must use the same format that OnBlockChange and InitializeProperties parse,
            // or reopening the fold fails.
            values.Add(TimeString, this.DateTime.ToString("dd.MM.yy HH:mm", CultureInfo.InvariantCulture));
            // Name and Changes are encoded because they are free text and may contain characters
            // that would break the parameter block. This assumes both are non-null, which
            // InitializeProperties ensures with its empty default.
            values.Add(NameString, this.Name.EncodeParameter());
            values.Add(ContentString, this.Changes.EncodeParameter());

            return values;
        }

        /// <summary>
        /// Called when the content field changes its value.
        /// </summary>
        /// <param name="field">The field, which changes its value.</param>
        /// <param name="oldValue">The old value.</param>
        /// <param name="newValue">The new value.</param>
        private void OnChangesChanged(ChildBase field, string oldValue, string newValue)
        {
            this.Changes = newValue;
        }

        /// <summary>
        /// Called when the name field changes its value.
        /// </summary>
        /// <param name="field">The field, which changes its value.</param>
        /// <param name="oldValue">The old value.</param>
        /// <param name="newValue">The new value.</param>
        private void OnNameChanged(ChildBase field, string oldValue, string newValue)
        {
            this.Name = newValue;
        }

        /// <summary>
        /// Saves the last used values to the global cache and the module parameters.
        /// </summary>
        private void SaveLastUsedValuesToGlobalCacheAndModuleParameters()
        {
            // These values become the initial values for the next new note through
            // ParameterHelper.GetInitialValue.
            this.SaveValueToGlobalCacheAndModulParameters(NameString, this.Name);
            this.SaveValueToGlobalCacheAndModulParameters(ContentString, this.Changes);
        }

        /// <summary>
        /// Save an parameter value in the global cache and the module parameters for later usage based on the
        /// parameter identifier.
        /// </summary>
        /// <param name="parameterIdentifier">The parameter identifier.</param>
        /// <param name="value">New value for the parameter.</param>
        private void SaveValueToGlobalCacheAndModulParameters(string parameterIdentifier, object value)
        {
            this.GlobalCache.AddOrChange(parameterIdentifier, value);
            // The module parameters receive an encoded string copy of the value, while the global
            // cache keeps the raw object.
            this.ModuleParameters.AddOrChangeWithEncode(
                parameterIdentifier,
                Convert.ToString(value, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Switch to the "Comment" provider.
        /// </summary>
        /// <param name="objects">Additional parameters (unused).</param>
        private void SwitchToDateTimeCommand(object[] objects)
        {
            // The current parameters and the name are passed along, so the other provider can
            // prefill its form, and the name arrives as transferParameters[0].
            this.DisplayOtherProvider(
                "BelneVel.BasisTech.InlineForms.Comments.Comment",
                this.GetParameters(),
                new object[] { this.Name });
        }

        /// <summary>
        /// Adds the KRL syntax to the underlying KRL file.
        /// </summary>
        /// <param name="krl">The KRL syntax which will be added.</param>
        private void WriteKrl(string krl)
        {
            // Reopening an existing fold replaces it. Otherwise the new block is inserted, and the
            // cursor is moved to the line after it.
            if (this.OpenReason.OpenAction == OpenActions.ReplaceCurrentFold)
            {
                this.Module.ReplaceCurrentFold(krl);
            }
            else
            {
                if (this.Module.CursorWasOnClosedFoldOnOpening)
                {
                    // With the cursor on a closed fold, the block goes after the whole fold rather
                    // than into it, and the cursor lands just past the new fold end.
                    var foldEndLine = this.Module.InsertLinesAfterCurrentFold(krl);
                    this.Module.LineCursorIsOn = foldEndLine + 1;
                }
                else
                {
                    // Otherwise the block is inserted at the opening line, and the cursor moves to
                    // the line after the fold start.
                    this.Module.InsertLines(this.Module.LineCursorWasOnOpening, krl);
                    this.Module.LineCursorIsOn = this.Module.LineCursorWasOnOpening + 1;
                }
            }
        }
    }
}
