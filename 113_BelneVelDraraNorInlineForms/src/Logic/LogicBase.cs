/*
 * Edits SPS logic commands for KRL robot programs as inline forms: it decides whether a form may
 * open, change, close, copy, paste or delete, builds the form's fields, and writes the resulting
 * fold back into the module. Opening runs CanOpenInlineForm, which checks spline-block rules and
 * picks an SpsBehavior, and then OnDisplayInlineForm, which creates a fresh LogicIlfgenerator and
 * fills the fields from the fold's line, from the last values cached under the logic type, or from
 * defaults. Closing with accept stores the fold string in GlobalCache, which later prefills new
 * forms of the same type, and writes the code through SpsBehavior. Pasting works in two steps:
 * CanPaste stores the fold text in CopiedExpression and OnPaste writes it. IlfGenerator and
 * SpsBehavior are shared by most members, so FieldList, NotfiyParentOnChange and WriteKrl need the
 * open and display steps to have run first.
 */
using BelneVel.Common.Technology;
using BelneVel.Common.Technology.InlineFormGeneration;
using BelneVel.Common.Technology.TechHandler2;
using BelneVel.Common.Technology.TechHandler2.FileWork;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BelneVel.DraraNor.InlineForms.Configuration;
using BelneVel.DraraNor.InlineForms.Configuration.Logic;
using BelneVel.DraraNor.InlineForms.Helper;
using BelneVel.DraraNor.InlineForms.Interfaces;
using BelneVel.DraraNor.InlineForms.Parser.Params;
using BelneVel.DraraNor.InlineForms.Provider;
using BelneVel.VWCodeGenerator.Tech;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Controls;

namespace BelneVel.DraraNor.InlineForms.Logic
{
    /// <summary>
    /// Also implements ILogicBase; the explicit interface members at the end expose the base
    /// class's Messages, Module, OpenReason and Variables through that interface.
    /// </summary>
    public class LogicBase : VvIlfProviderBase, ILogicBase
    {
        #region Fields
        /// <summary>
        /// Created anew on each OnDelete; its LineDeleteDict supplies the lines that are logged one
        /// by one when the fold is not deleted as a whole.
        /// </summary>
        private FoldHelper delHelper;

        /// <summary>
        /// Set by CanDelete and read by OnDelete, which uses it to choose between logging a
        /// whole-fold delete and running the per-line delete; until CanDelete has run it holds the
        /// enum's default value.
        /// </summary>
        private EditAnswers canDeleteEditAnswers;

        /// <summary>
        /// Set by CanChangeInlineForm when the programmed servo gun number exceeds the configured
        /// maximum; OnDisplayInlineForm then ignores both the fold line and the cache and builds a
        /// default form.
        /// </summary>
        private Boolean openDefaultInlineform;
        #endregion

        #region Properties
        /// <summary>
        /// Replaced with a new generator on every OnDisplayInlineForm; it stays null until the
        /// first display, and FieldList, GenerateFoldCode, SaveValuesToGlobalCache and the set
        /// commands all dereference it.
        /// </summary>
        public ILogicIlfGenerator IlfGenerator { get; set; }

        /// <summary>
        /// Filled at the end of OnDisplayInlineForm with the trimmed expression code of the fields
        /// that were just created.
        /// </summary>
        public string Expression { get; set; }

        /// <summary>
        /// Reads through IlfGenerator, so it is usable only after OnDisplayInlineForm has assigned
        /// a generator.
        /// </summary>
        public LogicFieldList FieldList
        {
            get { return this.IlfGenerator.FieldList; }
        }

        /// <summary>
        /// Derived in Initialize from ProviderVariant, then from the "IlfVariant" parameter, then
        /// from the cached "IlfVariant", whichever is found first.
        /// </summary>
        public LogicTypes LogicType { get; set; }

        /// <summary>
        /// Forwards to SpsBehavior, so it needs one of the methods that assign SpsBehavior to have
        /// run.
        /// </summary>
        public override bool NotfiyParentOnChange
        {
            get
            {
                return SpsBehavior.NotfiyParentOnChange;
            }
        }


        /// <summary>
        /// Chosen in CanOpenInlineForm and OnDisplayInlineForm with the key "Spline" or the module
        /// file name, and in OnDelete with the upper-case file name; every written line of KRL goes
        /// through it.
        /// </summary>
        public ISpsBehaviorBase SpsBehavior { get; set; }

        /// <summary>
        /// Starts in CanPaste as the pasted fold's line parameter, may be rewritten by
        /// SpsBehavior.CanCloseInlineForm through its ref argument, and is written out by OnPaste
        /// with ";ENDFOLD" appended.
        /// </summary>
        private string CopiedExpression { get; set; }

        #endregion

        #region public Methodes
        /// <summary>
        /// Rebuilds the global "gunnames" list with one entry per configured gun number; for
        /// example a "maxgun" setting of "3" yields the entries "1", "2" and "3". Other logic types
        /// leave the list untouched, and when no ServoGunConfig is found the list is left empty
        /// after Clear.
        /// </summary>
        public void InitializeGunList()
        {
            if (LogicType == LogicTypes.SERVOGUN)
            {
                InitTechAccess();
                LogicListBox gunList = GlobalConfigAccess.GlobalConfig.GetListBox("gunnames");
                // Clearing first drops entries from an earlier, larger configuration; the
                // ContainsKey check below then only keeps one entry per number.
                gunList.Clear();
                ServoGunConfig gun = TechAccess.GetConfigAccesses[TechArea.SERVOGUN.ToString().ToLower()] as ServoGunConfig;
                if (gun != null)
                {
                    // The upper bound is parsed again on each pass; Int32.Parse throws a
                    // FormatException when the setting is not a whole number.
                    for (Int32 i = 1; i <= Int32.Parse(gun.AdditionalSettings["maxgun"]); i++)
                    {
                        String s = i.ToString();
                        if (!gunList.ContainsKey(i.ToString()))
                        {
                            gunList.Add(s, new LogicListBoxItem(s, 1, 6, String.Empty, String.Empty));
                        }
                    }
                }
            }
        }
        #endregion

