namespace BelneVel.BasisTech.InlineForms.CollDetect
{
    using System;
    using System.Collections.Generic;
    using BelneVel.BasisTech.InlineForms.Helper;
    using BelneVel.Common.Technology.InlineFormGeneration;
    using BelneVel.Common.Technology.Krl;
    using BelneVel.Common.Technology.TechHandler2;
    using BelneVel.Krl;

    /// <summary>
    /// Base class for all CollDetect providers.
    /// </summary>
    public class CollDetectBase : InlineFormProviderBase
    {
        /// <summary>
        /// Identifier for Colldetection Command.
        /// </summary>
        private const string CollDetectCommandParameterIdentifier = "CollDetect.Command";

        /// <summary>
        /// Possible coll detect commands.
        /// </summary>
        private Dictionary<string, string> cdDictionary = new Dictionary<string, string>()
                                                              {
                                                                  {
                                                                      "SetDefault",
                                                                      "SetDefault"
                                                                  },
                                                                  { "SetLimits", "SetLimits" },
                                                                  { "Off", "Off" },
                                                                  { "SaveMax", "SaveMax" },
                                                                  { "UseDataSet", "UseDataSet" }
                                                              };

        /// <summary>
        /// The CD Command selection.
        /// </summary>
        protected InlineFormListField cdCommandField;

        /// <summary>
        /// Gets or sets the Torque Comparator Mode.
        /// </summary>
        public string SelectedCDCommand { get; set; }

        /// <summary>
        /// Gets or sets the Continue flag.
        /// </summary>
        public string Cont { get; set; }

        /// <inheritdoc />
        protected override bool CanDoBlockChange(InlineFormParameters parameters)
        {
            // A change of the command selection is enough for this provider to take part in a
            // block change.
            if (parameters.ContainsKey(CollDetectCommandParameterIdentifier))
            {
                return true;
            }

            return base.CanDoBlockChange(parameters);
        }

        /// <inheritdoc />
        protected override bool CanOpenInlineForm()
        {
            // Opening is refused inside an expanded fold, the same rule used for the date comment.
            if (this.Module.FoldModel.GetFoldByLineNumber(this.Module.LineCursorIsOn) != null)
            {
                if (!this.Module.IsCursorOnClosedFold)
                {
                    this.Messages.ShowMessage("NotAllowedInsideAnOpenedFold");
                    return false;
                }
            }
            // The selection is reset to SetDefault before every open. InitializeProperties may
            // then override it from stored parameters.
            this.SelectedCDCommand = this.cdDictionary["SetDefault"];
            return base.CanOpenInlineForm();
        }

        /// <inheritdoc />
        protected override InlineFormParameters GetChangedValues()
        {
            return this.InlineFormGenerator.GetChangedValues();
        }

