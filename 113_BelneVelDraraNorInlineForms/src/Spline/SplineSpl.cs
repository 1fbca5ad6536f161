/*
 * Builds, edits, pastes, copies and deletes spline motion inline forms that sit inside a spline
 * block fold, and turns their fields into KRL fold text written back into the module. Header
 * values such as tool, base, orientation type and the SPARAM number are read from the enclosing
 * block fold, or during paste and block change from the buffers kept in IlfService, and are cached
 * in blockInlineFormParameters. Generated text goes GetFold, then
 * GenerateSplineMovementInlineformFromString through KrlCodeGenerator, then WriteKrl, which places
 * it according to OpenReason.OpenAction. CanCopy must run before CanPaste, because it stores the
 * tool and base that the paste check compares against. CanDelete must run before OnDelete, which
 * reads its stored answer. Paste and block-change paths also advance the local counters
 * VW_NFREE_SPS and VW_NEXT_FREE.
 */
using BelneVel.Common.Technology.TechHandler2;
using BelneVel.Common.Technology.TechHandler2.FileWork;
using BelneVel.DraraNor.InlineForms.Behavior;
using BelneVel.DraraNor.InlineForms.Configuration;
using BelneVel.DraraNor.InlineForms.Helper;
using BelneVel.DraraNor.InlineForms.Interfaces;
using BelneVel.DraraNor.InlineForms.Parser.Params;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Threading;

namespace BelneVel.DraraNor.InlineForms.Spline
{
    public class SplineSpl : SplineBase
    {
        /// <summary>
        /// Matches a spline block header such as "SPLINE ORIKST=VAR Wzg=3 Base=2", giving OriKst
        /// "VAR", ToolNo "3" and BaseNo "2". The Base part may be absent, which leaves BaseNo
        /// empty. Parameter6 takes the rest of the header up to the first semicolon.
        /// </summary>
        private const string ToolAndBasePattern = @"(?<SplBlock>SPLINE\s+ORIKST\s*=\s*(?<OriKst>\w+)\s*(RobWzg|Wzg)\s*=\s*(?<ToolNo>\d+)\s*((Base)\s*=\s*(?<BaseNo>\d+))*(?<Parameter6>[^;]*))";

        /// <summary>
        /// Cached header parameters, cleared by PreInit. The getter overwrites the value only when
        /// it finds a source, so otherwise it returns the previous value, which may be null.
        /// </summary>
        private InlineFormParameters blockInlineFormParameters = null;
        /// <summary>
        /// Set by SetCopiedToolAndBase during CanCopy and compared as plain strings in
        /// EqualsCopiedToolAndBase. Both stay null, and every comparison fails, if no block header
        /// was found.
        /// </summary>
        private string copiedBase;
        private string copiedTool;
        /// <summary>
        /// Set on every OnBlockChange. blockStart makes DoBlockChangeBySplineMotion begin a new
        /// BlockStringList, and blockEnd is passed on to ReplaceBlockChanges.
        /// </summary>
        private bool blockStart;
        private bool blockEnd;
        /// <summary>
        /// The answer from the most recent CanDelete. OnDelete uses it to choose between deleting
        /// and only logging.
        /// </summary>
        private EditAnswers canDeleteEditAnswers;
        /// <summary>
        /// Created lazily by InitTouchUpTimer and released by CleanTouchUpTimer once the form has
        /// closed.
        /// </summary>
        private DispatcherTimer extTouchUpTimer;

        public override string GetConfigurationName => "SplineSpl";

        public override bool NotfiyParentOnChange
        {
            get
            {
                // Paste and block change suppress the parent notification. Every other open action
                // defers to the base class.
                if (OpenReason.OpenAction == OpenActions.Paste
                    || OpenReason.OpenAction == OpenActions.BlockChange)
                {
                    return false;
                }

                return base.NotfiyParentOnChange;
            }
        }

        internal InlineFormParameters BlockInlineFormParameters
        {
            get
            {
                // Sources are tried in a fixed order. First, during Paste, the first entry of the
                // last group that OnPaste appended to MovementInlineformList. Second, during
                // add-paste-after, a ";FOLD SPLINE" entry in BlockStringList. Third, the block
                // fold around the cursor.
                if (OpenReason.OpenAction == OpenActions.Paste
                    && IlfService.MovementInlineformList.Count > 0
                    && IlfService.MovementInlineformList.Last().First().Trim().StartsWith(";FOLD SPLINE"))
                {
                    blockInlineFormParameters = new FoldParams();
                    blockInlineFormParameters.Parse(IlfService.MovementInlineformList.Last().First());
                }
                else if (OpenReason.OpenAction == OpenActions.AddPasteBlockAfterInstruction
                    && IlfService.BlockStringList.Count > 0
                    && IlfService.BlockStringList.Any(x => x.BlockString.Trim().StartsWith(";FOLD SPLINE")))
                {
                    // The shared list is reversed so the loop finds the last matching entry. The
                    // break still leads to the second Reverse, which puts the list back in its
                    // original order for other readers.
                    IlfService.BlockStringList.Reverse();

                    foreach (var item in IlfService.BlockStringList)
                    {
                        if (item.BlockString.Trim().StartsWith(";FOLD SPLINE"))
                        {
                            blockInlineFormParameters = new FoldParams();
                            blockInlineFormParameters.Parse(item.BlockString);
                            break;
                        }
                    }

                    IlfService.BlockStringList.Reverse();
                }
                else
                {
                    // If no block fold surrounds the cursor, the cached value is returned
                    // unchanged.
                    FoldModelFold thisFold = IlfFunctions.GetSplineBlockFold(Module, Module.LineCursorIsOn);

                    if (thisFold != null)
                    {
                        blockInlineFormParameters = new FoldParams();
                        blockInlineFormParameters.Parse(thisFold.StartLine.Text);
                    }
                }

                return blockInlineFormParameters;
            }
        }

        public override int GetBaseNumber
        {
            get
            {
                // Reads key "14", whose absence is reported as missing Base, and converts it with
                // 0 as the fallback. The getter throws when the header or the key is missing, so
                // callers such as CanCloseInlineForm need a block header.
                InlineFormParameters blockParameters = BlockInlineFormParameters;
                if (blockParameters != null && blockParameters.ContainsKey("14"))
                {
                    return Functions.ConvertToInt(blockParameters["14"], 0);
                }

                throw new Exception("Block parameters (Base) not found");
            }
        }

