namespace BelneVel.DraraNor.InlineForms.Vwuser
{
    using System;
    using System.Collections.Generic;
    using BelneVel.VWCodeGenerator;
    using Common.Technology.TechHandler2;
    using Common.Technology.TechHandler2.FileWork;
    using BelneVel.DraraNor.InlineForms.Helper;
    using BelneVel.DraraNor.InlineForms.Parser.Params;
    using BelneVel.DraraNor.InlineForms.Provider;
    using CodeGenFunctions = BelneVel.VWCodeGenerator.Functions;

    /// <summary>
    /// This class is used to create and open the inline form "MELLETOR USER".
    /// </summary>
    /// <seealso cref="BelneVel.VwBasis.InlineForms.Provider.VvIlfProviderBase" />
    public class VwuserInlineForm : VvIlfProviderBase
    {
        private FoldHelper delHelper;
        private EditAnswers canDeleteEditAnswers;

        /// <summary>
        /// The parent inline form is not notified when pasting
        /// </summary>
        public override bool NotfiyParentOnChange
        {
            get
            {
                // While pasting, the parent inline form is not told about the change, so a block
                // paste does not trigger a refresh of the parent for each pasted form.
                if (this.OpenReason.OpenAction == OpenActions.PasteInlineForm)
                {
                    return false;
                }

                return true;
            }
        }

        public string GlobalCacheKey { get; private set; }

        private UserInlineFormGenerator UserInlineFormGenerator { get; set; }

        private string OldExpression { get; set; }

        private string CopiedExpression { get; set; }

        /// <summary>
        /// Write the values to which the user has changed from the inline form to GlobalCache
        /// </summary>
        internal override void SaveValuesToGlobalCache()
        {
            // The cached value is the parameter string prefixed with "2:", the same key that
            // WriteKrl reads from the fold parameters.
            this.GlobalCache.AddOrChange(
                this.GlobalCacheKey,
                "2:" + this.UserInlineFormGenerator.VwuserInlineForm.GetParamString());
        }

        /// <summary>Can close inline form.</summary>
        /// <returns>true if the editor can close the inline form, otherwise false.</returns>
        protected override bool CanCloseInlineForm()
        {
            this.InlineFormGenerator.UpdatePendingInputs();
            // Pending inputs are committed first so that errors are checked against the values the
            // user last typed.
            if (this.InlineFormGenerator.GetErrorsOfInlineform().Count > 0)
            {
                return this.InlineFormGenerator.CheckInlineformForErrorsAndWriteMessage(this.Messages);
            }

            return true;
        }

        /// <summary>Writes changes to the inline form attribute.</summary>
        /// <param name="accept">true to accept made changes, false to reject changes made.</param>
        protected override void OnCloseInlineForm(bool accept)
        {
            if (accept)
            {
                this.SaveValuesToGlobalCache();
                CodeGenFunctions.KnownTypes vwType = CodeGenFunctions.GetVWType(this.Module.FileName);

                string expression;
                // Inters and exits modules get the empty fold form; every other module type gets
                // the full fold text for its type.
                if (vwType == CodeGenFunctions.KnownTypes.TypeInters || vwType == CodeGenFunctions.KnownTypes.TypeExits)
                {
                    expression = this.UserInlineFormGenerator.VwuserInlineForm.GetFoldEmptyFold();
                }
                else
                {
                    expression = this.UserInlineFormGenerator.VwuserInlineForm.GetFoldString(vwType);
                }

                // Blank lines are stripped before writing so the program receives no empty lines
                // from the generated fold.
                expression = expression.RemoveEmptyLines();
                this.WriteKrl(expression);
            }
        }

        /// <summary>Can change inline form.</summary>
        /// <returns>true if it possible to change inline forms, otherwise false.</returns>
        protected override bool CanChangeInlineForm()
        {
            return true;
        }

        /// <summary>Can open inline form.</summary>
        /// <returns>true if it is possible to open an inline form, otherwise false.</returns>
        protected override bool CanOpenInlineForm()
        {
            // Inside a spline block the form may only be opened at the end movement; elsewhere the
            // general user-form check decides.
            if (DecisionHelper.IsInsideSplineBlock(this.Module, this.Module.LineCursorIsOn))
            {
                SplineBlockInfo splinePositionInfo = new SplineBlockInfo(this.Module, this.OpenReason.OpenAction, this.Messages);
                if (!splinePositionInfo.IsCursorInsideEndMovement)
                {
                    this.IlfService.AddInfoMessage("CommandAllowedOnlyInEndSpline", 79, this.ProviderVariant.GetTranslationKeyOfInlineForm());
                    return false;
                }
            }

            return IlfFunctions.CanOpenVWUser(this.Module, this.Messages, this.Variables);
        }