        #region internal methodes
        internal String GenerateFoldCode(InlineFormParameters foldParameter)
        {
            // Stores the parameters on the provider, so later calls that read Parameters, such as
            // SaveValuesToGlobalCache, see the same set.
            this.Parameters = foldParameter;
            StringBuilder krl = new StringBuilder();
            // Without a variant key no fold text is generated and the result is only ";ENDFOLD".
            if (foldParameter.ContainsKey(BelneVel.DraraNor.InlineForms.VariableText.variant.ToString()))
            {
                krl.AppendLine(this.IlfGenerator.GetFoldString(foldParameter[BelneVel.DraraNor.InlineForms.VariableText.variant.ToString()], this.SpsBehavior.AttributeKey, "VW_SPS"));
            }
            krl.Append(";ENDFOLD");
            return krl.ToString();
        }

        /// <summary>
        /// Hinzufügen eines Setpunkts 
        /// </summary>
        /// <param name="args"></param>
        internal void OnAddOpCommand(object[] args)
        {
            // Inserts a set at the field that has focus and then recomputes which sets are
            // visible, so the new set appears in the form.
            this.IlfGenerator.InsertSet(this.IlfGenerator.CurrentLogicField, true);
            this.IlfGenerator.SetVisibilityOfTheInlineformSets(this.FieldList);
        }

        /// <summary>
        /// Entfernt einen bestehenden Setpunkt aus dem Inlinform
        /// </summary>
        /// <param name="args"></param>
        internal void OnDeleteOpCommand(object[] args)
        {
            // Removes the set at the focused field and recomputes set visibility, so the form no
            // longer shows the removed set.
            this.IlfGenerator.RemoveSet(this.IlfGenerator.CurrentLogicField, true);
            this.IlfGenerator.SetVisibilityOfTheInlineformSets(this.FieldList);
        }

        internal override void SaveValuesToGlobalCache()
        {
            // Without a variant nothing is cached, and the next new form of this type falls back
            // to defaults unless an older cached value exists.
            if (!Parameters.ContainsKey(BelneVel.DraraNor.InlineForms.VariableText.variant.ToString()))
            {
                return;
            }

            String krlString = this.IlfGenerator.GetFoldString(Parameters[BelneVel.DraraNor.InlineForms.VariableText.variant.ToString()], this.SpsBehavior.AttributeKey, "VW_SPS");
            // The cache key is the upper-case logic type name; OnDisplayInlineForm reads the same
            // key to prefill a new form of that type.
            String key = this.LogicType.ToString().ToUpper();
            if (key == TechArea.SERVOGUN.ToString())
            {
                krlString = this.SetDefautsforEqualizing(krlString);
            }
            // Formatting with "{0}" yields the key unchanged, so the entry for this type is
            // overwritten on every accepted close.
            GlobalCache.AddOrChange(String.Format("{0}", key), krlString);
        }
        #endregion

        #region private Methodes

        /// <summary>
        /// Resets the equalizing values in a servo gun fold string to fixed defaults. This happens
        /// only when "INDIVIDUELL" occurs at an index above 0 and the string splits into exactly
        /// five parts on the two key names. For "A Kraftschwellwert X Bedingung B Kraftschwellwert
        /// Y Bedingung C" the parts are A, X, B, Y and C, and the result is A, the fixed text, B,
        /// the fixed text again, then C. X and Y are dropped, and the fixed text puts both key
        /// words back as literal text.
        /// </summary>
        private String SetDefautsforEqualizing(String ilfString)
        {
            if (ilfString.IndexOf("INDIVIDUELL", StringComparison.InvariantCultureIgnoreCase) > 0)
            {
                String[] parts = ilfString.Split(new String[] {LogicListBoxItemKeys.Kraftschwellwert.ToString(), LogicListBoxItemKeys.Bedingung.ToString() }, StringSplitOptions.RemoveEmptyEntries);
                // Any other part count, for example when a key word is missing or appears a third
                // time, returns the string unchanged.
                if (parts.Length == 5)
                {
                    return String.Format("{0}{1}{2}{1}{3}",
                        parts[0],
                        "Kraftschwellwert= 100[%] Kraftreduzierung= 100[%] Prozesszeit= 100[%] Bedingung",
                        parts[2],
                        parts[4]);
                }
            }
            return ilfString;
        }

        /// <summary>
        /// Besides the yes or no answer, this sets openDefaultInlineform for the display step that
        /// follows. When the fold under the cursor is a servo gun command, "maxgun" equal to 0
        /// refuses the change. A programmed number above "maxgun" only warns: for example
        /// "SERVOZANGE 3" with "maxgun" 2 shows the message, flags a default form and still returns
        /// true. Without a number after SERVOZANGE, TryParse fails and the change is allowed.
        /// </summary>
        protected override Boolean CanChangeInlineForm()
        {
            // Reset on every call because the field lives on across openings, and a stale true
            // would make a later display ignore a valid fold.
            this.openDefaultInlineform = false;
            this.Initialize(this.Parameters);
            FoldModelFold Command = Module.FoldModel.GetFoldByLineNumber(Module.LineCursorWasOnOpening);
            String CommandText = Command.Text;

            if (this.LogicType == LogicTypes.SERVOGUN || CommandText.Contains(TechArea.SERVOGUN.ToString()))
            {
                InitTechAccess();
                ServoGunConfig gun = TechAccess.GetConfigAccesses[TechArea.SERVOGUN.ToString().ToLower()] as ServoGunConfig;
                Regex test = new Regex(@"SERVOZANGE\s*(?<ServoGunNummer>\d+)\s*"
                    , RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace);
                Match infoPos = test.Match(CommandText);
                Int32 programmedGunNumber;
                // A missing ServoGunConfig skips both checks, so the change is allowed without any
                // gun validation.
                if (gun != null && Int32.Parse(gun.AdditionalSettings["maxgun"]) == 0)
                {
                    MessageHelper.NoServoGunConfigurationFound();
                    return false;
                }
                else if (gun != null && Int32.TryParse(infoPos.Groups["ServoGunNummer"].Value, out programmedGunNumber) && programmedGunNumber > Int32.Parse(gun.AdditionalSettings["maxgun"]))
                {
                    MessageHelper.ProgrammedServoGunNotExists();
                    this.openDefaultInlineform = true;
                    return true;
                }
            }
            return true;
        }