        /// <inheritdoc />
        protected override void OnCloseInlineForm(bool accept)
        {
            base.OnCloseInlineForm(accept);

            if (accept)
            {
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
            this.InitializeProperties(parameters);

            this.InlineFormGenerator.AddLabel("COLLDETECT");

            this.cdCommandField = this.InlineFormGenerator.AddListField(
                CollDetectCommandParameterIdentifier,
                this.cdDictionary,
                this.OnCDCommandChanged);
            // The list is preset to the loaded command. Subclasses then force their own value in
            // AddElementsAfter.
            this.cdCommandField.Value = this.SelectedCDCommand;
            this.AddElementsAfter();

            this.SoftKeyBars["Default"].Show();

            return this.InlineFormGenerator.GenerateControl(string.Empty);
        }

        /// <summary>
        /// Method for adding additional inlineform elements
        /// </summary>
        protected virtual void AddElementsAfter()
        {
            // base class does nothing
        }

        /// <summary>
        /// Initialize the properties for displaying.
        /// </summary>
        /// <param name="parameters">The current parameter set.</param>
        protected virtual void InitializeProperties(InlineFormParameters parameters)
        {
            // Fresh, empty module parameters and a fresh cache are passed in, so only the fold's
            // own stored value or the "SetDefault" fallback is used, and never a last used value.
            this.SelectedCDCommand = ParameterHelper.GetInitialValue(
                CollDetectCommandParameterIdentifier,
                parameters,
                new ModuleParameters(),
                new GlobalCache(),
                "SetDefault");
        }

        /// <summary>
        /// Called when the TQ Mode field changes its value.
        /// </summary>
        /// <param name="field">The field, which changes its value.</param>
        /// <param name="oldValue">The old value.</param>
        /// <param name="newValue">The new value.</param>
        private void OnCDCommandChanged(ChildBase field, string oldValue, string newValue)
        {
            // Each command is handled by its own provider type, named after the command, for
            // example "BelneVel.BasisTech.InlineForms.CollDetect.Off".
            var providerNameNew = string.Format("BelneVel.BasisTech.InlineForms.CollDetect.{0}", newValue);

            // ProviderName is compared in lower case, so choosing the command of the current
            // provider changes nothing and causes no reload.
            if (this.ProviderName == providerNameNew.ToLower())
            {
                return;
            }

            this.SelectedCDCommand = newValue;

            // Pending inputs are pushed before the parameters are taken, and the parameters are
            // read before Clear, so the next provider receives the current values.
            this.InlineFormGenerator.UpdatePendingInputs();
            var parameters = this.GetParameters();
            this.InlineFormGenerator.Clear();
            this.DisplayOtherProvider(providerNameNew, parameters);
        }

        /// <inheritdoc />
        protected override void OnBlockChange(
            InlineFormParameters changedPointParameters,
            InlineFormParameters parametersOfMe,
            InlineFormParameters changedParameters)
        {
            if (changedParameters.ContainsKey(CollDetectCommandParameterIdentifier))
            {
                // The new command is written into the stored parameters, and the properties are
                // then rebuilt from that merged set.
                parametersOfMe.AddOrChange(
                    CollDetectCommandParameterIdentifier,
                    changedParameters[CollDetectCommandParameterIdentifier]);
            }

            // The fold is regenerated by this provider's GenerateKrl, even if the stored command
            // now names a different provider.
            this.InitializeProperties(parametersOfMe);

            var krl = this.GenerateKrl();
            this.Module.ReplaceCurrentFold(krl);
        }

        /// <inheritdoc />
        protected override void OnFirstUsing()
        {
            base.OnFirstUsing();
        }

        /// <inheritdoc />
        protected override InlineFormParameters OnMigrateParameters(InlineFormParameters parameters)
        {
            // Missing or unknown values of the old key "2" fall back to SetDefault, because
            // collDetectCommand starts with that value.
            var newParameters = base.OnMigrateParameters(parameters);
            newParameters.Add("IlfProvider", this.ProviderName);

            if (parameters.ContainsKey("2"))
            {
                var collDetectCommand = "SetDefault";
                switch (parameters["2"])
                {
                    case "TQ_DEFAULT":
                        collDetectCommand = "SetDefault";
                        break;
                    case "TQ_LIMITS":
                        collDetectCommand = "SetLimits";
                        break;
                    case "TQ_OFF":
                        collDetectCommand = "Off";
                        break;
                    case "TQ_SAVE":
                        collDetectCommand = "SaveMax";
                        break;
                    case "TQ_CDSET":
                        collDetectCommand = "UseDataSet";
                        break;
                }

                newParameters.Add(CollDetectCommandParameterIdentifier, collDetectCommand);
            }

            return newParameters;
        }

        /// <summary>
        /// Generate the KRL syntax based on the set parameters.
        /// </summary>
        /// <returns>The KRL syntax.</returns>
        protected virtual string GenerateKrl()
        {
            var sl = new StatementList();

            // The base class writes the same fold as SetDefault, with the SET_TQ_VALUES call.
            sl.Add(new Fold { Value = string.Format("COLLDETECT SetDefault ;%{{PE}}") });

            sl.Add(this.GetParameters(), "FoldParametersStart", "FoldParametersEnd");

            sl.AddCall("SET_TQ_VALUES");

            sl.Add(new FoldEnd());

            return sl.ToKrl();
        }

        /// <summary>
        /// Get a parameter set based on the optionally set properties.
        /// </summary>
        /// <returns>A parameter set.</returns>
        protected virtual InlineFormParameters GetParameters()
        {
            // The provider name and the command are the only parameters stored by the base class.
            // Subclasses may extend this by overriding.
            var values = new InlineFormParameters { { "IlfProvider", this.ProviderName }, { CollDetectCommandParameterIdentifier, this.SelectedCDCommand } };

            return values;
        }

        /// <summary>
        /// Adds the KRL syntax to the underlying KRL file.
        /// </summary>
        /// <param name="krl">The KRL syntax which will be added.</param>
        private void WriteKrl(string krl)
        {
            // The placement rules are the same as in the date comment: replace the fold on reopen,
            // otherwise insert it and move the cursor past the new block.
            if (this.OpenReason.OpenAction == OpenActions.ReplaceCurrentFold)
            {
                this.Module.ReplaceCurrentFold(krl);
            }
            else
            {
                if (this.Module.CursorWasOnClosedFoldOnOpening)
                {
                    var foldEndLine = this.Module.InsertLinesAfterCurrentFold(krl);
                    this.Module.LineCursorIsOn = foldEndLine + 1;
                }
                else
                {
                    this.Module.InsertLines(this.Module.LineCursorWasOnOpening, krl);
                    this.Module.LineCursorIsOn = this.Module.LineCursorWasOnOpening + 1;
                }
            }
        }

        /// <summary>
        /// Save an Inlineformproviders parameters for later usage
        /// </summary>
        protected virtual void SaveLastUsedValuesToGlobalCacheAndModuleParameters()
        {
            // base class does nothing
        }

        /// <summary>
        /// Save an parameter value in the global cache and the module parameters for later usage based on the
        /// parameter identifier.
        /// </summary>
        /// <param name="parameterIdentifier">The parameter identifier.</param>
        /// <param name="value">New value for the parameter.</param>
        protected void SaveValueToGlobalCacheAndModulParameters(string parameterIdentifier, object value)
        {
            // The cache keeps the raw value, and the module parameters keep an encoded string form
            // of it.
            this.GlobalCache.AddOrChange(parameterIdentifier, value);
            this.ModuleParameters.AddOrChangeWithEncode(
                parameterIdentifier,
                Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture));
        }
    }
}