        /// <summary>
        /// Save selected text to the copied expression
        /// </summary>
        /// <param name="foldParams"> parameter string </param>
        /// <returns>
        ///  can copy
        /// </returns>
        protected override EditAnswers CanCopy(InlineFormParameters foldParams)
        {
            // Only the fold text is kept; OnPaste later writes it back with a closing ENDFOLD
            // line.
            this.CopiedExpression = foldParams["fold"];
            return EditAnswers.Yes;
        }

        /// <summary>
        /// Check if paste is allowed 
        /// </summary>
        /// <param name="parameters">parameters to identify the instruction</param>
        /// <param name="pasteBuffer">the buffer from where the content is insert</param>
        /// <returns>Paste allowed or not</returns>
        protected override EditAnswers CanPaste(InlineFormParameters parameters, IPasteBuffer pasteBuffer)
        {
            // Once any check fails, CanPasteBlock is set to false so the remaining forms of the
            // same block paste are rejected without re-checking.
            if (!this.IlfService.CanPasteBlock)
            {
                return EditAnswers.No;
            }

            if (!this.CanOpenInlineForm())
            {
                this.IlfService.CanPasteBlock = false;
                return EditAnswers.No;
            }

            string expression = parameters["line"];
            this.CopiedExpression = expression;

            CodeGenFunctions.KnownTypes moduleType = CodeGenFunctions.GetVWType(pasteBuffer.SrcSource.FileName);
            CodeGenFunctions.KnownTypes destType = CodeGenFunctions.GetVWType(this.Module.FileName);

            // Source and destination module types must map to the same user configuration type;
            // otherwise the instruction would land in a module that uses a different
            // configuration.
            if (IlfFunctions.GetVWUserIniType(moduleType) != IlfFunctions.GetVWUserIniType(destType))
            {
                this.Messages.ShowMessageFromModule("TPVW", "VwInlineForms#InstructionOnThisPositionNotAllowed");
                this.IlfService.CanPasteBlock = false;
                return EditAnswers.No;
            }

            if (IlfFunctions.CanSPSBePastedToModule(this.Module, this.ProviderVariant.ConvertToLogicType(), this.Messages, this.IlfService))
            {
                return EditAnswers.Yes;
            }

            this.IlfService.CanPasteBlock = false;

            return EditAnswers.No;
        }

        /// <summary>
        /// Check if Shortcut "Del" ist allowed
        /// </summary>
        /// <param name="parameters">Tecnology Handler parameter</param>
        /// <returns>The answer if ilf deletion is allowed</returns>
        protected override EditAnswers CanDelete(InlineFormParameters parameters)
        {
            return this.CanDelete(parameters, EditOperations.Deletion);
        }

        /// <summary>
        /// Check if Shortcut "Del" ist allowed
        /// </summary>
        /// <param name="parameters">Tecnology Handler parameter</param>
        /// <param name="operation">The Delete operation</param>
        /// <returns>
        /// The answer if ilf deletion is allowed
        /// </returns>
        protected override EditAnswers CanDelete(InlineFormParameters parameters, EditOperations operation)
        {
            // The stored answer is reused by OnDelete, so this method must run before it for each
            // delete.
            this.canDeleteEditAnswers = this.IlfService.CanDeleteAnswer;
            bool isMultiSelected = this.Module.SelectionSpan.HasContent;

            if (isMultiSelected)
            {
                //// if whole inline form is in selection, ignore selection and use normal delete (de-/ selection span is now empty)
                string foldStartLine = this.Module.FoldModel.GetFoldByLineNumber(this.Module.SelectionSpan.StartLine).StartLine.Text;
                // The selection is treated as a whole-form delete only if the fold at the start of
                // the selection begins with this form's line.
                bool containsInlineForm = foldStartLine.Contains(parameters["line"]);

                if (containsInlineForm)
                {
                    this.canDeleteEditAnswers = IlfFunctions.CanDeleteInlineform(operation, this.Module, this.Messages);
                    // The answer is shared through the service so the other forms in the same
                    // selection get the same decision.
                    this.IlfService.CanDeleteAnswer = this.canDeleteEditAnswers;
                }
            }
            else
            {
                this.canDeleteEditAnswers = IlfFunctions.CanDeleteInlineform(operation, this.Module, this.Messages);
            }

            return this.canDeleteEditAnswers;
        }