        protected override Boolean CanCloseInlineForm()
        { 
            // Pending inputs are taken over first so that the error list below reflects what the
            // user typed last.
            this.InlineFormGenerator.UpdatePendingInputs();
            // The flag is true when the error list is empty, so the check below runs only when
            // errors exist, and closing still goes on if that check returns true.
            Boolean errors = this.InlineFormGenerator.GetErrorsOfInlineform().Count == 0;
            if (!errors && !this.InlineFormGenerator.CheckInlineformForErrorsAndWriteMessage(Messages))
            {
                return false;
            }

            String spsVariant = this.ProviderVariant;
            // Receives SpsBehavior's ref output, which is not used afterwards; the call matters
            // only for its yes or no answer.
            String cursor = String.Empty;
            if (!base.CanCloseInlineForm() || !this.SpsBehavior.CanCloseInlineForm(spsVariant, ref cursor))
            {
                return false;
            }

            // Checked last, after the base class and SpsBehavior have agreed; unbalanced brackets
            // in the logic fields block closing with a message.
            if (!this.IlfGenerator.CheckBracketAlignment(this.FieldList))
            {
                this.Messages.ShowMessageFromModule("TPVW", "VwInlineForms#BracketErrorPSPS", new string[] { });
                return false;
            }
            return true;
        }
        /// <summary>
        /// Rejects copying of trigger inline forms
        /// </summary>
        /// <param name="foldParams"></param>
        /// <returns></returns>
        protected override EditAnswers CanCopy(InlineFormParameters foldParams)
        {
            if (this.IsTriggerIlf(foldParams))
            {
                this.Messages.ShowMessageFromModule("TPVW", "VwInlineForms#CopyOrDeleteTriggerNotAllowed", new string[] { });
                return EditAnswers.AKTION_ABLEHNEN;
            }

            // Any non-trigger fold is copied as a whole fold.
            return EditAnswers.GANZES_FOLD_KOPIEREN;
        }

        protected override EditAnswers CanDelete(InlineFormParameters parameters)
        {
            // A plain delete is treated as a DELETE operation.
            return this.CanDelete(parameters, EditOperations.DELETE);
        }

        protected override EditAnswers CanDelete(InlineFormParameters parameters, EditOperations operation)
        {
            // Starts from the answer the service keeps, so that within one selection the first
            // evaluated answer is reused by the following calls.
            this.canDeleteEditAnswers = this.IlfService.CanDeleteAnswer;
            //only if the selected lines are on the code which is being generated by the spsilfprovider (opening from usr.cmd file from usr.src)
            //recognition via selected
            if (this.Module.SelectionSpan.HasContent)
            {
                // With a selection, the answer is recomputed only when the fold at the selection's
                // first line contains this form's line parameter; only that case writes the answer
                // back to the service.
                Boolean isOpenedFromILF = this.Module.FoldModel.GetFoldByLineNumber(Module.SelectionSpan.StartLine).StartLine.Text.Contains(parameters[BelneVel.DraraNor.InlineForms.VariableText.line.ToString()]);
                if (isOpenedFromILF)
                {
                    this.canDeleteEditAnswers = IlfFunctions.CanDeleteInlineform(operation, this.Module, this.Messages);
                    this.IlfService.CanDeleteAnswer = this.canDeleteEditAnswers;
                }
            }
            else
            {
                // Without a selection the answer is always recomputed and kept only in the field,
                // not in the service.
                this.canDeleteEditAnswers = IlfFunctions.CanDeleteInlineform(operation, this.Module, this.Messages);
            }

            return this.canDeleteEditAnswers;
        }

       
        /// <summary>
        /// Block changes are never refused here.
        /// </summary>
        protected override Boolean CanDoBlockChange(InlineFormParameters parameters)
        {
            return true;
        }

        protected override Boolean CanOpenInlineForm()
        {
            // The checks run in order: spline-block placement, the single-spline rule in Folge or
            // UP files, the macro count limit, choosing SpsBehavior, the servo gun configuration,
            // and last the base class and SpsBehavior. Each refusal shows its own info message and
            // returns false before the later steps run.
            var sps = this.ProviderVariant;
            SplineBlockInfo spInfo = new SplineBlockInfo(this.Module, this.OpenReason.OpenAction, this.Messages);
            Boolean hasValidSplineBlockPosition = true;
            Boolean cannotExecuteInlineformAtAll = true;

            // Inside a spline block, cycup, servogun and weav are never allowed, and the second
            // group is allowed only when the cursor is on the end movement. Variants in neither
            // list pass this check.
            if (DecisionHelper.IsInsideSplineBlock(Module, Module.LineCursorIsOn))
            {
                switch (sps.ToLower())
                {
                    case "cycup":
                    case "servogun":
                    case "weav":
                        hasValidSplineBlockPosition = false;
                        cannotExecuteInlineformAtAll = false;
                        break;
                    case "up":
                    case "ibgn":
                    case "user":
                    case "verr":
                    case "wboasg":
                    case "wtasg":
                    case "ibg":
                        hasValidSplineBlockPosition = spInfo.IsCursorInsideEndMovement;
                        break;
                }
            }

            // cannotExecuteInlineformAtAll is false exactly for the first group, so the first
            // message is for variants that are never allowed in a spline block and the second for
            // those allowed only at its end.
            if (!hasValidSplineBlockPosition)
            {
                if (!cannotExecuteInlineformAtAll)
                {
                    this.IlfService.AddInfoMessage("CommandNotAllowedInSplineBlock", 78, new String[] { sps.GetTranslationKeyOfInlineForm() });
                    return false;
                }
                else
                {
                    this.IlfService.AddInfoMessage("CommandAllowedOnlyInEndSpline", 79, new String[] { sps.GetTranslationKeyOfInlineForm() });
                    return false;
                }
            }

            //1. Check whether the ilf is a up/folge script
            //2. Check whether it's a single spline fold
            //3. Then check whether we are trying to open an inlineform with which we cannot generate the KRL code.
            //   If it is then we fail with the appropriate message.
            FoldModelFold parentFold = IlfFunctions.GetTopLevelFold(Module, Module.LineCursorIsOn);
            if (IlfFunctions.IsFolgeOrUp(Module.FileName) && parentFold != null && Functions.IsCurrentFoldSingleSplineFold(parentFold.Text))
            {
                if (sps.Equals(LogicTypes.SERVOGUN.ToString(), StringComparison.CurrentCultureIgnoreCase) || 
                    sps.Equals(LogicTypes.WEAV.ToString(), StringComparison.CurrentCultureIgnoreCase))
                {
                    this.IlfService.AddInfoMessage("CommandNotAllowedInSingleSpline", 92, new String[] { sps.GetTranslationKeyOfInlineForm() });
                    return false;
                }
            }

            // The limit is also passed into the message, so the text shows the allowed count of 7.
            Int32 noOfCommandsAllowedInMakro = 7;
            if (DecisionHelper.IsCursorOnSplineMovementInlineform(Module) || DecisionHelper.IsCursorOnSplineEnd(Module))
            {
                if (parentFold != null && IlfFunctions.IsMaximumMakroNumberExceeded(parentFold, noOfCommandsAllowedInMakro))
                {
                    this.IlfService.AddInfoMessage("MaximumMakroCountInSplineBlockReached", 115, new[] { noOfCommandsAllowedInMakro.ToString() });
                    return false;
                }
            }

            int lineCursorIsOn = Module.LineCursorIsOn;

            // We need to allow SPS creation inside an endspline also without any movement data
            if ((spInfo.IsSplineMovementAllowed) || ((spInfo.CurrentEndBlock != null) && (spInfo.CurrentEndBlock.EndLine.LineNumber > lineCursorIsOn)))
            {
                this.SpsBehavior = Functions.GetSpsBehavior(this, "Spline");
            }
            else
            {
                this.SpsBehavior = Functions.GetSpsBehavior(this, Module.FileName);
            }

            if (sps.ToLower().Equals(TechArea.SERVOGUN.ToString().ToLower()))
            {
                this.InitTechAccess();
                ServoGunConfig gun = TechAccess.GetConfigAccesses[TechArea.SERVOGUN.ToString().ToLower()] as ServoGunConfig;
                // A configured maximum of 0 refuses opening; a missing configuration lets opening
                // go on.
                if (gun != null && Int32.Parse(gun.AdditionalSettings["maxgun"]) == 0)
                {
                    MessageHelper.NoServoGunConfigured();
                    return false;
                }
            }
            // Short-circuit evaluation consults SpsBehavior only when the base class allows
            // opening.
            return base.CanOpenInlineForm() && this.SpsBehavior.CanOpenInlineForm(sps);
        }

