namespace BelneVel.DraraNor.InlineForms.Helper
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;
    using BelneVel.Common.Technology.TechHandler2;
    using BelneVel.Common.Technology.TechHandler2.FileWork;
    using BelneVel.DraraNor.InlineForms.Configuration;
    using BelneVel.DraraNor.InlineForms.Configuration.Logic;
    using BelneVel.DraraNor.InlineForms.Parser.Params;
    using BelneVel.DraraNor.InlineForms.Logic;
    using BelneVel.DraraNor.InlineForms.Services;
    using BelneVel.DraraNor.InlineForms.Vwuser;
    using BelneVel.PlugIn.XEditor;
    using BelneVel.VWCodeGenerator;
    using BelneVel.VWCodeGenerator.Interfaces;
    using BelneVel.VWCodeGenerator.Tech;
    using KnownTypes = BelneVel.VWCodeGenerator.Functions.KnownTypes;
    using MessageBoxButtons = BelneVel.Common.Technology.TechHandler2.MessageBoxButtons;

    /// <summary>
    /// Fold and editor functions the VW inline forms share: spline block lookups in the fold model,
    /// paste and delete checks, switch point checks of BS commands and string helpers.
    /// </summary>
    public static class IlfFunctions
    {
        /// <summary>The start line of a fold.</summary>
        private static readonly Regex FoldStartRegex = new Regex(@"^\s*;\s*;?\s*FOLD\b", RegexOptions.IgnoreCase);

        /// <summary>Start fold of a spline block.</summary>
        private static readonly Regex SplineBlockRegex = new Regex(@"%CSPLINEBLOCK\s*,\s*%VBEGIN|%CSPLINE\s*,\s*%VHEADER", RegexOptions.IgnoreCase);

        /// <summary>End fold of a spline block.</summary>
        private static readonly Regex SplineEndRegex = new Regex(@"%CENDSPLINE\s*,\s*%VEND", RegexOptions.IgnoreCase);

        /// <summary>A motion fold (PTP/LIN/CIRC, search, spline motions).</summary>
        private static readonly Regex MovementRegex = new Regex(@"%C(MOVE|SUCHEN|SPLINE|ENDSPLINE)\s*,\s*%V(?<variant>\w+)", RegexOptions.IgnoreCase);

        /// <summary>A jump or label fold.</summary>
        private static readonly Regex JumpLabelRegex = new Regex(@"%CCONTROL\s*,?\s*(%VJUMP|%VLABEL)", RegexOptions.IgnoreCase);

        /// <summary>A VW logic (SPS) fold: command and variant.</summary>
        private static readonly Regex SpsRegex = new Regex(@"%CVW_SPS\s*,?\s*%V(?<variant>\w+)", RegexOptions.IgnoreCase);

        /// <summary>A wait command among the logic folds.</summary>
        private static readonly Regex WaitRegex = new Regex(@"%CVW_SPS\s*,?\s*%V(WAIT\w*|WARTE\w*|WTASG|TASG|BOASG|ARIASG|WBOASG|ZASG)\b", RegexOptions.IgnoreCase);

        /// <summary>A wait for an online condition ("WAIT ONL").</summary>
        private static readonly Regex WaitOnlRegex = new Regex(@"\bONL\b", RegexOptions.IgnoreCase);

        /// <summary>A BS (switch point) command with its switch point value.</summary>
        private static readonly Regex BsRegex = new Regex(@"%CVW_SPS\s*,?\s*%V(BSBO|BSARI|BS\w*)\b", RegexOptions.IgnoreCase);

        /// <summary>The gun and weaving commands a single spline may not hold.</summary>
        private static readonly Regex ServoGunRegex = new Regex(@"%CVW_SPS\s*,?\s*%VSERVOGUN\b|SERVOZANGE|SERVOGUN\s*PRG", RegexOptions.IgnoreCase);

        /// <summary>
        /// Whether the given fold model line range of the cursor allows adding a new form: not in a
        /// read-only module and, on a paste, not into the middle of a spline block.
        /// </summary>
        public static bool AddAllowedOnthisPosition(Module module, InlineFormOpenReasons openReason, Messages messages)
        {
            if (module == null || module.IsReadOnly)
            {
                messages?.ShowMessage("VwInlineForms#ModuleReadOnly");
                return false;
            }

            int line = module.LineCursorWasOnOpening;
            if (IsCursorOnGlobalFold(module))
            {
                messages?.ShowMessage("VwInlineForms#NotAllowedOnGlobalComment");
                return false;
            }

            FoldModelFold endFold = GetSplineEndFold(module, line);
            if (endFold != null && endFold.StartLine.LineNumber <= line && endFold.EndLine.LineNumber >= line && !module.CursorWasOnClosedFoldOnOpening)
            {
                messages?.ShowMessage("VwInlineForms#NotAllowedInEndSpline");
                return false;
            }

            return true;
        }

        /// <summary>A cyclic sub program (CYCUP) may only be pasted into a Folge or Up module.</summary>
        public static bool CanCycUpBePasted(string ilfVariant, string fileName, string expression)
        {
            if (!IsVariant(ilfVariant, expression, "CYCUP"))
            {
                return true;
            }

            KnownTypes type = BelneVel.VWCodeGenerator.Functions.GetVWType(fileName);
            return type == KnownTypes.Folge || type == KnownTypes.Up;
        }

        /// <summary>
        /// Motion-bound commands (AMF: BS, servo gun, gripper, weaving) may not be pasted into the
        /// macro modules that run without a motion (SAW, Neustart, SPS, Step, Trigger).
        /// </summary>
        public static bool CanAMFInlineformBePasted(string ilfVariant, string fileName, string expression)
        {
            KnownTypes type = BelneVel.VWCodeGenerator.Functions.GetVWType(fileName);
            bool motionlessModule = type == KnownTypes.MakroSAW || type == KnownTypes.MakroNeustart || type == KnownTypes.MakroSPS
                || type == KnownTypes.MakroStep || type == KnownTypes.MakroTrigger
                || type == KnownTypes.BackwardDirectoryRestart || type == KnownTypes.DirectorySafetyFile
                || type == KnownTypes.Sps || type == KnownTypes.DirectorySingularityModule;
            if (!motionlessModule)
            {
                return true;
            }

            return !(IsVariant(ilfVariant, expression, "BSBO") || IsVariant(ilfVariant, expression, "BSARI")
                || IsVariant(ilfVariant, expression, "SERVOGUN") || IsVariant(ilfVariant, expression, "WEAV")
                || IsVariant(ilfVariant, expression, "ANAVPROP") || IsVariant(ilfVariant, expression, "BINVPROP"));
        }

        /// <summary>A wait with ONL (online condition) is refused in macro modules.</summary>
        public static bool CanWaitOnlBePasted(string ilfVariant, string fileName, string expression)
        {
            KnownTypes type = BelneVel.VWCodeGenerator.Functions.GetVWType(fileName);
            if (type != KnownTypes.Makro)
            {
                return true;
            }

            return string.IsNullOrEmpty(expression) || !WaitOnlRegex.IsMatch(expression);
        }

        /// <summary>
        /// Answer to a delete/cut of the form at the cursor: on a spline block start or end with
        /// children the user is asked whether the whole block goes (then it is deleted here), else
        /// the delete is refused; anything else is left to the default handling.
        /// </summary>
        public static EditAnswers CanDeleteInlineform(EditOperations operation, Module module, Messages messages)
        {
            if (module == null || module.IsReadOnly)
            {
                return EditAnswers.NotAllowed;
            }

            int line = module.LineCursorIsOn;
            FoldModelFold top = GetTopLevelFold(module, line);
            if (top == null)
            {
                return EditAnswers.DefaultHandling;
            }

            bool isBlockStart = SplineBlockRegex.IsMatch(top.StartLine.Text);
            bool isBlockEnd = SplineEndRegex.IsMatch(top.StartLine.Text);
            if ((isBlockStart || isBlockEnd) && HasSplineBlockChildren(module, line))
            {
                if (messages == null || new MessageHelper(messages).DlgDeleteCompleteSplineBlock() != MessageBoxButtons.Yes)
                {
                    return EditAnswers.AKTION_ABLEHNEN;
                }

                // The whole block goes here, start fold to end fold; the form then only logs it.
                List<FoldModelFold> block = GetSplineBlockFolds(module, line);
                int start = block.First().StartLine.LineNumber;
                module.DeleteLines(start, block.Last().EndLine.LineNumber - start + 1);
                return EditAnswers.GANZES_FOLD_LOESCHEN;
            }

            return EditAnswers.DefaultHandling;
        }

        /// <summary>The VW user form opens only in a module that is not read-only.</summary>
        public static bool CanOpenVWUser(Module module, Messages messages, VariableProvider variables)
        {
            if (module == null || module.IsReadOnly)
            {
                messages?.ShowMessage("VwInlineForms#ModuleReadOnly");
                return false;
            }

            return true;
        }

        /// <summary>
        /// A PLC (SPS trigger) command can be added while the next free trigger number of the
        /// module's data list (VW_NFREE_SPS) does not exceed its maximum (VW_MAX_SPS); a data
        /// list without the two declarations sets no limit.
        /// </summary>
        public static bool CanPlcCommandBeAdded(VariableProvider variables)
        {
            if (variables == null || !variables.IsLocalVariableDeclared("VW_NFREE_SPS") || !variables.IsLocalVariableDeclared("VW_MAX_SPS"))
            {
                return true;
            }

            return variables.GetLocalIntVariable("VW_NFREE_SPS") <= variables.GetLocalIntVariable("VW_MAX_SPS");
        }

        /// <summary>
        /// A logic command of the given type can go into the module: not into a read-only one, and
        /// none into an opened end spline fold.
        /// </summary>
        public static bool CanSPSBePastedToModule(Module module, LogicTypes logicType, Messages messages, IIlfService ilfService)
        {
            if (module == null || module.IsReadOnly)
            {
                return false;
            }

            // Inside a spline block a logic command goes only as a child of its motions, not as a
            // fold of its own on the end spline fold.
            FoldModelFold top = GetTopLevelFold(module, module.LineCursorWasOnOpening);
            if (top != null && SplineEndRegex.IsMatch(top.StartLine.Text) && !module.CursorWasOnClosedFoldOnOpening)
            {
                ilfService?.AddInfoMessage("CommandNotAllowedInSplineBlock", 78, logicType.ToString().GetTranslationKeyOfInlineForm());
                return false;
            }

            return true;
        }

        /// <summary>
        /// Copying a movement together with a jump or a label out of a block is refused: the jump
        /// target would be lost.
        /// </summary>
        public static bool CheckCanCopyMovementInlineformWithJumpOrLabel(Module module, Messages messages)
        {
            if (module == null || module.SelectionSpan == null)
            {
                return true;
            }

            bool hasMovement = false;
            bool hasJump = false;
            foreach (FoldModelFold fold in module.FoldModel.TopLevelFolds)
            {
                if (fold.StartLine.LineNumber < module.SelectionSpan.FirstLine || fold.StartLine.LineNumber > module.SelectionSpan.LastLine)
                {
                    continue;
                }

                hasMovement |= MovementRegex.IsMatch(fold.StartLine.Text);
                hasJump |= fold.Folds.Any(f => JumpLabelRegex.IsMatch(f.StartLine.Text)) || JumpLabelRegex.IsMatch(fold.StartLine.Text);
            }

            if (hasMovement && hasJump)
            {
                messages?.ShowMessage("VwInlineForms#CopyMovementWithJumpOrLabel");
                return false;
            }

            return true;
        }

        /// <summary>Whether a child of the fold text is a logic command of the given type.</summary>
        public static bool ChildsContainCheck(string foldText, LogicTypes logicType)
        {
            if (string.IsNullOrEmpty(foldText))
            {
                return false;
            }

            return ChildFoldLines(foldText).Any(l => SpsVariant(l).Equals(logicType.ToString(), StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Whether a BS child of the motion holds a switch point out of its range: at a PTP motion
        /// only 0 is allowed, at an exact stop (end velocity 0) no positive value.
        /// </summary>
        public static bool ChildsContainInvalidBsSwitchPointValue(string foldText, MovementTypes movementType, int endVelocity = 0)
        {
            return !string.IsNullOrEmpty(foldText) && ChildFoldLines(foldText).Any(l => IsInvalidSwitchPoint(l, movementType, endVelocity));
        }

        /// <summary>
        /// Shows the validation message for the first invalid switch point of the BS children
        /// (its value and the motion) and, when the user confirms, returns the fold text with each
        /// invalid switch point set to 0; else the fold text unchanged.
        /// </summary>
        public static string ChangeBsSwitchPointValues(string foldText, int lineNumber, MovementTypes movementType, Module module, Messages messages, string pointName, MessageHelper messageHelper)
        {
            string invalid = string.IsNullOrEmpty(foldText) ? null : ChildFoldLines(foldText).FirstOrDefault(l => IsInvalidSwitchPoint(l, movementType, 0));
            if (invalid == null)
            {
                return foldText;
            }

            string value = Functions.GetSwitchPointValueFromParams(invalid).ToString(System.Globalization.CultureInfo.InvariantCulture);
            if (messageHelper == null || messageHelper.DlgBsSwitchPointValuePtpInvalid(value, movementType.ToString().ToUpper()) != MessageBoxButtons.OK)
            {
                return foldText;
            }

            return SetSwitchPointsToZero(foldText, movementType, 0);
        }

        /// <summary>Sets the invalid BS switch points of the child folds to 0 in the module.</summary>
        public static void ReplaceWrongBsSwitchPointValues(List<FoldModelFold> childFolds, MovementTypes movementType, Module module, Messages messages, string pointName, MessageHelper messageHelper)
        {
            if (childFolds == null || module == null)
            {
                return;
            }

            foreach (FoldModelFold child in childFolds.ToList())
            {
                if (IsInvalidSwitchPoint(child.StartLine.Text, movementType, 0))
                {
                    module.ReplaceFold(child, SetSwitchPointsToZero(child.Text, movementType, 0));
                }
            }
        }

        /// <summary>Parses KRL text into a fold model.</summary>
        public static FoldModel ConvertStringToFoldModel(this string krl)
        {
            return FoldModel.Create(new StringCodeReader(krl ?? string.Empty));
        }

        /// <summary>Whether a child of the fold text is a servo gun command.</summary>
        public static bool ExistAnyServoGunCommandAsChild(string foldText)
        {
            return !string.IsNullOrEmpty(foldText) && ChildFoldLines(foldText).Any(l => ServoGunRegex.IsMatch(l));
        }

        /// <summary>The first wait command among the children of the fold text, or null.</summary>
        public static string ExistAnyWaitCommandAsChild(string foldText)
        {
            if (string.IsNullOrEmpty(foldText))
            {
                return null;
            }

            return ChildFoldLines(foldText).FirstOrDefault(l => WaitRegex.IsMatch(l));
        }

        /// <summary>The first wait command among the folds of a spline (block) text, or null.</summary>
        public static string ExistAnyWaitCommandAsChildInSpline(string foldText)
        {
            if (string.IsNullOrEmpty(foldText))
            {
                return null;
            }

            return SplitLines(foldText).FirstOrDefault(l => IsFoldStart(l) && WaitRegex.IsMatch(l));
        }

        /// <summary>The command and variant of a VW fold line, e.g. "VW_SPS TASG".</summary>
        public static string GetCommandNameWithVariant(string foldLine)
        {
            if (string.IsNullOrEmpty(foldLine))
            {
                return string.Empty;
            }

            Match m = Regex.Match(foldLine, @"%C(?<cmd>\w+)\s*,?\s*%V(?<variant>\w+)", RegexOptions.IgnoreCase);
            return m.Success ? m.Groups["cmd"].Value + " " + m.Groups["variant"].Value : string.Empty;
        }

        /// <summary>The KRL of an empty end spline fold for the module.</summary>
        public static string GenerateEmptyEndspline(Module module, VWKrlGenerator krlCodeGenerator)
        {
            string fold = ";FOLD ;%{H}%MKUKATPVW,%CENDSPLINE,%VEND,%P 1:Endspline";
            string krl;
            if (krlCodeGenerator != null && module != null && krlCodeGenerator.GenerateSingleFoldKrl(module.FileName, new[] { fold }, out krl) && !string.IsNullOrEmpty(krl))
            {
                return krl;
            }

            return fold + Environment.NewLine + "ENDSPLINE" + Environment.NewLine + ";ENDFOLD";
        }

        /// <summary>The top-level fold of the spline block at the line.</summary>
        public static FoldModelFold GetActualSplineBlockFold(Module module, int lineNumber)
        {
            return GetSplineBlockFolds(module, lineNumber).FirstOrDefault(f => f.StartLine.LineNumber <= lineNumber && f.EndLine.LineNumber >= lineNumber);
        }

        /// <summary>The fold of the pasted text the parameters name (their "line"), else its first fold.</summary>
        public static FoldModelFold GetCurrentFoldFromPasteBuffer(InlineFormParameters parameters, string pasteBuffer)
        {
            FoldModel model = ConvertStringToFoldModel(pasteBuffer);
            if (parameters != null && parameters.ContainsKey("line"))
            {
                string line = parameters["line"].Trim();
                FoldModelFold match = model.TopLevelFolds.FirstOrDefault(f => string.Equals(f.StartLine.Text.Trim(), line, StringComparison.OrdinalIgnoreCase));
                if (match != null)
                {
                    return match;
                }
            }

            return model.TopLevelFolds.FirstOrDefault() ?? model;
        }

        /// <summary>The spline block start fold of the block the line lies in, or null.</summary>
        public static FoldModelFold GetSplineBlockFold(Module module, int lineNumber)
        {
            return module == null ? null : GetSplineBlockFold(module.FoldModel, lineNumber);
        }

        /// <summary>The spline block start fold of the block the line lies in, or null.</summary>
        public static FoldModelFold GetSplineBlockFold(FoldModel foldModel, int lineNumber)
        {
            if (foldModel == null)
            {
                return null;
            }

            FoldModelFold blockStart = null;
            foreach (FoldModelFold fold in foldModel.TopLevelFolds)
            {
                if (fold.StartLine.LineNumber > lineNumber)
                {
                    break;
                }

                if (SplineBlockRegex.IsMatch(fold.StartLine.Text))
                {
                    blockStart = fold;
                }
                else if (SplineEndRegex.IsMatch(fold.StartLine.Text) && fold.EndLine.LineNumber < lineNumber)
                {
                    blockStart = null;
                }
            }

            return blockStart;
        }

        /// <summary>The end spline fold of the block the line lies in, or null.</summary>
        public static FoldModelFold GetSplineEndFold(Module module, int lineNumber)
        {
            return module == null ? null : GetSplineEndFold(module.FoldModel, lineNumber);
        }

        /// <summary>The end spline fold of the block the line lies in, or null.</summary>
        public static FoldModelFold GetSplineEndFold(FoldModel foldModel, int lineNumber)
        {
            FoldModelFold blockStart = GetSplineBlockFold(foldModel, lineNumber);
            if (blockStart == null)
            {
                return null;
            }

            return foldModel.TopLevelFolds.FirstOrDefault(f => f.StartLine.LineNumber > blockStart.StartLine.LineNumber && SplineEndRegex.IsMatch(f.StartLine.Text));
        }

        /// <summary>The top-level folds of the spline block the line lies in, start to end fold.</summary>
        public static List<FoldModelFold> GetSplineBlockFolds(Module module, int lineNumber)
        {
            return module == null ? new List<FoldModelFold>() : GetSplineBlockFolds(module.FoldModel, lineNumber);
        }

        /// <summary>The top-level folds of the spline block the line lies in, start to end fold.</summary>
        public static List<FoldModelFold> GetSplineBlockFolds(FoldModel foldModel, int lineNumber)
        {
            var result = new List<FoldModelFold>();
            FoldModelFold blockStart = GetSplineBlockFold(foldModel, lineNumber);
            if (blockStart == null)
            {
                return result;
            }

            foreach (FoldModelFold fold in foldModel.TopLevelFolds)
            {
                if (fold.StartLine.LineNumber < blockStart.StartLine.LineNumber)
                {
                    continue;
                }

                result.Add(fold);
                if (SplineEndRegex.IsMatch(fold.StartLine.Text))
                {
                    break;
                }
            }

            return result;
        }

        /// <summary>The text of the first spline block (start fold to end fold) in the KRL.</summary>
        public static string GetSplineBlockFromKrl(string krl)
        {
            FoldModel model = ConvertStringToFoldModel(krl);
            FoldModelFold start = model.TopLevelFolds.FirstOrDefault(f => SplineBlockRegex.IsMatch(f.StartLine.Text));
            if (start == null)
            {
                return string.Empty;
            }

            var sb = new StringBuilder();
            foreach (FoldModelFold fold in GetSplineBlockFolds(model, start.StartLine.LineNumber))
            {
                sb.AppendLine(fold.Text.TrimEnd('\r', '\n'));
            }

            return sb.ToString();
        }

        /// <summary>The top-level fold that holds the line, or null.</summary>
        public static FoldModelFold GetTopLevelFold(Module module, int lineNumber)
        {
            if (module == null || module.FoldModel == null)
            {
                return null;
            }

            return module.FoldModel.TopLevelFolds.FirstOrDefault(f => f.StartLine.LineNumber <= lineNumber && f.EndLine.LineNumber >= lineNumber);
        }

        /// <summary>The start line of the top-level fold at the cursor, else the cursor line.</summary>
        public static int GetTopLevelLineNumber(Module module)
        {
            FoldModelFold fold = GetTopLevelFold(module, module.LineCursorIsOn);
            return fold != null ? fold.StartLine.LineNumber : module.LineCursorIsOn;
        }

        /// <summary>
        /// Reads an integer value from an ini file section ("[SECTION]", "KEY=value"); 0 when the
        /// file, the section or the key is missing.
        /// </summary>
        public static int GetValuesFromIniFile(string path, string section, string key)
        {
            string text;
            int value;
            return File.Exists(path)
                && BelneVel.CoreUtil.IniParser.IniFile.FromFile(path).TryGetValue(section.Trim('[', ']'), key, out text)
                && int.TryParse(text.Split(';')[0].Trim(), out value) ? value : 0;
        }

        /// <summary>The user ini type a module type reads: SPS modules the S file, macros the R file.</summary>
        public static VwUserIniTypes GetVWUserIniType(this KnownTypes type)
        {
            switch (type)
            {
                case KnownTypes.MakroSPS:
                case KnownTypes.MakroSubmit:
                case KnownTypes.Sps:
                    return VwUserIniTypes.VW_USER_S;
                case KnownTypes.Makro:
                case KnownTypes.MakroSAW:
                case KnownTypes.MakroSG:
                case KnownTypes.MakroStep:
                case KnownTypes.MakroTrigger:
                case KnownTypes.MakroNeustart:
                    return VwUserIniTypes.VW_USER_R;
                default:
                    return VwUserIniTypes.Standard;
            }
        }

        /// <summary>Whether the pasted folds hold spline motions.</summary>
        public static bool HasBufferSplineMovements(FoldModel foldModel)
        {
            return foldModel != null && foldModel.TopLevelFolds.Any(f => Regex.IsMatch(f.StartLine.Text, @"%CSPLINE\s*,\s*%V", RegexOptions.IgnoreCase) || SplineBlockRegex.IsMatch(f.StartLine.Text));
        }

        /// <summary>Whether the spline block at the line holds folds between its start and end.</summary>
        public static bool HasSplineBlockChildren(Module module, int lineNumber)
        {
            return GetSplineBlockFolds(module, lineNumber).Count > 2;
        }

        /// <summary>
        /// Inserts a logic form: on a closed top-level fold (or outside any fold) as a new parent,
        /// else as a child of the fold at the cursor.
        /// </summary>
        public static void InsertSPSInlineform(string krl, Module module, VariableProvider variables, out bool insertAsParent)
        {
            var foldHelper = new FoldHelper(module, variables);
            insertAsParent = IsIlfInsertedAsParent(module, variables, module.LineCursorWasOnOpening);
            if (insertAsParent)
            {
                foldHelper.InsertAsParent(krl, module.LineCursorWasOnOpening, module.CursorWasOnClosedFoldOnOpening);
            }
            else
            {
                foldHelper.InsertAsChild(krl, module.LineCursorWasOnOpening, module.CursorWasOnClosedFoldOnOpening);
            }
        }

        /// <summary>The copied lines hold whole spline blocks (each start with its end), else the user is told.</summary>
        public static bool IsCompleteBlockCopied(Module module, Messages messages)
        {
            if (module == null || module.SelectionSpan == null)
            {
                return true;
            }

            int starts = 0;
            int ends = 0;
            foreach (FoldModelFold fold in module.FoldModel.TopLevelFolds)
            {
                if (fold.StartLine.LineNumber < module.SelectionSpan.FirstLine || fold.StartLine.LineNumber > module.SelectionSpan.LastLine)
                {
                    continue;
                }

                starts += SplineBlockRegex.IsMatch(fold.StartLine.Text) ? 1 : 0;
                ends += SplineEndRegex.IsMatch(fold.StartLine.Text) ? 1 : 0;
            }

            if (starts != ends)
            {
                messages?.ShowMessage("VwInlineForms#CopyOnlyCompleteSplineBlock");
                return false;
            }

            return true;
        }

        /// <summary>Whether the cursor stands on a global (constant) comment fold.</summary>
        public static bool IsCursorOnGlobalFold(Module module)
        {
            FoldModelFold fold = GetTopLevelFold(module, module.LineCursorWasOnOpening);
            if (fold == null)
            {
                return false;
            }

            var parameters = new FoldParams();
            parameters.Parse(fold.StartLine.Text);
            string provider;
            return parameters.TryGetValue("IlfProvider", out provider) && provider == "draranor.global.constantcomment";
        }

        /// <summary>Whether the module is a Folge or an Up.</summary>
        public static bool IsFolgeOrUp(string fileName)
        {
            return DecisionHelper.IsFolgeOrUp(fileName);
        }

        /// <summary>
        /// Whether a form opened at the line goes in as a new top-level fold: outside any fold, or on
        /// a closed top-level fold.
        /// </summary>
        public static bool IsIlfInsertedAsParent(this Module module, VariableProvider variables, int lineNumber)
        {
            FoldModelFold top = GetTopLevelFold(module, lineNumber);
            if (top == null)
            {
                return true;
            }

            return top.StartLine.LineNumber == lineNumber && module.CursorWasOnClosedFoldOnOpening;
        }

        /// <summary>Whether the parent fold holds more macro calls than allowed.</summary>
        public static bool IsMaximumMakroNumberExceeded(FoldModelFold parentFold, int maximum)
        {
            if (parentFold == null)
            {
                return false;
            }

            int count = parentFold.Folds.Count(f => Regex.IsMatch(f.StartLine.Text, @"%CVW_SPS\s*,?\s*%VMAKRO\b", RegexOptions.IgnoreCase));
            return count >= maximum;
        }

        /// <summary>Whether the cursor was on the start line of a closed top-level fold.</summary>
        public static bool IsParentClosed(Module module)
        {
            FoldModelFold top = GetTopLevelFold(module, module.LineCursorWasOnOpening);
            return top != null && top.StartLine.LineNumber == module.LineCursorWasOnOpening && module.CursorWasOnClosedFoldOnOpening;
        }

        /// <summary>
        /// After a form was deleted: the editor cursor goes to the line that now stands at the
        /// deleted form's place.
        /// </summary>
        public static void OnDeleteInlineform(VariableProvider variables, Module module, IXEditor xEditor, VWKrlGenerator krlCodeGenerator)
        {
            if (xEditor != null && module != null)
            {
                int line = System.Math.Min(module.LineCursorIsOn, System.Math.Max(0, module.LineCount - 1));
                xEditor.CursorIPLine = (short)line;
            }
        }

        /// <summary>The parameters without the "keepposition" control flag.</summary>
        public static InlineFormParameters RemoveKeeppositionParam(InlineFormParameters parameters)
        {
            if (parameters != null && parameters.ContainsKey("keepposition"))
            {
                parameters.Remove("keepposition");
            }

            return parameters;
        }

        /// <summary>
        /// Replaces the spline block at the cursor (start fold to end fold) with the KRL, or, when
        /// the change ends the block (blockEnd), the end fold only.
        /// </summary>
        public static void ReplaceBlockChanges(bool blockEnd, string krl, Module module, IIlfService ilfService, IXEditor xEditor)
        {
            int line = module.LineCursorWasOnOpening;
            if (blockEnd)
            {
                FoldModelFold endFold = GetSplineEndFold(module, line);
                if (endFold != null)
                {
                    module.ReplaceFold(endFold, krl);
                    return;
                }
            }

            module.ReplaceFoldAtLineWhereCursorWasOnOpening(krl);
        }

        /// <summary>Replaces the whole spline block at the line with the KRL.</summary>
        public static void ReplaceSplineBlock(string krl, Module module, int cursorLine, bool blockChange)
        {
            List<FoldModelFold> folds = GetSplineBlockFolds(module, module.LineCursorWasOnOpening);
            if (folds.Count == 0)
            {
                module.ReplaceFoldAtLineWhereCursorWasOnOpening(krl);
                return;
            }

            int start = folds.First().StartLine.LineNumber;
            int count = folds.Last().EndLine.LineNumber - start + 1;
            module.DeleteLines(start, count);
            module.InsertLines(start - 1, krl);
            module.LineCursorIsOn = start;
        }

        /// <summary>
        /// Sets the servo gun form's compensation field from the configuration of the selected gun
        /// (its CompType; #NONE when the gun is not configured).
        /// </summary>
        public static void SetGunCompensationType(LogicFieldList fields, ITechAccess techAccess)
        {
            if (fields == null || techAccess == null)
            {
                return;
            }

            IConfigAccess access;
            var gunConfig = techAccess.GetConfigAccesses.TryGetValue("servogun", out access) ? access as ServoGunConfig : null;
            var selection = fields.FirstOrDefault(f => string.Equals(f.Key, "ServoGunSelection", StringComparison.OrdinalIgnoreCase));
            var compensation = fields.FirstOrDefault(f => f.Key != null && f.Key.IndexOf("Compensation", StringComparison.OrdinalIgnoreCase) >= 0);
            if (gunConfig == null || selection == null || compensation == null)
            {
                return;
            }

            int gun;
            string compType = "#NONE";
            if (int.TryParse(selection.Value, out gun) && gun > 0 && gun < gunConfig.CurrentConfig.Items.Count)
            {
                compType = gunConfig.CurrentConfig.Items[gun].GetComponentValueOrDefault("CompType", "#NONE");
            }

            compensation.Value = compType.TrimStart('#');
        }

        /// <summary>Whether the text holds a motion fold.</summary>
        public static bool StringHasMovementInlineform(string text)
        {
            return !string.IsNullOrEmpty(text) && SplitLines(text).Any(l => IsFoldStart(l) && MovementRegex.IsMatch(l));
        }

        /// <summary>
        /// The lines the logic form at the cursor is about: the start line of its top-level fold,
        /// the cursor line and the start line of the enclosing macro (step) fold.
        /// </summary>
        public static bool TryGetVwLineNumber(Module module, out int topLevelLine, out int cursorLine, out int makroLine, FoldModelFold fold = null)
        {
            cursorLine = module.LineCursorWasOnOpening;
            FoldModelFold top = fold ?? GetTopLevelFold(module, cursorLine);
            topLevelLine = top != null ? top.StartLine.LineNumber : cursorLine;
            makroLine = -1;
            if (top != null)
            {
                FoldModelFold step = module.FoldModel.TopLevelFolds.LastOrDefault(f => f.StartLine.LineNumber <= top.StartLine.LineNumber && Regex.IsMatch(f.StartLine.Text, @"%CSTEP\b", RegexOptions.IgnoreCase));
                makroLine = step != null ? step.StartLine.LineNumber : -1;
            }

            return top != null;
        }

        /// <summary>The logic type a provider variant names.</summary>
        public static LogicTypes ConvertToLogicType(this string variant)
        {
            return Functions.ConvertToLogicType(variant);
        }

        /// <summary>The translation key of the logic form a provider variant names.</summary>
        public static string GetTranslationKeyOfInlineForm(this string variant)
        {
            return Functions.GetTranslationKeyOfInlineForm(variant);
        }

        /// <summary>The text without empty lines.</summary>
        public static string RemoveEmptyLines(this string text)
        {
            return Functions.RemoveEmptyLines(text);
        }

        private static bool IsVariant(string ilfVariant, string expression, string variant)
        {
            return string.Equals(ilfVariant, variant, StringComparison.OrdinalIgnoreCase)
                || (!string.IsNullOrEmpty(expression) && Regex.IsMatch(expression, @"\b" + variant + @"\b", RegexOptions.IgnoreCase));
        }

        private static bool IsPtp(MovementTypes movementType)
        {
            return movementType.ToString().IndexOf("PTP", StringComparison.OrdinalIgnoreCase) >= 0;
        }

        private static string SpsVariant(string foldLine)
        {
            Match m = SpsRegex.Match(foldLine);
            return m.Success ? m.Groups["variant"].Value : string.Empty;
        }

        private static IEnumerable<string> SplitLines(string text)
        {
            return text.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);
        }

        private static bool IsFoldStart(string line)
        {
            return FoldStartRegex.IsMatch(line);
        }

        /// <summary>The start lines of the folds inside the first (outer) fold of the text.</summary>
        private static IEnumerable<string> ChildFoldLines(string foldText)
        {
            return SplitLines(foldText).Where(IsFoldStart).Skip(1);
        }

        private static bool IsInvalidSwitchPoint(string foldLine, MovementTypes movementType, int endVelocity)
        {
            if (!BsRegex.IsMatch(foldLine) || !Regex.IsMatch(foldLine, @"Schaltpkt:\s*\-?\d+"))
            {
                return false;
            }

            int value = Functions.GetSwitchPointValueFromParams(foldLine);
            if (IsPtp(movementType))
            {
                return value != 0;
            }

            return endVelocity == 0 && value > 0;
        }

        private static string SetSwitchPointsToZero(string foldText, MovementTypes movementType, int endVelocity)
        {
            return string.Join(Environment.NewLine, SplitLines(foldText).Select(l => IsInvalidSwitchPoint(l, movementType, endVelocity) ? Regex.Replace(l, @"Schaltpkt:\s*\-?\d+", "Schaltpkt: 0") : l));
        }
    }
}