        /// <summary>
        /// Method if ilf can be deleted
        /// </summary>
        /// <param name="parameters">Tecnology Handler parameter</param>
        protected override void OnDelete(InlineFormParameters parameters)
        {
            this.delHelper = new FoldHelper(this.Module, this.Variables, true);

            // A Default answer means the deletion is done elsewhere, so only the log entry is
            // written here.
            if (this.canDeleteEditAnswers == EditAnswers.Default)
            {
                MessageHelper.LogDelete(this.Module, this.delHelper, this.Variables);
                return;
            }

            ////Normal delete (via del key)
            IlfFunctions.OnDeleteInlineform(this.Variables, this.Module, this.XEditor, this.KrlCodeGenerator);

            // The helper was built before the delete, so its line map still holds the lines that
            // were removed and can be logged.
            foreach (KeyValuePair<int, LogOutputLine> item in this.delHelper.LineDeleteDict)
            {
                MessageHelper.LogDeleteSpsCommand(this.Module.FileName, item.Key, item.Value);
            }
        }

        /// <summary>
        /// Paste a inline form from clipboard
        /// </summary>
        /// <param name="parameters">TechHandler parameter</param>
        /// <param name="pasteBuffer">The paste puffer</param>
        /// <param name="lineToPasteAfter">Position where ilf should be pasted</param>
        /// <returns>The line where ilf was pasted</returns>
        protected override int OnPaste(InlineFormParameters parameters, IPasteBuffer pasteBuffer, int lineToPasteAfter)
        {
            // The copied text holds only the fold start, so the ENDFOLD line is added here to
            // close the fold.
            string text = this.CopiedExpression + " \r\n;ENDFOLD";

            this.WriteKrl(text);
            return this.Module.LineCursorIsOn;
        }

        /// <summary>
        /// This method is called by the technology handler if the inline form control has to be generated for displaying.
        /// </summary>
        /// <param name="parameters">IlfParameter</param>
        /// <param name="transferParameters">TransferParameters</param>
        /// <returns>
        /// The generated inline form control.
        /// </returns>
        protected override System.Windows.Controls.Control OnDisplayInlineForm(InlineFormParameters parameters, object[] transferParameters)
        {
            this.Parameters = parameters;
            this.InitializeCurrentuserType();

            this.UserInlineFormGenerator = new UserInlineFormGenerator(this.KrlCodeGenerator, this.InlineFormGenerator);
            // Refresh stays suspended while all fields are built, so the control is not redrawn
            // once per field.
            this.InlineFormGenerator.SuspendRefreshInlineForm();
            this.UserInlineFormGenerator.GenerateFold(parameters, this.GlobalCache, this.GlobalCacheKey);

            CodeGenFunctions.KnownTypes vwType = CodeGenFunctions.GetVWType(this.Module.FileName);
            if (vwType == CodeGenFunctions.KnownTypes.TypeInters || vwType == CodeGenFunctions.KnownTypes.TypeExits)
            {
                // The expression at open time is kept so that the change log can show the old
                // value next to the new one.
                this.OldExpression = this.UserInlineFormGenerator.VwuserInlineForm.GetFoldEmptyFold();
            }
            else
            {
                this.OldExpression = this.UserInlineFormGenerator.VwuserInlineForm.GetFoldString(vwType);
            }

            this.SoftKeyBars["Default"].Show();

            // Resume must match the suspend above, otherwise the form stays frozen.
            this.InlineFormGenerator.ResumeRefreshInlineForm();

            return this.InlineFormGenerator.GenerateControl("MELLETOR USER");
        }

        /// <summary>
        /// Normaly the two macros steps and modu for MELLETOR USER exist. This is for later changes. 
        /// Now the config type is static.
        /// </summary>
        private void InitializeCurrentuserType()
        {
            this.KrlCodeGenerator.SetModuleType(this.Module.FileName);

            UserConfigTyp userConfigType = this.KrlCodeGenerator.VW_UserConfigType;
            // The cache key depends on the configuration type, e.g. "VWUserSPS" or "VWUserMakro",
            // so each type remembers its own last values; any other type uses plain "VWUser".
            this.GlobalCacheKey = "VWUser";

            if (userConfigType == UserConfigTyp.VW_USER_SPS)
            {
                this.GlobalCacheKey += "SPS";
            }
            else if (userConfigType == UserConfigTyp.VW_USER_MACRO)
            {
                this.GlobalCacheKey += "Makro";
            }
        }