        /// <summary>
        /// Checks if it is possible to paste this instruction to this position or not.
        /// </summary>
        protected override EditAnswers CanPaste(InlineFormParameters parameters, IPasteBuffer pasteBuffer)
        {
            var sps = this.ProviderVariant;
            // Once a paste in this block has been refused, the service flag stays false, and every
            // later CanPaste call refuses at once until the flag is set back to true.
            if (this.IlfService.CanPasteBlock == false)
            {
                return EditAnswers.AKTION_ABLEHNEN;
            }

            // Called for its side effects as well: it picks SpsBehavior and shows any refusal
            // message. Its result is only used further down, after the vuser check.
            Boolean openInlineform = this.CanOpenInlineForm();

            String isCursorAreaOkay = parameters[BelneVel.DraraNor.InlineForms.VariableText.line.ToString()];
            // CanOpenInlineForm can return before it assigns SpsBehavior, so this guards the case
            // where no behavior was ever set.
            if (this.SpsBehavior == null)
            {
                return EditAnswers.AKTION_ABLEHNEN;
            }

            Boolean spsBehaviorResult = this.SpsBehavior.CanCloseInlineForm(this.ProviderVariant, ref isCursorAreaOkay);
            // Algo: Checks whether the fold which we are trying to copy is of vuser type
            // If Yes we check whether the copied fold is usr.cmd type and paste position is bv.src only
            //             Or copied is bv.src and paste position is usr.cmd only
            // If No we will do no additional checks
            if (pasteBuffer.SrcSource != null && pasteBuffer.EditedString.ToLower().Contains("%vuser"))
            {
                BelneVel.VWCodeGenerator.Functions.KnownTypes copyTarget = BelneVel.VWCodeGenerator.Functions.GetVWType(pasteBuffer.SrcSource.FileName);
                BelneVel.VWCodeGenerator.Functions.KnownTypes pasteTarget = BelneVel.VWCodeGenerator.Functions.GetVWType(Module.FileName);
                // Copy and paste locations must map to the same user ini type; otherwise the paste
                // is refused and the whole block is blocked through the service flag.
                if (copyTarget.GetVWUserIniType() != pasteTarget.GetVWUserIniType())
                {
                    this.Messages.ShowMessageFromModule("TPVW", "VwInlineForms#InstructionOnThisPositionNotAllowed", new String[] { });
                    this.IlfService.CanPasteBlock = false;
                    return EditAnswers.AKTION_ABLEHNEN;
                }
            }

            // Stored before the final decision, so OnPaste writes the text as SpsBehavior left it
            // in the ref argument.
            CopiedExpression = isCursorAreaOkay;
            if (openInlineform && spsBehaviorResult && IlfFunctions.CanSPSBePastedToModule(Module, this.ProviderVariant.ConvertToLogicType(), Messages, IlfService))
            {
                return EditAnswers.GANZES_FOLD_KOPIEREN;
            }
            else
            {
                // A refusal also blocks the rest of the pasted block through the service flag.
                this.IlfService.CanPasteBlock = false;
                return EditAnswers.AKTION_ABLEHNEN;
            }
        }

        /// <summary>
        /// Creates soft key bar with additional buttons.
        /// </summary>
        protected void CreateSoftkeyBar()
        {
            // Registers the commands only once per command set. The add and delete pair is added
            // only when neither command exists yet, and the last-distance command and bar are
            // added when that command is missing. Without a command set or soft key bar set
            // nothing is registered.
            if (Commands == null || SoftKeyBars == null)
            {
                return;
            }
            if (!Commands.IsCommandExisting(VariableText.AddOperator.ToString()) && !Commands.IsCommandExisting(VariableText.DeleteOperator.ToString()))
            {
                Commands.AddCommand(VariableText.AddOperator.ToString(), "VwInlineForms#NewOP", this.OnAddOpCommand);
                Commands.AddCommand(VariableText.DeleteOperator.ToString(), "VwInlineForms#DelOP", this.OnDeleteOpCommand);
                SoftKeyBars.AddSoftKeyBar("AddDelOpBar", null, null, null, VariableText.DeleteOperator.ToString(), VariableText.AddOperator.ToString());
            }

            if (!Commands.IsCommandExisting(VariableText.SpsLastDistanceCommand.ToString()))
            {
                Commands.AddCommand(VariableText.SpsLastDistanceCommand.ToString(), "VwInlineForms#SpsLastDist", this.SpsSetLastDistance);

                SoftKeyBars.AddSoftKeyBar("SpsLastDistanceSoftKeyBar", VariableText.SpsLastDistanceCommand.ToString(), null, null, null, null);
            }
        }