        public override int GetToolNumber
        {
            get
            {
                // Same as GetBaseNumber, but for key "12", which is reported as RobWzg when
                // missing.
                InlineFormParameters blockParameters = BlockInlineFormParameters;
                if (blockParameters != null && blockParameters.ContainsKey("12"))
                {
                    return Functions.ConvertToInt(blockParameters["12"], 0);
                }

                throw new Exception("Block parameters (RobWzg) not found");
            }
        }

        internal string GetConstantVelocity
        {
            get
            {
                // "ein" is tested first, so a value containing both words yields the START line.
                // Either line ends in CRLF so it can be put directly before further statements.
                // Any other value gives an empty string.
                string val = GetstringFieldValue("const");

                if (val.IndexOf("ein", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    return "CONST_VEL START=0" + "\r\n";
                }
                else if (val.IndexOf("aus", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    return "CONST_VEL END=0" + "\r\n";
                }

                return string.Empty;
            }
        }

        internal string GetOriConstValue
        {
            get
            {
                // Returns key "32" as raw text and throws when it is missing. HasBlockConstOriType
                // below therefore throws too.
                InlineFormParameters blockParameters = BlockInlineFormParameters;
                if (blockParameters != null && blockParameters.ContainsKey("32"))
                {
                    return blockParameters["32"];
                }

                throw new Exception("Block parameters (OriKst) not found");
            }
        }

        /// <summary>
        /// True only for the exact text "1". Any other text, including " 1", counts as false.
        /// </summary>
        internal bool HasBlockConstOriType => GetOriConstValue.Equals("1");

        internal string ParentSParamName
        {
            get
            {
                // Example: header key "19" holding "5" gives the name "P5_BD".
                InlineFormParameters blockParameters = BlockInlineFormParameters;
                if (blockParameters != null && blockParameters.ContainsKey("19"))
                {
                    return string.Format("P{0}_BD", blockParameters["19"]);
                }

                throw new Exception("Block parameters (SPLINE parameter SPARAM) not found");
            }
        }

        public override void ChangeVisibilityOfFields()
        {
            // Only hides the field; nothing here makes it visible again.
            if (HasBlockConstOriType)
            {
                Fields["orityp"].ChangeVisibility(false);
            }
        }

       public override void Initialize()
        {
            // SetBehavior must come before SetSoftKeyBars and SetPointParams, because both read
            // InlineFormBehavior. TouchUp is built last, on the finished state.
            base.Initialize();
            SetBehavior();
            SetSoftKeyBars();
            SetPointParams();
            TouchUp = new TouchUpSpl(this);
        }

       public virtual void InitializeByCopy(InlineFormParameters parameters)
        {
            // Unlike Initialize, this maps the given parameters and regenerates the fold before
            // filling the fields. It does not call base.Initialize or show soft key bars. Copy,
            // paste, block change and external touch-up all rebuild the form through it.
            MapParameters(parameters);
            SetBehavior();
            SetPointParams();
            GenerateFold();
            Fields.SetInlineFormParameter();
            TouchUp = new TouchUpSpl(this);
        }

        internal virtual void OnTouchUpEndPoint(object[] args) => TouchUp.OnTouchUpEndPoint(args);

        protected void AddPlcStatements(StringBuilder sb)
        {
            // When adding before an instruction, the lines of the fold at the cursor are copied. A
            // hidden fold ends the copy at once, so folds after it are skipped too. In every other
            // case an empty placeholder fold of two lines is written.
            if (OpenReason.OpenAction == OpenActions.AddPasteBlockBeforeInstruction)
            {
                foreach (FoldModelFold fold in Module.FoldModel.GetFoldByLineNumber(Module.LineCursorIsOn).Folds)
                {
                    if (fold.IsHiddenFold)
                    {
                        return;
                    }

                    foreach (FoldModelTextLine foldModelFold in fold.Lines)
                    {
                            sb.AppendLine(foldModelFold.Text);
                    }
                }
            }
            else
            {
                sb.AppendLine(";FOLD 1: ;%{SE} %MKUKATPVW");
                sb.AppendLine(";ENDFOLD");
            }
        }

        protected override bool CanChangeInlineForm() => true;

        protected override bool CanCloseInlineForm()
        {
            // Pending inputs are committed first so the error check and GetChangedValues see the
            // latest entries. Any field error ends the check with the message helper's result.
            InlineFormGenerator.UpdatePendingInputs();

            if (InlineFormGenerator.GetErrorsOfInlineform().Count > 0)
            {
                return InlineFormGenerator.CheckInlineformForErrorsAndWriteMessage(Messages);
            }

            string foldString = Module.FoldModel.GetFoldByLineNumber(Module.LineCursorWasOnOpening).Text;
            InlineFormParameters values = InlineFormGenerator.GetChangedValues();

            // Runs only when "genau" was changed, the end velocity is 0 and child folds hold an
            // invalid switch point value. Yes replaces those values and continues; any other
            // button keeps the form open.
            if (values.ContainsKey("genau") && GetEndVelocity == 0 && IlfFunctions.ChildsContainInvalidBsSwitchPointValue(foldString, MovementType, GetEndVelocity))
            {
                MessageBoxButtons buttonClicked = MessageHelper.DlgBsSwitchPointValueInvalid();

                if (buttonClicked == MessageBoxButtons.Yes)
                {
                    IlfFunctions.ReplaceWrongBsSwitchPointValues(ChildFolds, MovementType, Module, Messages, InlineFormBehavior.PointName.GetName, MessageHelper);
                }
                else
                {
                    return false;
                }
            }

            // Checks if touchup is required before the inlineform should be closed
            if (!TouchUp.CheckImplicitTouchUpCondition())
            {
                return false;
            }

            // A target touch-up needs tool and base from the block header, since both getters
            // throw without it. A successful touch-up closes the form, and a refused one keeps it
            // open.
            if (TouchUp.NeedsTargetPointTouchUp())
            {
                if (TouchUp.Jogging.CanTouchUpLogic(GetToolNumber, GetBaseNumber))
                {
                    TouchUp.DoTouchTarget();
                    return true;
                }
                else
                {
                    return false;
                }
            }

            return true;
        }

        protected override EditAnswers CanCopy(InlineFormParameters foldParams)
        {
            // Tool and base are recorded before the checks, so they are stored even when the copy
            // is then refused.
            SetCopiedToolAndBase();

            if (!IlfFunctions.CheckCanCopyMovementInlineformWithJumpOrLabel(Module, Messages))
            {
                return EditAnswers.NOT_ALLOWED;
            }

            if (!IlfFunctions.IsCompleteBlockCopied(Module, Messages))
            {
                return EditAnswers.NOT_ALLOWED;
            }

            return EditAnswers.OK;
        }

        protected override EditAnswers CanDelete(InlineFormParameters parameters) => CanDelete(parameters, EditOperations.Cut);

        /// <summary>
        /// With a selection, the answer stored in IlfService is reused unless the selection's first
        /// fold header contains this form's "line" parameter. Only that line runs the check and
        /// stores a new answer. Without a selection the check always runs, and the shared answer is
        /// left unchanged.
        /// </summary>
        protected override EditAnswers CanDelete(InlineFormParameters parameters, EditOperations operation)
        {
            // If a selection is made - only one message will be thrown (other lines of the selection are not delated)
            canDeleteEditAnswers = IlfService.CanDeleteAnswer;
            if (Module.SelectionSpan.HasContent)
            {
               FoldModelFold fold = Module.FoldModel.GetFoldByLineNumber(Module.SelectionSpan.StartLine);
               FoldModelEntryBase entry = fold.StartLine;

                if (entry.Text.Contains(parameters["line"]))
                {
                    canDeleteEditAnswers = IlfFunctions.CanDeleteInlineform(operation, Module, Messages);
                    IlfService.CanDeleteAnswer = canDeleteEditAnswers;
                }
            }
            else
            {
                canDeleteEditAnswers = IlfFunctions.CanDeleteInlineform(operation, Module, Messages);
            }

            return canDeleteEditAnswers;
        }

        protected override bool CanDoBlockChange(InlineFormParameters parameters) => true;

        protected override bool CanOpenInlineForm()
        {
            // The base check runs first. The PLC command limit is checked next and shows its own
            // message. Last, the position must be inside a spline block with no ENDSPL before the
            // insert point.
            if (!base.CanOpenInlineForm())
            {
                return false;
            }

            if (!IlfFunctions.CanPlcCommandBeAdded(Variables))
            {
                Messages.ShowMessageFromModule("TPVW", "VwInlineForms#MaxSpotPLCCommandsReached");
                return false;
            }

            return (!DecisionHelper.IsOutsideSplineBlock(Module, Messages) && DecisionHelper.NoEndSplBeforeInsertPosition(Module, Messages));
        }

        protected override EditAnswers CanPaste(InlineFormParameters parameters, IPasteBuffer pasteBuffer)
        {
            //Find the keyword %CSPLINEBLOCK ignore case
            bool foundRootFold = Regex.IsMatch(pasteBuffer.EditedString, "%CSPLINEBLOCK", RegexOptions.IgnoreCase);

            if (!foundRootFold && !CanOpenInlineForm())
            {
                // CanPasteBlock false later stops CopySPSChilds from merging SPS children.
                IlfService.CanPasteBlock = false;
                return EditAnswers.NOT_ALLOWED;
            }

            if (OpenReason.OpenAction == OpenActions.Paste && Module.IsProgramSelected)
            {
                // This pattern has no IgnoreCase, so only the upper-case markers refuse a jump or
                // label while a program is selected.
                if (Regex.IsMatch(pasteBuffer.EditedString, "%CCONTROL\\s*(%VJUMP|%VLABEL)"))
                {
                    Messages.ShowMessageFromModule("TPVW", "VwInlineForms#InstructionNotAllowedFileSelected");
                    return EditAnswers.NOT_ALLOWED;
                }
            }

            //Identify command name
            bool isEndSpline = parameters.ContainsKey("command") && parameters["command"].ToLower().Equals("endspline")
                && parameters.ContainsKey("variant") && parameters["variant"].ToLower().Equals("end");

            if (!foundRootFold && !isEndSpline && !EqualsCopiedToolAndBase(parameters))
            {
                IlfService.CanPasteBlock = false;

                Messages.ShowMessageFromModule("TPVW", "VwInlineForms#CopyOnlyAllowedIfToolAndBaseAreEqual");
                return EditAnswers.NOT_ALLOWED;
            }

            return EditAnswers.OK;
        }

        //Changes check trigger statement with new content
        protected void ChangeTriggerContent(string triggerStr)
        {
            // Example: "TRIGGER A\r\nLINE B" uses "TRIGGER A" as the search key, and the whole
            // string replaces the matching child.
            triggerStr = Functions.RemoveEmptyLines(triggerStr);

            if (string.IsNullOrEmpty(triggerStr))
            {
                return;
            }

           string trigger = triggerStr.Split('\r', '\n').FirstOrDefault();

            // Only if there is a statement which shout be replaced
            if (string.IsNullOrEmpty(trigger))
            {
                return;
            }

            // Replace check trigger statement
            foreach (FoldModelFold entry in Module.FoldModel.TopLevelFolds.Last().DirectChildFolds)
            {
                if (entry.StartLine.Text.IndexOf(trigger, StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    Module.Replace(entry, triggerStr);
                    return;
                }
            }
        }

        //Copies all child SPS instructions from paste buffer content in edit content spline fold as set a fold
        protected virtual HandleChildChanged CopySPSChilds(FoldParamsParser parameters)
        {
            //Fold with all SPS Instructions which shall be copied
            if (!IlfService.IsBlockFinished)
            {
                return HandleChildChanged.NoHandling;
            }

            if (!IlfService.CanPasteBlock)
            {
                return HandleChildChanged.NoHandling;
            }

            // FoldLineNumber is parsed with the invariant culture. int.Parse throws if it is not a
            // number.
            FoldModelFold foldModel = Module.FoldModel.GetFoldByLineNumber(int.Parse(parameters["FoldLineNumber"], CultureInfo.InvariantCulture));

            if (foldModel == null)
            {
                return HandleChildChanged.NoHandling;
            }

            string fold = GetFoldWithCopiedSPS(foldModel);

            // InitializeByCopy runs after the fold text has been captured, so the generator gets
            // the merged text together with the point and trigger indexes of the copied
            // parameters.
            InitializeByCopy(parameters);

            int.TryParse(BlockInlineFormParameters["19"], out int sparam);

            string newFold = GenerateSplineMovementInlineformFromString(fold, out string checkTriggerStatement, out string secondCheckTrigger);

            //New SPS variable must be set first - no variable encounters are possible
            if (parameters.ContainsKey(InlineFormBehavior.TriggerParameterName) && int.Parse(parameters[InlineFormBehavior.TriggerParameterName]) == -1 && !string.IsNullOrEmpty(checkTriggerStatement))
            {
                SetNextSPSFreeVariable();
            }

            ChangeTriggerContent(checkTriggerStatement);

            //Write in KRL and set the cursor at the same place where it was
            Module.ReplaceFoldAtLine(foldModel.StartLine.LineNumber, newFold.Trim());

            // Reset cursor so its on the same Line as before
            Module.LineCursorIsOn = foldModel.StartLine.LineNumber;

            // The module has already been changed here, so the caller is told not to save or write
            // again.
            return HandleChildChanged.NoSaveChangesAndNoWrite;
        }

        protected virtual void CreateSoftkeyBar()
        {
            // Each command set is registered only once. The "TouchUp" command and the target point
            // command both call OnTouchUpEndPoint.
            if (!Commands.IsCommandExisting("TouchUp"))
            {
                Commands.AddCommand("TouchUp", "VwInlineForms#TouchUp", OnTouchUpEndPoint);
                SoftKeyBars.AddSoftKeyBar("Movement.TouchUpSoftKeyBar", null, null, null, null, "TouchUp");
            }

            if (!Commands.IsCommandExisting("Movement.TouchUpHelpPointCommand") && !Commands.IsCommandExisting("Movement.TouchUpTargetPointCommand"))
            {
                Commands.AddCommand("Movement.TouchUpHelpPointCommand", "VwInlineForms#TouchUpHelp", OnTouchUpHelpPoint);
                Commands.AddCommand("Movement.TouchUpTargetPointCommand", "VwInlineForms#TouchUpEndPoint", OnTouchUpEndPoint);
                SoftKeyBars.AddSoftKeyBar(
                    "Movement.TouchUpHelpTargeSoftKeyBar", 
                    null, 
                    null, 
                    null, 
                    "Movement.TouchUpHelpPointCommand", 
                    "Movement.TouchUpTargetPointCommand"
                );
            }
        }

        internal void OnTouchUpHelpPoint(object[] args) => TouchUp.OnTouchUpHelpPoint(args);

        protected bool EqualsCopiedToolAndBase(InlineFormParameters parameters)
        {
            // True only when a block header exists, its ToolNo and BaseNo are both non-empty, and
            // both equal the copied values as strings. "3" and "03" therefore do not match. A
            // header without Base= always fails.
            FoldModelFold blockStart = IlfFunctions.GetSplineBlockFold(Module, Module.LineCursorIsOn);
            if (blockStart != null)
            {
                Regex matchSpline = new Regex(ToolAndBasePattern, RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.IgnorePatternWhitespace);
                Match matchBlockLine = matchSpline.Match(blockStart.StartLine.Text);

                if (matchBlockLine.Groups["ToolNo"].Length > 0 && matchBlockLine.Groups["BaseNo"].Length > 0)
                {
                    string tool = matchBlockLine.Groups["ToolNo"].Value;
                    string baseValue = matchBlockLine.Groups["BaseNo"].Value;

                    // Tool & Base must be same for all movements inlineforms
                    if (baseValue.Equals(copiedBase) && tool.Equals(copiedTool))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        protected override InlineFormParameters GetChangedValues()
        {
            InlineFormParameters changedParameters = InlineFormGenerator.GetChangedValues();

            // "vb" is renamed to "cp.vb", the key that CheckChangedValues keeps during block
            // changes.
            if (changedParameters.ContainsKey("vb"))
            {
                changedParameters.AddOrChange("cp.vb", changedParameters["vb"]);
                changedParameters.Remove("vb");
            }

            //To keep trigger type
            if (KeepPositionActive)
            {
                // The keepposition flag rides along with the changed values.
                // RemoveKeeppositionParam strips it again before logging.
                changedParameters.AddOrChange("keepposition", "true");
            }

            return changedParameters;
        }

       protected virtual string GetFold(string pasteBuffer = null)
        {
            StringBuilder fold = new StringBuilder();

            // Start inline form
            fold.AppendLine(
                $";FOLD . {MovementType} {Fields.GetFoldString} ;%{{PL1}}%MKUKATPVW,%C{"spline".ToUpper()},%V{MovementType}" +
                $",%P 1:{MovementTypeToParameterNumber(MovementType)}, " +
                $"{Fields.GetParamsString}" +
                $"{InlineFormBehavior.GetPointAndTriggerParameter()}" +
                $"{GetActPointExtension()}"
            );

            bool allFolds = Functions.ReadBlockInsertMode();

            // Child folds from the paste buffer are copied only for Paste with block insert mode
            // on and a non-empty buffer.
            if (OpenReason.OpenAction == OpenActions.Paste & allFolds && !string.IsNullOrEmpty(pasteBuffer))
            {
                foreach (FoldModelFold child in IlfFunctions.GetCurrentFoldFromPasteBuffer(Parameters, pasteBuffer).DirectChildFolds.ToArray())
                {
                    // foreach child save target to be inserted into inlineform afterwards
                    fold.AppendLine(child.Text);
                }
            }

            // When adding before or after an instruction, the inner text of the top-level fold at
            // the opening line becomes the body.
            if (OpenReason.OpenAction == OpenActions.AddPasteBlockBeforeInstruction ||
                OpenReason.OpenAction == OpenActions.AddPasteBlockAfterInstruction)
            {
                FoldModelFold spsFold = IlfFunctions.GetTopLevelFold(Module, Module.LineCursorWasOnOpening);
                fold.AppendLine(spsFold.InnerText);
            }

            fold.AppendLine(";ENDFOLD");

            return fold.ToString();
        }

        protected string GetFoldWithCopiedSPS(FoldModelFold thisFold)
        {
            // insertPass makes sure the stored inline form lines are inserted only once.
            bool insertPass = false;
            string fold = thisFold.StartLine.Text + "\r\n";

            if (IlfService.IsBlockFinished)
            {
                foreach (FoldModelFold item in thisFold.DirectChildFolds)
                {
                    if (!insertPass && item.StartLine.LineNumber > IlfService.LineToPasteBlockAfter)
                    {
                        insertPass = true;
                        foreach (string line in IlfService.InlineFormList)
                        {
                            fold = fold + line + "\r\n";
                        }
                    }
                    fold = fold + item.Text + "\r\n";
                }
                fold += thisFold.EndLine.Text;
            }
            else
            {
                // Until the block paste has finished, the fold text is returned unchanged.
                fold = thisFold.Text;
            }

            return fold;
        }

        /// <summary>
        /// Empty entries are dropped, so a CRLF pair counts once. "A\r\nB\r\n" gives 2.
        /// </summary>
        protected int GetNumberOfLines(string krlString) => krlString.Split(new char[]{ '\n', '\r' }, int.MaxValue, StringSplitOptions.RemoveEmptyEntries).Count();

        //Veraendert Position vom CheckTriger Statement
        protected virtual HandleChildChanged InsertNewSPSChild(FoldParamsParser parameters)
        {
            //Copies inlineform fold without spline block idents
            StringBuilder fold = new StringBuilder();
            int OriginalLineCursorIsOn = Module.LineCursorIsOn;

            FoldModelFold childFold = Module.FoldModel.GetFoldByLineNumber(Module.LineCursorIsOn);

            // If the cursor fold is neither a spline motion nor an ENDSPLINE, its parent is used
            // instead. This climbs only one level.
            if (!Regex.IsMatch(childFold.StartLine.Text, @"%CSPLINE\s*,\s*%V", RegexOptions.IgnoreCase) &&
                !Regex.IsMatch(childFold.StartLine.Text, "%CENDSPLINE", RegexOptions.IgnoreCase))
            {
                childFold = childFold.Parent;
            }

            foreach (FoldModelEntryBase line in childFold.Children)
            {
                fold.AppendLine(line.Text);
            }

            fold.AppendLine(childFold.EndLine.Text);

            // The fold is split into non-empty lines, the form shape the generator takes.
            string[] lines = fold.ToString().Split(new char[]{ '\n', '\r' }, int.MaxValue, StringSplitOptions.RemoveEmptyEntries);

            InitializeByCopy(parameters);

            //new Parameters were set with "InitializeByCopy" method
            //here is to identify parameters on the spline inline form fold
            FoldParams splineParams = new FoldParams();
            // SPARAM is read from the enclosing block header, not from the cached parameters.
            // TryParse leaves 0 when it is not numeric.
            FoldModelFold splineFold = IlfFunctions.GetSplineBlockFold(Module, Module.LineCursorIsOn);
            splineParams.Parse(splineFold.StartLine.Text);
            int.TryParse(splineParams["19"], out int sparam);

            // -1 is passed where GenerateSplineMovementInlineformFromString passes
            // SecondTriggerNumber.
            KrlCodeGenerator.GenerateFoldKrl(Module.FileName, lines, InlineFormBehavior.PointIndex, InlineFormBehavior.HelpPointIndex, InlineFormBehavior.TriggerNumber, -1, out string newFold, out string checkTriggerStatement, out string allCheckTriggerStatements, sparam);

            if (parameters.ContainsKey(InlineFormBehavior.TriggerParameterName) && int.Parse(parameters[InlineFormBehavior.TriggerParameterName]) == -1 && !string.IsNullOrEmpty(checkTriggerStatement))
            {
                SetNextSPSFreeVariable();
            }

            ChangeTriggerContent(checkTriggerStatement);

            Module.ReplaceFoldAtLine(childFold.StartLine.LineNumber, newFold.Trim());

            // Reset cursor so its on the same Line as before
            Module.LineCursorIsOn = OriginalLineCursorIsOn;
            return HandleChildChanged.NoSaveChangesAndNoWrite;
        }

        protected override void OnBlockChange(InlineFormParameters parametersOfChangedPoint, InlineFormParameters parameters, InlineFormParameters changedParameters, bool isStart = false, bool isEnd = false)
        {
            // Stored for WriteKrl, which goes through DoBlockChangeBySplineMotion during
            // add-paste-after.
            blockStart = isStart;
            blockEnd = isEnd;

            InlineFormGenerator.SuspendRefreshInlineForm();
            InitializeByCopy(parameters);
            // Only acc, cp.vb, genau and orityp changes are applied to each motion of the block.
            // All other changed values are dropped.
            InlineFormParameters changedVarParams = CheckChangedValues(changedParameters);
            SetChangedFieldParameters(changedVarParams);
            TouchUp.RedeclareMparams(InlineFormBehavior.PointName.GetName);

            if (parameters.ContainsKey("point1"))
            {
                // point1 is redeclared as an E6POS under the target point name.
                Functions.Redeclare(Variables, Module.FileName, "E6POS", InlineFormBehavior.PointName.GetName, parameters["point1"]);
            }

            CheckAndChangeOriVisibility();
            string krl;

            // The "end" variant writes an empty ENDSPLINE instead of a generated motion.
            if (parameters.ContainsKey("variant") && parameters["variant"].ToLower().Equals("end"))
            {
                krl = IlfFunctions.GenerateEmptyEndspline(Module, KrlCodeGenerator);
            }
            else
            {
                krl = GenerateCodeSpline();
            }

            WriteKrl(krl);

            LogChanges(
                IlfFunctions.RemoveKeeppositionParam(changedVarParams),
                Parameters,
                InlineFormBehavior
            );
        }

        protected override HandleChildChanged OnChildChanged(FoldParamsParser parameters, InlineFormParameters changedChildParameters)
        {
            // Paste and block change write their own code, so child changes are ignored during
            // them.
            if (OpenReason.OpenAction == OpenActions.BlockChange || OpenReason.OpenAction == OpenActions.Paste)
            {
                return HandleChildChanged.NoHandling;
            }
            
            if (!parameters.ContainsKey("FoldLineNumber"))
            {
                return HandleChildChanged.NoHandling;
            }
                       
            // Key "21" is the SPS count that HasInlineformSPS reads; without it there is nothing
            // to insert or copy.
            if (!parameters.ContainsKey("21"))
            {
                return HandleChildChanged.NoHandling;
            }

            //Check first if new SPS instruction shall be inserted or if SPS instruction shall be copied
            if (parameters.ContainsKey("OpenAction") && parameters["OpenAction"].Equals("Paste", StringComparison.InvariantCultureIgnoreCase))
            {
                //Copy existing or these whose is located in the paste buffer content
                return CopySPSChilds(parameters);
            }

            //New SPS instruction shall be inserted
            return InsertNewSPSChild(parameters);
        }

        protected override void OnCloseInlineForm(bool accept)
        {
            // The base class runs first on both outcomes. Code is generated and written only on
            // accept.
            base.OnCloseInlineForm(accept);

            if (accept)
            {
                SetChangedParameters();
                string krl = GenerateCodeSpline();
                WriteKrl(krl);

                LogChanges(
                    IlfFunctions.RemoveKeeppositionParam(InlineFormGenerator.GetChangedValues()),
                    Parameters,
                    InlineFormBehavior
                );
            }
        }

        protected virtual string GenerateCodeSpline(string buffer = null)
        {
            // The trigger statements are written into the module only on Paste. Other paths
            // discard them here.
            string krl = GenerateKRL(out string triggerStr, out string secondtriggerStr, buffer);

            if (OpenReason.OpenAction == OpenActions.Paste)
            {
                ChangeTriggerContent(triggerStr);
                ChangeTriggerContent(secondtriggerStr);
            }

            return krl;
        }

       protected override void OnDelete(InlineFormParameters parameters)
        {
            // The helper is built before the delete runs and is used for the log afterwards.
            FoldHelper foldHelper = new FoldHelper(Module, Variables, true);

            // A NO answer from CanDelete skips the deletion and only logs.
            if (canDeleteEditAnswers == EditAnswers.NO)
            {
                MessageHelper.LogDelete(Module, foldHelper, Variables);
                return;
            }

            IlfFunctions.OnDeleteInlineform(Variables, Module, XEditor, KrlCodeGenerator);
            MessageHelper.LogDelete(Module, foldHelper, Variables);
        }

        protected override void OnExternalTouchUp(InlineFormParameters parameters) => DoExternalTouchUp(parameters);

        protected override void OnFirstUsing()
        {
            // Correction is reported active only when both BASE_CORR and TOOL_CORR are declared.
            // Both are then set to a zero frame.
            CorrectionActivated = false;

            if (Variables.IsVariableDeclared("BASE_CORR") && Variables.IsVariableDeclared("TOOL_CORR"))
            {
                Variables.SetVariable("BASE_CORR", "{FRAME: X 0.0, Y 0.0, Z 0.0, A 0.0, B 0.0, C 0.0}");
                Variables.SetVariable("TOOL_CORR", "{FRAME: X 0.0, Y 0.0, Z 0.0, A 0.0, B 0.0, C 0.0}");
                CorrectionActivated = true;
            }

            // Soft key commands are registered before the base first-use logic runs.
            CreateSoftkeyBar();

            base.OnFirstUsing();
        }

        protected override int OnPaste(InlineFormParameters parameters, IPasteBuffer pasteBuffer, int lineToPasteAfter)
        {
           InitializeByCopy(parameters);
           CheckAndChangeOriVisibility();
           TouchUp.RedeclareMparams(InlineFormBehavior.PointName.GetName);

            // point1 is redeclared under the help point name. For SCIR, point2 then goes to the
            // target point name.
            if (parameters.ContainsKey("point1"))
            {
                Functions.Redeclare(Variables, Module.FileName, "E6POS", InlineFormBehavior.HelpPointName.GetName, parameters["point1"]);
            }

            if (MovementType == MovementTypes.SCIR && parameters.ContainsKey("point2"))
            {
                TouchUp.RedeclareMparams(InlineFormBehavior.HelpPointName.GetName);
                Functions.Redeclare(Variables, Module.FileName, "E6POS", InlineFormBehavior.PointName.GetName, parameters["point2"]);
            }

            string krl;
            if (parameters.ContainsKey("variant") && parameters["variant"].ToLower().Equals("end"))
            {
                krl = IlfFunctions.GenerateEmptyEndspline(Module, KrlCodeGenerator);
            }
            else
            {
                krl = GenerateCodeSpline(pasteBuffer.EditedString);
            }

            // Each generated text is appended to the last group of MovementInlineformList,
            // creating the first group when the list is empty. BlockInlineFormParameters reads the
            // first entry of that group during Paste.
            if (IlfService.MovementInlineformList.Count.Equals(0))
            {
                List<string> newList = new List<string>();
                newList.Add(krl);
                IlfService.MovementInlineformList.Add(newList);
            }
            else
            {
              IlfService.MovementInlineformList.Last().Add(krl);  
            }

            // This class returns "SplineSpl", so this branch runs only when a derived class
            // reports "splineend". The SPS counter then rises once when any child fold's command
            // is not "global".
            if (GetConfigurationName.ToLower().Equals("splineend"))
            {
               FoldModel model = FoldModel.Create(new StringCodeReader(krl));
                FoldParams foldParams = new FoldParams();

                if (model.TopLevelFolds[0].Children.Count > 0)
                {
                    foreach (FoldModelEntryBase fold in model.TopLevelFolds[0].Children)
                    {
                        foldParams.Parse(fold.Text);

                        if (foldParams["command"] != "global")
                        {
                            SetNextSPSFreeVariable();
                            break;
                        }
                    }
                }
            }
            //Check whether inlineform string contains an SPS instruction
            else if (HasInlineformSPS(krl))
            {
                SetNextSPSFreeVariable();
            }

            // VW_NEXT_FREE is advanced on every paste, after the SPS counter.
            SetNextFreeVariable();

            LogChanges(
                IlfFunctions.RemoveKeeppositionParam(InlineFormGenerator.GetChangedValues()),
                Parameters,
                InlineFormBehavior
            );

            return Module.LineCursorIsOn;
        }

        protected override void PreInit()
        {
            // Clears state from a previous opening, so the header is read again and TouchUp is
            // rebuilt by Initialize.
            blockInlineFormParameters = null;
            TouchUp = null;
        }

        protected bool HasInlineformSPS(string generatedInlineFormString)
        {
            FoldParams foldParams = new FoldParams();
            foldParams.Parse(generatedInlineFormString);
            // A missing number leaves nsps at 0 and gives false. Example: "21" = "2" gives true.
            int.TryParse(foldParams["21"], out int nsps);

            if (nsps > 0)
            {
                return true;
            }

            return false;
        }

        //Set the base and tool from existing block header
        protected void SetCopiedToolAndBase()
        {
            // Without a block fold the fields keep their earlier values. A header without Base=
            // stores an empty base.
            FoldModelFold blockStart = IlfFunctions.GetSplineBlockFold(Module, Module.LineCursorIsOn);

            if (blockStart != null)
            {
                Regex matchSpline = new Regex(ToolAndBasePattern, RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.IgnorePatternWhitespace);
                Match matchBlockLine = matchSpline.Match(blockStart.StartLine.Text);

                copiedTool = matchBlockLine.Groups["ToolNo"].Value;
                copiedBase = matchBlockLine.Groups["BaseNo"].Value;
            }
        }

        //Sets next free variable after inserting 1..n SPS instructions (Spline Motion + Check trigger stmts)
        protected void SetNextSPSFreeVariable()
        {
            // Adds exactly one per call, however many statements were generated.
            int sps_actual = Variables.GetLocalIntVariable("VW_NFREE_SPS");
            Variables.SetLocalVariable("VW_NFREE_SPS", sps_actual + 1);
        }

        protected override void SetSoftKeyBars()
        {
            // Shows the help and target bar when the behavior needs a help point, and the single
            // touch-up bar otherwise. CreateSoftkeyBar must have registered them first.
            if (InlineFormBehavior.NeedsHelpPoint)
            {
                SoftKeyBars["Movement.TouchUpHelpTargeSoftKeyBar"].Show();
            }
            else
            {
                SoftKeyBars["Movement.TouchUpSoftKeyBar"].Show();
            }
        }

        protected virtual void WriteKrl(string krl)
        {
            // The point counter is updated before writing, so it already reflects this form's
            // indexes.
            SetNextFreeVariable();

            if (OpenReason.OpenAction == OpenActions.AddPasteBlockBeforeInstruction)
            {
                Module.ReplaceCurrentFold(krl);
            }
            else if (OpenReason.OpenAction == OpenActions.AddPasteBlockAfterInstruction)
            {
                DoBlockChangeBySplineMotion(krl);
            }
            else
            {
                // On a closed fold the text goes after its end and the cursor is placed on the
                // line after it. Otherwise the text goes at the opening line and the cursor one
                // line below.
                if (Module.CursorWasOnClosedFoldOnOpening)
                {
                    int foldEndLine = Module.InsertLinesAfterCurrentFold(krl);
                    Module.LineCursorIsOn = foldEndLine + 1;
                }
                else
                {
                    Module.InsertLines(Module.LineCursorWasOnOpening, krl);
                    Module.LineCursorIsOn = Module.LineCursorWasOnOpening + 1;
                }
            }

            // Only a block-change paste into a selected program selects the new cursor line.
            if (Module.IsProgramSelected && OpenReason.OpenAction == OpenActions.BlockChangePaste)
            {
                Module.SelectLine(Module.LineCursorIsOn);
            }
        }

        protected void SetNextFreeVariable()
        {
            // Only the paste paths raise the counter. Editing an existing form leaves it
            // unchanged.
            if (OpenReason.OpenAction == OpenActions.BlockChangePaste 
                || OpenReason.OpenAction == OpenActions.Paste)
            {
                int nextFreeVw = Variables.GetLocalIntVariable("VW_NEXT_FREE");

                int pointHighestIndex;
                if (MovementType == MovementTypes.SCIR)
                {
                    pointHighestIndex = InlineFormBehavior.HelpPointName.Index > InlineFormBehavior.PointName.Index
                        ? InlineFormBehavior.HelpPointName.Index
                        : InlineFormBehavior.PointName.Index;
                }
                else
                {
                    pointHighestIndex = InlineFormBehavior.PointName.Index;
                }

                // Next free variable index is always one further as the last index (= highest) (not a replacement)
                pointHighestIndex++;

                // The counter only grows. Example: indexes 7 and 9 with counter 8 give 10, while
                // counter 12 stays 12.
                if (pointHighestIndex > nextFreeVw)
                {
                    Variables.SetLocalVariable("VW_NEXT_FREE", pointHighestIndex);
                }
            }
        }

       protected string GenerateSplineMovementInlineformFromString(string foldString, out string triggerStr, out string secondtriggerStr)
        {
            // Unless ENDSPL occurs after the first character, "DELAY: n [ms]" parts are removed
            // before generation.
            if (foldString.IndexOf("ENDSPL", StringComparison.InvariantCultureIgnoreCase) <= 0)
            {
                // Delay check trigger statement must be inserted afeter last movement spline
                foldString = Regex.Replace(foldString, @"DELAY\s*:\s*-*\s*\d+\s*\[\s*ms\s*\]", string.Empty, RegexOptions.Compiled | RegexOptions.IgnoreCase);
            }

            // SPARAM comes from block header key "19"; TryParse leaves 0 when it is not numeric.
            int.TryParse(BlockInlineFormParameters["19"], out int sparam);

            string[] lines = foldString.Split(new char[]{ '\n', '\r' }, int.MaxValue, StringSplitOptions.RemoveEmptyEntries);
            KrlCodeGenerator.GenerateFoldKrl(
                Module.FileName,
                lines,
                InlineFormBehavior.PointIndex,
                InlineFormBehavior.HelpPointIndex,
                InlineFormBehavior.TriggerNumber,
                InlineFormBehavior.SecondTriggerNumber,
                out string newFold,
                out triggerStr,
                out secondtriggerStr, 
                sparam
            );

            // The output is trimmed and empty lines are removed so it can replace a fold directly.
            return Functions.RemoveEmptyLines(newFold.Trim());
        }

        protected override void SetBehavior()
        {
            // SCIR gets its own behavior. Every other movement type uses BehaviorSpl.
            switch (MovementType)
            {
                case MovementTypes.SCIR:
                    InlineFormBehavior = new BehaviorScir(this);
                    break;
                default:
                    InlineFormBehavior = new BehaviorSpl(this);
                    break;
            }
        }

        protected string MovementTypeToParameterNumber(MovementTypes movementTypes)
        {
            // Switches on the MovementType property and returns "2" for SLIN, "3" for SCIR and "1"
            // for everything else.
            switch (MovementType)
            {
                case MovementTypes.SLIN:
                    {
                        return "2";
                    }
                case MovementTypes.SCIR:
                    {
                        return "3";
                    }
                default:
                    {
                        return "1";
                    }
            }
        }

        protected virtual string GetActPointExtension()
        {
            // Example: help point P3 and target P4 give ", 50:Act_P1=P3-Act_P2=P4". Without a help
            // point both names are the target name.
            if (InlineFormBehavior.NeedsHelpPoint)
            {
                return $", 50:Act_P1={InlineFormBehavior.HelpPointName.GetName}-Act_P2={InlineFormBehavior.PointName.GetName}";
            }
            else
            {
                return $", 50:Act_P1={ InlineFormBehavior.PointName.GetName }-Act_P2={ InlineFormBehavior.PointName.GetName }";
            }
        }

        private bool AreFieldsChanged()
        {
            // Returns at the first changed field; false for an empty field set.
            foreach (IInlineFormFieldBase field in Fields.Values)
            {
                if (field.IsChanged)
                {
                    return true;
                }
            }

            return false;
        }

        private void CheckAndChangeOriVisibility()
        {
            // The header is read at the opening line, not the current cursor line. The fields are
            // hidden only when key "32" is exactly "1".
            FoldModelFold thisFold = IlfFunctions.GetSplineBlockFold(Module, Module.LineCursorWasOnOpening);

            if (thisFold != null)
            {
                FoldParams foldParams = new FoldParams();
                foldParams.Parse(thisFold.StartLine.Text);

                //Clicking on the spline block header identified over WzgNo which is located in the line
                if (foldParams.ContainsKey("32"))
                {
                    foldParams.TryGetValue("32", out string oriValue);
                    if (oriValue != null && oriValue.Equals("1"))
                    {
                        ChangeVisibilityOfFields();
                    }
                }
            }
        }

        private InlineFormParameters CheckChangedValues(InlineFormParameters changedParameters)
        {
            InlineFormParameters changedVarParams = new InlineFormParameters();

            foreach (KeyValuePair<string, string> keyValuePair in changedParameters)
            {
                // Keys are compared in lower case but stored as given. Example:
                // {"ACC":"50","vel":"2"} keeps only "ACC".
                string key = keyValuePair.Key.ToLower();

                // Only acceleration variation and CD statement for fly-by movements are changed inside block
                if (key.Equals("acc") || key.Equals("cp.vb") || key.Equals("genau") || key.Equals("orityp"))
                {
                    changedVarParams.AddOrChange(keyValuePair.Key, keyValuePair.Value);
                }
            }

            return changedVarParams;
        }

       private void DoExternalTouchUp(InlineFormParameters parameters)
        {
            InitializeByCopy(parameters);

            // Parameters must carry IlfVariant after the copy, otherwise the touch-up is aborted
            // with an exception.
            if (!Parameters.ContainsKey("IlfVariant"))
            {
                throw new Exception("Ilf variant not found");
            }

            // SCIR defers its touch-up to the timer. Other types touch up the end point at once.
            if (MovementType == MovementTypes.SCIR)
            {
                InitTouchUpTimer();
            }
            else
            {
                TouchUp.TouchUpEndPoint();
            }
        }

        private void InitTouchUpTimer()
        {
            if (extTouchUpTimer == null)
            {
                extTouchUpTimer = new DispatcherTimer();
                extTouchUpTimer.Tick += ExtTouchUpTimer_Tick;
                // A five millisecond interval. An existing timer is reused and only restarted.
                extTouchUpTimer.Interval = new TimeSpan(0, 0, 0, 0, 5);
            }

            // Wait until focus is back to KCB (timer tick) and then start touch up
            extTouchUpTimer.Start();
        }

        private void ExtTouchUpTimer_Tick(object sender, EventArgs e)
        {
            // stop timer now, if case of an exception it would be still active
            extTouchUpTimer.Stop();

            // Restarts while OpenReason is set, polling until the form is closed. After that the
            // timer is released and the module command is invoked.
            if (OpenReason == null)
            {
                CleanTouchUpTimer();
                KrcModel.Commands.Invoke(new BelneVel.KRCModel.Commands.ModulProcIdentifyer("XEDIT", 104, string.Empty));
            }
            else
            {
                extTouchUpTimer.Start();
            }
        }

        private void CleanTouchUpTimer()
        {
            if (extTouchUpTimer != null)
            {
                // Detaching the handler and dropping the reference makes the next InitTouchUpTimer
                // create a new timer.
                extTouchUpTimer.Tick -= ExtTouchUpTimer_Tick;
                extTouchUpTimer = null;
            }
        }

        private string GenerateKRL(out string triggerStr, out string secondtriggerStr, string buffer = null)
        {
            // GetFold builds the raw fold, and the string generator then renumbers it through
            // KrlCodeGenerator.
            string fold = GetFold(buffer);
            return GenerateSplineMovementInlineformFromString(fold, out triggerStr, out secondtriggerStr);
        }

        private void SetChangedParameters()
        {
            InlineFormParameters changedParameters = InlineFormGenerator.GetChangedValues();

            // Points are redeclared when the generator reports changes or any field is flagged as
            // changed. SCIR also redeclares its help point.
            if ((changedParameters != null && changedParameters.Count > 0) || AreFieldsChanged())
            {
                TouchUp.RedeclareMparams(InlineFormBehavior.PointName.GetName);

                if (MovementType == MovementTypes.SCIR)
                {
                    TouchUp.RedeclareMparams(InlineFormBehavior.HelpPointName.GetName);
                }
            }
        }

        protected void DoBlockChangeBySplineMotion(string krl)
        {
            // The first change of a block starts a new list. Each change then adds its text and
            // opening line, and ReplaceBlockChanges is told whether this is the last one.
            if (blockStart)
            {
                IlfService.BlockStringList = new List<Helper.BlockStringItem>();
            }

            IlfService.BlockStringList.Add(new BlockStringItem(krl, Module.LineCursorWasOnOpening));

            IlfFunctions.ReplaceBlockChanges(blockEnd, krl, Module, IlfService, XEditor);
        }

        private void SetPointParams()
        {
            // Nothing is copied for null or empty parameters. InlineFormBehavior must already be
            // set, since the parameter names come from it.
            if (Parameters == null || Parameters.Count == 0)
            {
                return;
            }

            string helpPointParameter = InlineFormBehavior.HelpPointParameterName;
            string pointParameter = InlineFormBehavior.PointParameterName;

            // The behavior-specific point values are also stored under the fixed names "helppoint"
            // and "targetpoint".
            if (Parameters != null && Parameters.ContainsKey(helpPointParameter))
            {
                Parameters.AddOrChange("helppoint", Parameters[helpPointParameter]);
            }

            if (Parameters != null && Parameters.ContainsKey(pointParameter))
            {
                Parameters.AddOrChange("targetpoint", Parameters[pointParameter]);
            }
        }
    }
}