        private void WriteKrl(string krl)
        {
            FoldParams foldParams = new FoldParams();
            foldParams.Parse(krl);
            bool alreadyExist;

            // Key "2" holds the parameter string that is written to the change logs.
            string parameterTxt = foldParams["2"];
            FoldHelper foldHelper = new FoldHelper(this.Module, this.Variables, false);
            CodeGenFunctions.KnownTypes vwType = CodeGenFunctions.GetVWType(this.Module.FileName);

            int lineNumberFrom;
            int lineNumberMacro;
            int lineNumberTriggerFrom;
            IlfFunctions.TryGetVwLineNumber(this.Module, out lineNumberFrom, out lineNumberTriggerFrom, out lineNumberMacro);

            if (this.OpenReason.OpenAction == OpenActions.EditInlineFormAttribute)
            {
                ////edit inline form            
                foldHelper.ChangeFold(krl);

                string oldValue = this.OldExpression;
                FoldParams oldfoldParams = new FoldParams();
                oldfoldParams.Parse(this.OldExpression);
                // Without a "2" entry, the whole old expression is logged as the old value.
                if (oldfoldParams.ContainsKey("2"))
                {
                    oldValue = oldfoldParams["2"];
                }

                if (vwType == CodeGenFunctions.KnownTypes.TypeMacro)
                {
                    ////Log Change Macro Step
                    FoldModelFold parentFold = foldHelper.GetParentFoldOfCursorPosition(this.Module.LineCursorWasOnOpening);

                    MessageHelper.LogChangeMacroStepCommand(
                        this.Module.FileName,
                        FoldHelper.GetStepIndex(parentFold),
                        oldValue,
                        parameterTxt);
                }
                else
                {
                    // With a parent fold, the change is logged against the macro trigger line when
                    // one exists, otherwise against the trigger line; without a parent fold, the
                    // form's own line is used.
                    if (this.ParentFold != null)
                    {
                        if (lineNumberMacro > 0)
                        {
                            ////Macro trigger
                            MessageHelper.LogChangeMacroTriggerCommand(this.Module.FileName, lineNumberMacro, oldValue, parameterTxt);
                        }
                        else
                        {
                            ////Sps Log change Sps
                            MessageHelper.LogChangeSpsCommand(this.Module.FileName, lineNumberTriggerFrom, -1, oldValue, parameterTxt);
                        }
                    }
                    else
                    {
                        ////Sps Log change Sps
                        MessageHelper.LogChangeSpsCommand(this.Module.FileName, -1, lineNumberFrom, oldValue, parameterTxt);
                    }
                }
            }
            else if (this.OpenReason.OpenAction == OpenActions.PasteInlineForm)
            {
                ////Paste inline form 
                if (this.Module.IsIlfInsertedAsParent(this.Variables, this.Module.LineCursorWasOnOpening))
                {
                    ////some spline blocks instructions are spanning multiple files starting at the parent inline form           
                    List<string> newList = new List<string>();
                    // A form pasted as a parent starts a new movement group, because some spline
                    // block instructions span several folds.
                    newList.Add(krl);
                    this.IlfService.MovementInlineformList.Add(newList);
                }
                else
                {
                    this.IlfService.AddFold(krl);
                }

                if (vwType == CodeGenFunctions.KnownTypes.TypeMacro)
                {
                    ////Log Paste Macro Step           
                    int stepIndex = FoldHelper.GetStepIndex(foldHelper.GetParentFoldOfCursorPosition(this.Module.LineCursorWasOnOpening));
                    MessageHelper.LogPasteMacroStep(this.Module.FileName, stepIndex, parameterTxt);
                }
                else
                {
                    if (lineNumberMacro > 0)
                    {
                        ////Paste Macro trigger
                        MessageHelper.LogPasteMacroTrigger(this.Module.FileName, lineNumberMacro, parameterTxt);
                    }
                    else
                    {
                        ////Paste Sps Log
                        MessageHelper.LogPasteSpsCommand(this.Module.FileName, lineNumberTriggerFrom, lineNumberFrom + 1 + this.IlfService.BlockCopySpsLineNumber, parameterTxt);

                        ////don't use local var, it will affect all Ilfs!
                        this.IlfService.BlockCopySpsLineNumber = this.IlfService.BlockCopySpsLineNumber + 1;
                    }
                }
            }
            else
            {
                ////Insert new inline form
                IlfFunctions.InsertSPSInlineform(krl, this.Module, this.Variables, out alreadyExist);

                if (vwType == CodeGenFunctions.KnownTypes.TypeMacro)
                {
                    ////Log Insert Macro Step           
                    int stepIndex = FoldHelper.GetStepIndex(foldHelper.GetParentFoldOfCursorPosition(this.Module.LineCursorWasOnOpening));
                    MessageHelper.LogInsertMacroStep(this.Module.FileName, stepIndex, parameterTxt);
                }
                else
                {
                    if (lineNumberMacro > 0)
                    {
                        ////Log Insert Macro trigger
                        MessageHelper.LogInsertMacroTrigger(this.Module.FileName, lineNumberMacro, parameterTxt);
                    }
                    else
                    {
                        //// Sps Log Insert Sps
                        MessageHelper.LogInsertSpsCommand(this.Module.FileName, lineNumberTriggerFrom, lineNumberFrom + 1, parameterTxt);
                    }
                }
            }
        }
    }
}