        /// <summary>
        /// Called, when user executes inlineform on a existing point. 
        /// </summary>
        protected override void OnBlockChange(BelneVel.Common.Technology.TechHandler2.InlineFormParameters parametersOfChangedPoint, InlineFormParameters parameters, InlineFormParameters changedParameters)
        {
            // The passed parameter sets are not used: the fold is regenerated from the provider's
            // current Parameters and replaces the fold at the cursor.
            string krl = this.GenerateFoldCode(this.Parameters);
            Module.ReplaceCurrentFold(krl);
        }

        /// <summary>
        /// Called, if ILF should be closed, e.g. OK-Button or StrgKey +End has been pressed.
        /// </summary>
        protected override void OnCloseInlineForm(bool accept)
        {
            // Cancelling writes nothing. On accept the values are cached before the code is
            // generated, so the next new form of this type starts from them.
            if (accept)
            {
                this.SaveValuesToGlobalCache();
                String ilfString = this.GenerateFoldCode(this.Parameters);
                // In macro files the fold goes through the KRL code generator, and empty lines are
                // removed from its output before it is written.
                if (Module.FileName.ToUpper().Contains(CodeMapping.MAKRO.ToString()))
                {
                    String t;
                    KrlCodeGenerator.GenerateSingleFoldKrl(Module.FileName, new String[] {ilfString}, out t);
                    ilfString = Functions.RemoveEmptyLines(t);
                }
                WriteKrl(ilfString);
                // The request flag is cleared after every accepted write.
                this.IlfService.IsVeSetToZeroRequested = false;
            }
        }

        /// <summary>
        /// Called, when inlineform changes its active field.
        /// </summary>
        protected override void OnCurrentFieldIndexChanged(object o, CurrentFieldIndexChangedEventArgs currentFieldIndexChangedEventArgs)
        {
            // Looks up the logic field whose InLineFormIndex equals the focused field's id, makes
            // it current and picks the soft key bar. The default bar is shown for every field
            // checked before the match, and the matched field's bar is shown after it.
            BelneVel.Common.KfdXml.Model.InlineForm inlineForm = (BelneVel.Common.KfdXml.Model.InlineForm)o;
            string FieldId = inlineForm.Fields[inlineForm.CurrentFieldIndex].FieldId;

            foreach (IInlineFormLogicField field in this.IlfGenerator.FieldList)
            {
                if (field.InLineFormIndex == FieldId)
                {
                    this.IlfGenerator.CurrentLogicField = field;
                    if (field.SoftKeyBar == String.Empty || field.SoftKeyBar == " ")
                    {
                        this.SoftKeyBars["Default"].Show();
                    }
                    else
                    {
                        // Only BSARI and BSBO variants treat the last-distance bar specially; for
                        // every other variant the field's own bar is shown directly.
                        if (this.ProviderVariant.ToUpper().Contains(TechArea.BSARI.ToString()) ||
                            this.ProviderVariant.ToUpper().Contains(TechArea.BSBO.ToString()))
                        {
                            if (field.SoftKeyBar == VariableText.SpsLastDistanceSoftKeyBar.ToString()) 
                            {
                                //Check the current trace pointer line number 
                                String tn = Robot.KRLVariables.ShowVar<string>(null, "$PRO_IP.SNR_C");
                                Int32 traceLineNumber;
                                // An empty trace value gives -1, which lies outside any line
                                // range, so the default bar is shown; a value that does not parse
                                // leaves TryParse's result of 0.
                                if (!String.IsNullOrEmpty(tn))
                                {
                                    Int32.TryParse(tn, out traceLineNumber);
                                }

                                else
                                {
                                    traceLineNumber = -1;
                                }
                                //Get the spline range start and end line numbers
                                Int32 startLineNo, endLineNo;
                                // The range is the actual spline block fold when one is found,
                                // else the span from the first to the last spline block fold, and
                                // outside a spline block the top-level fold around the line where
                                // the form was opened.
                                if (DecisionHelper.IsInsideSplineBlock(Module, Module.LineCursorWasOnOpening))
                                {
                                    FoldModelFold actualSplBlkFold = IlfFunctions.GetActualSplineBlockFold(Module, Module.LineCursorWasOnOpening);
                                    if (actualSplBlkFold != null)
                                    {
                                        startLineNo = actualSplBlkFold.StartLine.LineNumber;
                                        endLineNo = actualSplBlkFold.EndLine.LineNumber;
                                    }
                                    else
                                    {
                                        var folds = IlfFunctions.GetSplineBlockFolds(Module, Module.LineCursorWasOnOpening);
                                        startLineNo = folds.First().StartLine.LineNumber;
                                        endLineNo = folds.Last().EndLine.LineNumber;
                                    }
                                }
                                else
                                {
                                    FoldModelFold enclosingSplBlkFold = IlfFunctions.GetTopLevelFold(Module, Module.LineCursorWasOnOpening);
                                    startLineNo = enclosingSplBlkFold.StartLine.LineNumber;
                                    endLineNo = enclosingSplBlkFold.EndLine.LineNumber;
                                }
                                String modeVariable = Robot.KRLVariables.ShowVar<string>(null, "$PRO_MODE");
                                Boolean bOnPath = Robot.KRLVariables.ShowVar<bool>(null, "$ON_PATH");
                                if ((traceLineNumber >= startLineNo && traceLineNumber <= endLineNo)
                                    && field.SoftKeyBar == VariableText.SpsLastDistanceSoftKeyBar.ToString()
                                    && modeVariable == "#GO" && bOnPath == true)
                                {
                                    this.SoftKeyBars["Default"].Hide();
                                    this.SoftKeyBars[VariableText.SpsLastDistanceSoftKeyBar.ToString()].Show();
                                }
                                else
                                {
                                    this.SoftKeyBars["Default"].Show();
                                    this.SoftKeyBars[VariableText.SpsLastDistanceSoftKeyBar.ToString()].Hide();
                            }
                            }
                            else
                            {
                                this.SoftKeyBars[field.SoftKeyBar].Show();
                            }
                        }
                        else
                        {
                            this.SoftKeyBars[field.SoftKeyBar].Show();
                        }
                    }

                    break;
                }
                // Runs only for fields that did not match, since the match leaves the loop through
                // break before reaching this line.
                this.SoftKeyBars["Default"].Show();
            }
        }

        /// <summary>
        /// Called when "Löschen" on a inlineform is pressed.
        /// </summary>
        protected override void OnDelete(InlineFormParameters parameters)
        {
            // The decision comes from canDeleteEditAnswers, so CanDelete has to run before this
            // for the answer to apply. A whole-fold answer only logs the deletion through the new
            // helper. Any other answer runs the per-line delete and then logs each entry of the
            // helper's LineDeleteDict with its line number.
            this.Initialize(parameters);
            this.delHelper = new BelneVel.DraraNor.InlineForms.Helper.FoldHelper(this.Module, this.Variables, true);
            this.SpsBehavior = Functions.GetSpsBehavior(this, Module.FileName.ToUpper());
            if (this.canDeleteEditAnswers == EditAnswers.GANZES_FOLD_LOESCHEN)
            {
                if (delHelper != null)
                {
                    MessageHelper.LogDelete(this.Module, this.delHelper, this.Variables);
                }
            }
            else 
            {
                IlfFunctions.OnDeleteInlineform(this.Variables, this.Module, this.XEditor, this.KrlCodeGenerator);
                if (this.delHelper != null)
                {
                    foreach (KeyValuePair<Int32, LogOutputLine> kvp in delHelper.LineDeleteDict)
                    {
                        MessageHelper.LogDeleteSpsCommand(this.Module.FileName, kvp.Key, kvp.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Shows inlineform. Calls CreateIlfFromParsedExpression to get a existing inlineform layout.
        /// </summary>
        protected override Control OnDisplayInlineForm(InlineFormParameters parameters, Object[] transferParameters)
        {
            // The order matters: the commands and SpsBehavior are set up first, then Initialize
            // fixes LogicType, and only then is the generator created for that type. The fields
            // come from the fold's line when one exists, else from the value cached under the
            // logic type, else from the type's defaults. openDefaultInlineform forces the default
            // form.
            this.CreateSoftkeyBar();
            SplineBlockInfo spInfo = new SplineBlockInfo(this.Module, this.OpenReason.OpenAction, this.Messages);
            Int32 lineCursorIsOn = Module.LineCursorIsOn;

            if ((spInfo.IsSplineMovementAllowed) || ((spInfo.CurrentEndBlock != null) && (spInfo.CurrentEndBlock.EndLine.LineNumber > lineCursorIsOn)))
            {
                this.SpsBehavior = Functions.GetSpsBehavior(this, "Spline");
            }
            else
            {
                this.SpsBehavior = Functions.GetSpsBehavior(this, Module.FileName);
            }

            this.Initialize(parameters);
            this.InitializeGunList();
            this.IlfGenerator = new LogicIlfgenerator(this.InlineFormGenerator, GlobalCache, LogicType, this);
            LogicFieldList ilfFields;
            // A line parameter means an existing command is being edited; old SERVOZANGE PRG
            // syntax only shows a warning, and parsing goes on.
            if (parameters.ContainsKey(VariableText.line.ToString()) && !this.openDefaultInlineform)
            {
                if (LogicType == LogicTypes.SERVOGUN && Regex.IsMatch(parameters[VariableText.line.ToString()], @"SERVOZANGE\s*PRG", RegexOptions.IgnoreCase))
                {
                    MessageHelper.OldServoGunCommandFound();
                }
                ilfFields = this.IlfGenerator.CreateIlfFromParsedExpression(parameters[VariableText.line.ToString()], this.LogicType);
                // A null result means the expression could not be parsed into fields, and the
                // bracket error message is shown.
                if (ilfFields == null)
                {
                    this.Messages.ShowMessageFromModule("TPVW", "VwInlineForms#BracketErrorPSPS", new String[] { });
                }
            }
            else if (this.GlobalCache != null && this.GlobalCache.ContainsKey(LogicType.ToString().ToUpper()) && !this.openDefaultInlineform)
            {
                if (this.LogicType == LogicTypes.SERVOGUN)
                {
                    if (Regex.IsMatch(GlobalCache.GetValue<String>(LogicType.ToString().ToUpper()), @"SERVOGUN\s*PRG", RegexOptions.IgnoreCase))
                    {
                        MessageHelper.OldServoGunCommandFound();
                    }
                }
                String t = GlobalCache.GetValue<String>(LogicType.ToString().ToUpper());
                // For ANAVPROP inside a spline block but not on its block or end line, any cached
                // delay such as "DELAY: 20 [ms]" is removed before parsing, so the new form starts
                // without a delay.
                if (this.ProviderVariant.ToUpper().Equals(TechArea.ANAVPROP.ToString()))
                {
                    if (DecisionHelper.IsInsideSplineBlock(Module, Module.LineCursorWasOnOpening) &&
                        !DecisionHelper.IsCursorOnSplineBlockOrEnd(Module, Module.LineCursorWasOnOpening))
                    {
                        t = Regex.Replace(t, @"DELAY\s*:\s*-*\s*\d+\s*\[\s*ms\s*\]", String.Empty, RegexOptions.IgnoreCase | RegexOptions.Compiled);
                    }
                }
                ilfFields = this.IlfGenerator.CreateIlfFromParsedExpression(t, this.LogicType);
                if (ilfFields == null)
                {
                    this.Messages.ShowMessageFromModule("TPVW", "VwInlineForms#BracketErrorPSPS", new String[] { });
                }
            }
            else
            {
                ilfFields = this.IlfGenerator.CreateInlineForm();
            }

            if (this.LogicType == LogicTypes.IBGN)
            {
                // For IBGN the fifth field's maximum is read from the MAX_RECORD entry of the
                // [VW_ASCII] section of the ini file.
                this.IlfGenerator.FieldList[4].MaxValue = IlfFunctions.GetValuesFromIniFile(@"C:\KRC\ROBOTER\Config\User\Common\MotionDrivers\mdrVwAscii.ini", "[VW_ASCII]", "MAX_RECORD");
            }

            if (this.LogicType == LogicTypes.SERVOGUN)
            {
                IlfFunctions.SetGunCompensationType(ilfFields, TechAccess);
            }
            this.IlfGenerator.ActivateFieldsAfterCreate(true, ilfFields);
            this.ActivateFieldChanged();
            //Hide the delay from the Ana options only if it is a SPLINE_ACTIVATIONS(SPLINE Block commands) 
            //If the cursor is in the spline block then we allow the delay to be added (other than sps ikreaklappen).
            if (this.LogicType == LogicTypes.ANAVPROP)
            {
                FoldParams tilda = new FoldParams();
                String command;
                if (ParentFold != null)
                {
                    tilda.Parse(ParentFold.StartLine.Text);
                }
                else
                {
                    FoldHelper foldHelper = new FoldHelper(Module, Variables, false);
                    FoldModelFold parentFold = foldHelper.GetParentFoldOfCursorPosition(Module.LineCursorWasOnOpening);
                    tilda.Parse(parentFold.StartLine.Text);
                }

                if ((tilda.TryGetValue(VariableText.command.ToString(), out command)) 
                    && !String.IsNullOrEmpty(command) 
                    && command.Trim().ToUpper().Equals("SPLINE")
                    && ilfFields != null)
                {
                    // Counts fields up to the first one whose value is "DELAY:"; the three fields
                    // from that index on are then hidden in FieldList.
                    Int32 delayFieldIndex = 0;
                    foreach (IInlineFormLogicField field in ilfFields)
                    {
                        if (field.Value.Equals("DELAY:"))
                        {
                            break;
                        }
                        delayFieldIndex++;
                    }
                    ((InlineFormLabel)IlfGenerator.FieldList[delayFieldIndex].InlineFormFieldBase).IsVisible = false;
                    ((InlineFormIntField)IlfGenerator.FieldList[delayFieldIndex + 1].InlineFormFieldBase).IsVisible = false;
                    ((InlineFormLabel)IlfGenerator.FieldList[delayFieldIndex + 2].InlineFormFieldBase).IsVisible = false;
                }
            }
            this.Expression = this.IlfGenerator.GetExpressionCode(ilfFields).Trim();
            Int32 fieldIndex = -1;
            // A current field with its own soft key bar shows that bar and has its index
            // remembered, so focus can be moved to it after the control is built; otherwise the
            // bar configured for the logic type is shown.
            if (this.IlfGenerator.CurrentLogicField != null && this.IlfGenerator.CurrentLogicField.SoftKeyBar != String.Empty && this.IlfGenerator.CurrentLogicField.SoftKeyBar != " ")
            {
                this.SoftKeyBars[this.IlfGenerator.CurrentLogicField.SoftKeyBar].Show();
                fieldIndex = this.IlfGenerator.GetFieldListIndex(this.IlfGenerator.CurrentLogicField);
            }
            else
            {
                this.SetSoftkeyBar(this.LogicType);
            }

            Control c;
            if (this.IlfGenerator.CurrentLogicField != null)
            {
                c = this.InlineFormGenerator.GenerateControl(String.Empty, this.IlfGenerator.CurrentLogicField.InLineFormIndex);
            }
            else
            {
                c = this.InlineFormGenerator.GenerateControl(String.Empty);
            }

            // Stays -1 when no current field had its own bar, in which case the generator's
            // default focus is kept.
            if (fieldIndex >= 0)
            {
                this.InlineFormGenerator.SetCurrentFieldIndex(fieldIndex);
            }
            return c;
        }

        /// <summary>
        /// Loading this Inlineformgenerator!
        /// </summary>
        protected override void OnFirstUsing()
        {
            // Clears the request flag when the provider is first loaded, the same flag
            // OnCloseInlineForm clears after writing.
            this.IlfService.IsVeSetToZeroRequested = false;
        }

        protected override InlineFormParameters OnMigrateParameters(InlineFormParameters parameters)
        {
            // Parameters are passed through unchanged.
            return parameters;
        }

        protected override Int32 OnPaste(InlineFormParameters parameters, IPasteBuffer pasteBuffer, Int32 lineToPasteAfter)
        {
            // Writes the text kept by CanPaste, not the pasted buffer, so CanPaste must have run
            // first; the return value is the cursor line after writing.
            String s = this.CopiedExpression + " \r\n;ENDFOLD";
            s = this.AnaVpropDelayHandling(lineToPasteAfter, s);
            if (Module.FileName.ToUpper().Contains(CodeMapping.MAKRO.ToString()))
            {
                String t;
                KrlCodeGenerator.GenerateSingleFoldKrl(Module.FileName, new String[] {s}, out t);
                s = Functions.RemoveEmptyLines(t);
            }

            WriteKrl(s);
            return Module.LineCursorIsOn;
        }

        /// <summary>
        /// Handling of delay parameter during copy of anavori along with the program and pasting into spline block /spline end
        /// Provide default delay if delay parameter is not available in the configured string
        /// </summary>
        /// <param name="lineToPasteAfter"></param>
        /// <param name="krl"></param>
        /// <returns></returns>
        private String AnaVpropDelayHandling(Int32 lineToPasteAfter, String krl)
        {
            // Only ANAVPROP folds that are not pasted onto a spline movement line are touched.
            // When the text has no delay, "[mV]" gets " DELAY:n [ms]" appended, where n is 1 or
            // the delay found in the cached ANAVPROP string. For example a cached "DELAY: 50 [ms]"
            // turns "[mV]" into "[mV] DELAY:50 [ms]". Text without "[mV]" is returned unchanged.
            FoldParams foldParameter = new FoldParams();
            foldParameter.Parse(krl);
            if (foldParameter.ContainsKey(BelneVel.DraraNor.InlineForms.VariableText.variant.ToString()))
            {
                //Checking if paste line is on spline activation within spline fold
                //Below code change is done,instead of just checking spline fold by checking cursor on spline instruction
                //then paste in spline command of ANAVPROP
                if (foldParameter[BelneVel.DraraNor.InlineForms.VariableText.variant.ToString()].Equals(LogicTypes.ANAVPROP.ToString())
                    && !DecisionHelper.IsCursorOnSplineMovementInlineform(this.Module, lineToPasteAfter))
                {
                    Int32 defaultDelay = 1;
                    Regex del = new Regex(String.Format(@"{0}\s*:\s*\s*(?<DelayValue>-*\d+)\s*\[\s*{1}\s*\]", ControlName.DELAY.ToString(), VariableText.ms), RegexOptions.IgnoreCase);
                    if (this.GlobalCache.ContainsKey(LogicTypes.ANAVPROP.ToString()))
                    {
                        Match match = del.Match(this.GlobalCache[LogicTypes.ANAVPROP.ToString()].ToString());
                        if (match.Success && match.Groups["DelayValue"].Success)
                        {
                            Int32.TryParse(match.Groups["DelayValue"].Value, out defaultDelay);
                        }
                    }

                    Match krlMatch = del.Match(krl);
                    if (!krlMatch.Success)
                    {
                        krl = krl.Replace("[mV]", "[mV] DELAY:" + defaultDelay + " [ms]");
                    }
                }
            }

            return krl;
        }

        /// <summary>
        /// Initializes common member variables for both OnDelete and OnPaste
        /// </summary>
        /// <param name="parameters">Parameters from CommandAccess </param>
        private void Initialize(InlineFormParameters parameters)
        {
            // Parameters are mapped first because the later lookup of "IlfVariant" reads the
            // mapped set, not the argument.
            this.MapParameters(parameters);
            if (!String.IsNullOrEmpty(this.ProviderVariant))
            {
                this.LogicType = this.ProviderVariant.ConvertToLogicType();
            }
            else if (this.Parameters.ContainsKey("IlfVariant"))  //IlfVariant has list of variants in parenthesis separated by comma (check ILF.Ini)
            {
                this.LogicType = this.Parameters["IlfVariant"].ConvertToLogicType();
            }
            else if (this.GlobalCache.ContainsKey("IlfVariant"))
            {
                this.LogicType = this.GlobalCache.GetValue<LogicTypes>("IlfVariant");
            }
        }

        /// <summary>
        /// Copied from ILF Services 
        /// Returns true if the ILF is a trigger ilf 
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        private Boolean IsTriggerIlf(InlineFormParameters parameters)
        {
            // A trigger form is recognized only by the value under key "3", compared in upper
            // case.
            if (parameters.ContainsKey("3") && parameters["3"].ToUpper().Equals(TechArea.TRIGGER.ToString()))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Little helper function for mapping parameters
        /// </summary>
        /// <param name="parameters">Incoming Parameters</param>
        private void MapParameters(InlineFormParameters parameters)
        {
            // Always starts from a new set. When the input is null or has no variant, only the
            // upper-case provider variant is stored, if there is one, and all other input
            // parameters are dropped.
            this.Parameters = new InlineFormParameters();
            if (parameters == null || !parameters.ContainsKey(VariableText.variant.ToString()))
            {
                if (!String.IsNullOrEmpty(this.ProviderVariant))
                {
                    this.Parameters.AddOrChange(VariableText.variant.ToString(), this.ProviderVariant.ToUpper());
                }

                return;
            }
            // Both branches store the key as it is, so the result is a copy of all input entries.
            foreach (KeyValuePair<String, String> kvp in parameters)
            {
                String s = kvp.Key;
                if (String.IsNullOrEmpty(s))
                {
                    this.Parameters.AddOrChange(kvp.Key, kvp.Value);
                }
                else
                {
                    this.Parameters.AddOrChange(s, kvp.Value);
                }
            }
        }

        /// <summary>
        /// Sets soft key bar for a selected logic type
        /// </summary>
        /// <param name="logicType">Logic type</param>
        private void SetSoftkeyBar(LogicTypes logicType)
        {
            // The configured bar name is lower-cased for comparison: empty, a single space or
            // "defaultsps" in any case show the default bar. Any other name is read again from the
            // configuration for LogicType and shown with its original case.
            if (this.SoftKeyBars == null)
            {
                return;
            }

            String key = GlobalConfigAccess.GlobalConfig.GetLogicIlfConfig(logicType.ToString()).SoftKeyBar.ToLower();
            switch (key)
            {
                case "":
                    this.SoftKeyBars["Default"].Show();
                    break;
                case " ":
                    this.SoftKeyBars["Default"].Show();
                    break;
                case "defaultsps":
                    this.SoftKeyBars["Default"].Show();
                    break;
                default:
                    String softKeyBarName = GlobalConfigAccess.GlobalConfig.GetLogicIlfConfig(LogicType.ToString()).SoftKeyBar;
                    this.SoftKeyBars[softKeyBarName].Show();
                    break;
            }
        }

        /// <summary>
        /// This method sets the distance as required by the SPS command
        /// </summary>
        /// <param name="args"></param>
        private void SpsSetLastDistance(object[] args)
        {
            // Works only in "#GO" mode on the path. $DIST_NEXT is truncated to a whole number, so
            // 123.7 becomes 123, and is written into the field after the first "Schaltpkt:" label,
            // both as invariant-culture text and as the int field's value. In any other state only
            // a message is shown.
            String modeVariable = Robot.KRLVariables.ShowVar<string>(null, "$PRO_MODE");
            Boolean bOnPath = Robot.KRLVariables.ShowVar<bool>(null, "$ON_PATH");
            if (modeVariable == "#GO" && bOnPath == true)
            {
                Double MaxUpDistIBG = Robot.KRLVariables.ShowVar<Double>(null, "$DIST_NEXT"); 
                for (Int32 i = 0; i < this.FieldList.Count; i++)
                {
                    if (this.FieldList[i].Value.Equals("Schaltpkt:"))
                    {
                        this.FieldList[i + 1].Value = Convert.ToString((int)MaxUpDistIBG, CultureInfo.InvariantCulture);
                        ((InlineFormIntField)this.FieldList[i + 1].InlineFormFieldBase).Value = (int)MaxUpDistIBG;
                        return;
                    }
                }
            }
            else
            {
                this.Messages.ShowMessageFromModule("TPVW", "VwInlineForms#LastDistNotValid", new String[] { });
            }
        }

        /// <summary>
        /// Writes Krl code to module
        /// </summary>
        private void WriteKrl(String krl)
        {
            // Needs SpsBehavior to be assigned; all KRL output of this class goes through this
            // call.
            this.SpsBehavior.WriteKrl(krl);
        }
        #endregion


        #region ILogicBase implementation, to temporory made it public for WBO and ANA
        /// <summary>
        /// Explicit interface members: they expose protected base members only to callers that hold
        /// the object as ILogicBase.
        /// </summary>
        BelneVel.Common.Technology.TechHandler2.Messages BelneVel.DraraNor.InlineForms.Interfaces.ILogicBase.Messages
        {
            get { return base.Messages; }
        }

        BelneVel.Common.Technology.TechHandler2.FileWork.Module BelneVel.DraraNor.InlineForms.Interfaces.ILogicBase.Module
        {
            get { return base.Module; }
        }

        BelneVel.Common.Technology.TechHandler2.InlineFormOpenReasons BelneVel.DraraNor.InlineForms.Interfaces.ILogicBase.OpenReason
        {
            get { return base.OpenReason; }
        }

        BelneVel.Common.Technology.TechHandler2.VariableProvider BelneVel.DraraNor.InlineForms.Interfaces.ILogicBase.Variables
        {
            get { return base.Variables; }
        }

        #endregion
    }
}
