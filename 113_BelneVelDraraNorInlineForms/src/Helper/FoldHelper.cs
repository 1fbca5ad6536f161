/*
 * Finds the inline-form folds that a delete touches and the lines to delete, and places new fold
 * text as a child of a fold or as a new top-level fold. When asked to at construction, it walks
 * the module's top-level folds to build a lookup keyed by start line. It then parses each fold
 * start line in the selection, or in the fold at the cursor, into the selected-line list and a
 * per-line log dictionary. Parsing widens FirstLine and LastLine, and the delete-count and
 * start-line properties read those two values. The static helpers read point, step and trigger
 * indexes from fold parameter text for log output.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using BelneVel.VWCodeGenerator;
using BelneVel.Common.Technology.TechHandler2;
using BelneVel.Common.Technology.TechHandler2.FileWork;
using BelneVel.DraraNor.InlineForms.Configuration;
using BelneVel.DraraNor.InlineForms.Parser.Params;

namespace BelneVel.DraraNor.InlineForms.Helper
{
    public class FoldHelper
    {
        /// <summary>
        /// Module whose fold model, selection and cursor every instance method reads or changes.
        /// </summary>
        private readonly Module krlModule;
        /// <summary>
        /// Filled only by ParseLineAddtoListDict with one parsed parameter set per fold start line
        /// it accepts; CanDeleteBlock checks these entries.
        /// </summary>
        private readonly List<InlineFormParameters> lineList;
        /// <summary>
        /// Last fold start line found by GetStartline, returned again when no fold exists at
        /// FirstLine; it is 0 until a fold has been found.
        /// </summary>
        private int startLineNumber;
        
        public FoldHelper(Module module, VariableProvider variables, bool delOption = false)
        {
            Variables = variables;
            krlModule = module;
            OldLineDeleteDict = new Dictionary<string, string>();
            LineDeleteDict = new Dictionary<int, LogOutputLine>();
            lineList = new List<InlineFormParameters>();
            // With delOption set, the line list, FirstLine, LastLine and LineDeleteDict are filled
            // straight away from the current selection or cursor, so the delete properties can be
            // read right after construction.
            if (delOption)
            {
                CreateLineList();
            }
        }

        /// <summary>
        /// True when every collected line may be deleted, including when the list is empty.
        /// </summary>
        public bool CanDeleteBlock
        {
            get
            {
                // Both flags are reset on each read. The loop stops at the first item that is
                // refused, so the flags only reflect items up to that one.
                ContainsTrigger = false;
                ContainsExpert = false;
                foreach (InlineFormParameters item in GetSelectedLines)
                {
                    if (!CanDelete(item))
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public bool ContainsTrigger { get; set; }

        public bool ContainsExpert { get; set; }

        public int FirstLine { get; set; }

        /// <summary>
        /// Number of lines to delete, counted from GetStartline to the end of the fold containing
        /// LastLine, and widened for spline blocks and selections. FirstLine and LastLine must
        /// already be set, and a fold must exist at LastLine.
        /// </summary>
        public int GetDeleteCount
        {
            get
            {
                int parentStartLine = krlModule.FoldModel.GetFoldByLineNumber(LastLine).StartLine.LineNumber;
                int parentCount = krlModule.FoldModel.GetFoldByLineNumber(LastLine).Lines.Count();

                // With a selection that does not begin strictly inside a top-level fold, the end
                // of a spline block can take the place of the fold at LastLine as the end of the
                // range.
                if (krlModule.SelectionSpan.HasContent && !IsCursorOnChildPosition(krlModule.SelectionSpan.FirstLine))
                {
                    var endFold = IlfFunctions.GetSplineEndFold(krlModule, LastLine);

                    if (IlfFunctions.GetSplineBlockFold(krlModule, LastLine) != null && endFold != null)
                    {
                        // The spline end fold is used when its start line has the combined end
                        // marker, or when the selection stops before that fold begins.
                        if (Regex.IsMatch(endFold.StartLine.Text, @"%CENDSPLINE\s*,\s*%VEND", RegexOptions.IgnoreCase) || krlModule.SelectionSpan.LastLine < endFold.StartLine.LineNumber)
                        {
                            parentStartLine = endFold.StartLine.LineNumber;
                            parentCount = endFold.Lines.Count();
                        }
                    }
                }

                // Example: GetStartline 10, parent fold starting at 10 with 5 lines gives (10 -
                // 10) + 5 = 5.
                int deleteCount = (parentStartLine - GetStartline) + parentCount;

                // If the selection goes past the parent fold, the extra lines are added. With the
                // example above and a selection ending at 20: 0 + 5 + (20 - 15) + 1 = 11.
                if (parentStartLine + parentCount < krlModule.SelectionSpan.LastLine)
                {
                    deleteCount = (parentStartLine - GetStartline) + parentCount + (krlModule.SelectionSpan.LastLine - (parentStartLine + parentCount)) + 1;
                }

                // The count is never smaller than the line count of the fold at FirstLine.
                if (krlModule.FoldModel.GetFoldByLineNumber(FirstLine).Lines.Count() > deleteCount)
                {
                    deleteCount = krlModule.FoldModel.GetFoldByLineNumber(FirstLine).Lines.Count();
                }

                return deleteCount;
            }
        }

        public Dictionary<int, LogOutputLine> GetDictionary
        {
            get { return LineDeleteDict; }
        }

        public List<InlineFormParameters> GetSelectedLines
        {
            get { return lineList; }
        }

        /// <summary>
        /// Start line of the fold at FirstLine. A fold with empty text gives FirstLine itself. With
        /// no fold, the value cached by an earlier call is returned, or 0 if there was none.
        /// </summary>
        public int GetStartline
        {
            get
            {
                FoldModelFold currentFold = krlModule.FoldModel.GetFoldByLineNumber(FirstLine);

                if (currentFold != null)
                {
                    if (string.IsNullOrEmpty(currentFold.Text))
                    {
                        return FirstLine;
                    }

                    startLineNumber = currentFold.StartLine.LineNumber;
                }
                
                return startLineNumber;
            }
        }

        public int LastLine { get; set; }

        public Dictionary<string, string> OldLineDeleteDict { get; set; }

        public Dictionary<int, LogOutputLine> LineDeleteDict { get; set; }

        protected VariableProvider Variables { get; private set; }

        /// <summary>
        /// Passes the KRL text to the module's ReplaceCurrentFold with no checks of its own.
        /// </summary>
        public void ChangeFold(string krl)
        {
            krlModule.ReplaceCurrentFold(krl);
        }

        public FoldModelFold GetCurrentFold(int cursorPosition)
        {
            return krlModule.FoldModel.GetFoldByLineNumber(cursorPosition);
        }

        /// <summary>
        /// Returns the top-level fold whose range holds the cursor, counting its start line but not
        /// its end line.
        /// </summary>
        public FoldModelFold GetParentFoldOfCursorPosition(int cursorPosition)
        {
            foreach (FoldModelFold parentFold in krlModule.FoldModel.TopLevelFolds)
            {
                if (cursorPosition >= parentFold.StartLine.LineNumber && cursorPosition < parentFold.EndLine.LineNumber)
                {
                    return parentFold;
                }
                // The early return relies on TopLevelFolds being in ascending start-line order:
                // once a fold starts after the cursor, no later fold can contain it.
                if (cursorPosition < parentFold.StartLine.LineNumber)
                {
                    return null;
                }
            }

            return null;
        }

        /// <summary>
        /// Puts KRL text at or near the cursor and returns the new cursor line, which is also
        /// written to LineCursorIsOn. The cases are checked in a fixed order: no fold, empty line,
        /// open parent fold, then child fold.
        /// </summary>
        public int InsertAsChild(string krl, int cursorPosition, bool isCursorOnClosedFold, int insertLineOffset = 1)
        {
            // With no fold at the cursor, the text goes through ReplaceCurrentFold and the cursor
            // moves down by the offset.
            if (this.GetCurrentFold(cursorPosition) == null)
            {
                krlModule.ReplaceCurrentFold(krl);
                krlModule.LineCursorIsOn = cursorPosition + insertLineOffset;
                return krlModule.LineCursorIsOn;
            }

            // An empty line is filled by inserting at the cursor itself, and the cursor stays on
            // that line.
            if (string.IsNullOrEmpty(krlModule.GetLine(cursorPosition)))
            {
                krlModule.InsertLines(cursorPosition, krl);
                krlModule.LineCursorIsOn = cursorPosition;
                return krlModule.LineCursorIsOn;
            }

            // On an open top-level fold, an empty placeholder child at cursor + offset is
            // overwritten in place. Otherwise the text is inserted inside the parent.
            if (this.IsCursorOnParentFold(cursorPosition) && !isCursorOnClosedFold)
            {
                if (IsEmptyChild(cursorPosition + insertLineOffset))
                {
                    krlModule.ReplaceFoldAtLine(cursorPosition + insertLineOffset, krl);
                    krlModule.LineCursorIsOn = cursorPosition + insertLineOffset;
                    return krlModule.LineCursorIsOn;
                }

                // The offset is reduced before inserting. Offset 1 becomes 0, so the text goes in
                // at the cursor and the cursor moves to cursor + 1; offset 3 becomes 2, so the
                // text goes in at cursor + 2 and the cursor moves to cursor + 3.
                if (insertLineOffset > 1)
                {
                    insertLineOffset--;
                }
                else if (insertLineOffset <= 1)
                {
                    insertLineOffset = 0;
                }

                krlModule.InsertLines(cursorPosition + insertLineOffset, krl);
                krlModule.LineCursorIsOn = cursorPosition + insertLineOffset + 1;
                return krlModule.LineCursorIsOn;
            }

            // On a child fold, an empty placeholder child is overwritten in place. Any other child
            // gets the text after it, and the cursor moves to the line after the returned insert
            // position.
            if (this.IsCursorOnChildFold(cursorPosition))
            {
                if (this.IsEmptyChild(cursorPosition))
                {
                    krlModule.ReplaceFoldAtLine(cursorPosition, krl);
                    krlModule.LineCursorIsOn = cursorPosition;
                    return krlModule.LineCursorIsOn;
                }

                int insertedAtLine = krlModule.InsertLinesAfterCurrentFold(krl);
                krlModule.LineCursorIsOn = insertedAtLine + 1;
                return krlModule.LineCursorIsOn;
            }
            
            // If none of the cases apply, nothing is inserted and the current cursor line is
            // returned.
            return krlModule.LineCursorIsOn;
        }

        /// <summary>
        /// Inserts KRL text as a new top-level fold and returns the cursor line.
        /// </summary>
        public int InsertAsParent(string krl, int cursorPosition, bool isCursorOnClosedFold)
        {
            // On a closed fold, a spline block or spline end is skipped as a whole by inserting at
            // the spline end fold's end line. Any other fold gets the text after the current fold.
            if (isCursorOnClosedFold)
            {
                // The spline check uses the line the cursor was on when the form opened, not
                // cursorPosition.
                if (DecisionHelper.IsCursorOnSplineBlockOrEnd(krlModule, krlModule.LineCursorWasOnOpening))
                {
                    var splineEndFold = IlfFunctions.GetSplineEndFold(krlModule, krlModule.LineCursorWasOnOpening);
                    krlModule.InsertLines(splineEndFold.EndLine.LineNumber, krl);
                    krlModule.LineCursorIsOn = splineEndFold.EndLine.LineNumber + 1;
                    return krlModule.LineCursorIsOn;
                }

                int insertedAtLine = krlModule.InsertLinesAfterCurrentFold(krl);
                krlModule.LineCursorIsOn = insertedAtLine + 1;
                return krlModule.LineCursorIsOn;
            }

            // On an empty line the text goes in one line above, and the cursor is left unchanged.
            if (this.IsCursorOnEmptyLine(cursorPosition))
            {
                krlModule.InsertLines(cursorPosition - 1, krl);
                return krlModule.LineCursorIsOn;
            }

            krlModule.InsertLines(cursorPosition, krl);
            krlModule.LineCursorIsOn = cursorPosition + 1;
            return krlModule.LineCursorIsOn;
        }

        /// <summary>
        /// True when the fold at the cursor has a top-level fold as its parent. A fold must exist
        /// at that line, because Parent is read without a null check.
        /// </summary>
        public bool IsCursorOnChildFold(int cursorPosition)
        {
            FoldModelFold currentFold = this.GetCurrentFold(cursorPosition);

            if (currentFold.Parent != null && krlModule.FoldModel.TopLevelFolds.Contains(currentFold.Parent))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Unlike GetParentFoldOfCursorPosition, both bounds are strict, so a top-level fold's own
        /// start line does not count as a child position. It uses the same ascending-order early
        /// exit.
        /// </summary>
        public bool IsCursorOnChildPosition(int cursorPosition)
        {
            foreach (FoldModelFold parentFold in krlModule.FoldModel.TopLevelFolds)
            {
                if (cursorPosition > parentFold.StartLine.LineNumber && cursorPosition < parentFold.EndLine.LineNumber)
                {
                    return true;
                }
                if (cursorPosition < parentFold.StartLine.LineNumber)
                {
                    return false;
                }
            }

            return false;
        }

        public bool IsCursorOnEmptyLine(int cursurPosition)
        {
            if (string.IsNullOrEmpty(krlModule.GetLine(cursurPosition)))
            {
                return true;
            }

            return false;
        }

        public bool IsCursorOnOpenedParentFold(int cursorPosition)
        {
            FoldModelFold currentFold = this.GetCurrentFold(cursorPosition);

            if (currentFold == null)
            {
                return false;
            }

            // Needs both a top-level fold at the line and the module not reporting the cursor on a
            // closed fold.
            return krlModule.FoldModel.TopLevelFolds.Contains(currentFold) && !krlModule.IsCursorOnClosedFold;
        }

        /// <summary>
        /// True when the fold at the line is itself one of the top-level folds. No fold gives
        /// false.
        /// </summary>
        public bool IsCursorOnParentFold(int cursorPosition)
        {
            FoldModelFold currentFold = this.GetCurrentFold(cursorPosition);

            if (currentFold == null)
            {
                return false;
            }

            return krlModule.FoldModel.TopLevelFolds.Contains(currentFold);
        }

        /// <summary>
        ///     Checks whether a fold is acceptable to be overwritten.
        /// </summary>
        /// <param name="cursorPosition">Postion of the cursor, given in absolute line value.</param>
        /// <returns>Returns a bool value that indicates whether a fold is empty or not.</returns>
        public bool IsEmptyChild(int cursorPosition)
        {
            // The fold's start-line text is matched against the placeholder pattern. With no fold
            // the text stays empty and the result is false, as it is for a fold without a start
            // line.
            Regex emptyChildRegex = new Regex(@";FOLD\s*1:\s*;%{SEL*(1|2|3)*}\s*%MKUKATPVW");

            FoldModelFold currentFold = this.GetCurrentFold(cursorPosition);
            string currentLine = string.Empty;

            if (currentFold != null)
            {
                if (currentFold.StartLine == null)
                {
                    return false;
                }

                currentLine = currentFold.StartLine.Text;
            }

            if (emptyChildRegex.IsMatch(currentLine))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        ///     Checks whether a fold does not need its Select statement.
        /// </summary>
        /// <param name="cursorPosition">Position of the cursor.</param>
        /// <returns>Returns a bool value whether fold is hidden or not.</returns>
        public bool IsHiddenFold(int cursorPosition)
        {
            // With no fold at the line, the empty string is parsed in place of a start line. The
            // result is true whenever the parser yields no parameters.
            FoldModelFold currentFold = this.GetCurrentFold(cursorPosition);
            string currentLine = string.Empty;

            if (currentFold != null)
            {
                currentLine = currentFold.StartLine.Text;
            }

            FoldParams parser = new FoldParams();
            parser.Parse(currentLine);
            
            if (parser.Count == 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Picks which parameter keys hold the help point and target point from the movement type
        /// in "variant", then parses those keys. Both outputs stay -1 without a convertible
        /// variant, and a key that is missing leaves its output at -1.
        /// </summary>
        internal static void HelpPointIndex(FoldParams parser, out int helpPointIndex, out int targetPointIndex)
        {
            string helpPointIndexString = "-1";
            string targetPointIndexString = "-1";

            helpPointIndex = -1;
            targetPointIndex = -1;

            // For movement types not listed in the switch, the key strings stay "-1" and are still
            // looked up.
            if (parser.ContainsKey("variant") && Functions.CanConvertToMovementType(parser["variant"]))
            {
                switch (Functions.ConvertToMovementType(parser["variant"]))
                {
                    case MovementTypes.PTP:
                    case MovementTypes.KPTP:
                    case MovementTypes.LIN:
                    case MovementTypes.KLIN:
                    case MovementTypes.SPL:
                    case MovementTypes.SLIN:
                    case MovementTypes.SPTP:
                        helpPointIndexString = "20";
                        targetPointIndexString = "19";
                        break;
                    case MovementTypes.CIR:
                    case MovementTypes.KCIR:
                    case MovementTypes.SCIR:
                        helpPointIndexString = "19";
                        targetPointIndexString = "20";
                        break;
                    case MovementTypes.SUCHEN:
                        helpPointIndexString = "21";
                        targetPointIndexString = "20";
                        break;
                }

                // int.TryParse writes 0 on failure, so a key with non-numeric text gives 0 rather
                // than -1.
                if (parser.ContainsKey(helpPointIndexString))
                {
                    int.TryParse(parser[helpPointIndexString], out helpPointIndex);
                }

                if (parser.ContainsKey(targetPointIndexString))
                {
                    int.TryParse(parser[targetPointIndexString], out targetPointIndex);
                }
            }
        }

        /// <summary>
        /// Target point index of the movement fold found through LogicFoldInfo for the given logic
        /// object, or -1 when there is no such fold.
        /// </summary>
        internal static int GetPointIndexForSpsLog(BelneVel.DraraNor.InlineForms.Interfaces.ILogicBase parent)
        {
            BelneVel.DraraNor.InlineForms.Logic.LogicFoldInfo info = new BelneVel.DraraNor.InlineForms.Logic.LogicFoldInfo(parent);
            FoldModelFold movementFoldInput = info.LogicMovementFold;

            if (movementFoldInput == null)
            {
                return -1;
            }

            FoldParams parser = new FoldParams();
            parser.Parse(movementFoldInput.Text);

            int helpPointIndex, targetPointIndex;

            HelpPointIndex(parser, out helpPointIndex, out targetPointIndex);

            return targetPointIndex;
        }

        /// <summary>
        /// Same result as the overload above, but for a fold that is already known. A null fold
        /// gives -1.
        /// </summary>
        internal static int GetPointIndexForSpsLog(FoldModelFold movementFoldInput)
        {
            if (movementFoldInput == null)
            {
                return -1;
            }

            FoldParams parser = new FoldParams();
            parser.Parse(movementFoldInput.Text);

            int helpPointIndex, targetPointIndex;

            HelpPointIndex(parser, out helpPointIndex, out targetPointIndex);

            return targetPointIndex;
        }

        /// <summary>
        /// Both outputs are -1 when the fold is null. Otherwise pointIndex is the target point
        /// index and stepIndex comes from key "2" when that key exists.
        /// </summary>
        internal static void GetPointStepLineInfoForSpsLog(FoldModelFold movementFoldInput, out int pointIndex, out int stepIndex)
        {
            pointIndex = -1;
            stepIndex = -1;

            if (movementFoldInput != null)
            {
                FoldParams parser = new FoldParams();
                parser.Parse(movementFoldInput.Text);

                int helpPointIndex;

                HelpPointIndex(parser, out helpPointIndex, out pointIndex);

                if (parser.ContainsKey("2"))
                {
                    int.TryParse(parser["2"], out stepIndex);
                }
            }
        }

        /// <summary>
        /// Step index from key "2" of the movement fold that LogicFoldInfo finds. The result is -1
        /// only when there is no fold, and 0 when the value does not parse.
        /// </summary>
        internal static int GetStepIndexForSpsLog(BelneVel.DraraNor.InlineForms.Interfaces.ILogicBase parent)
        {
            BelneVel.DraraNor.InlineForms.Logic.LogicFoldInfo info = new BelneVel.DraraNor.InlineForms.Logic.LogicFoldInfo(parent);
            FoldModelFold movementFoldInput = info.LogicMovementFold;

            if (movementFoldInput == null)
            {
                return -1;
            }

            FoldParams parser = new FoldParams();
            parser.Parse(movementFoldInput.Text);

            int index;

            // The key is read without a ContainsKey check, unlike GetStepIndex(FoldModelFold).
            int.TryParse(parser["2"], out index);

            return index;
        }

        /// <summary>
        /// Step index from key "2" of the fold's text. It is -1 for a null fold or a missing key,
        /// and 0 for a value that is present but not a number.
        /// </summary>
        internal static int GetStepIndex(FoldModelFold movementFoldInput)
        {
            if (movementFoldInput == null)
            {
                return -1;
            }

            var parser = new FoldParams();
            parser.Parse(movementFoldInput.Text);

            var index = -1;
            if (parser.ContainsKey("2"))
            {
                int.TryParse(parser["2"], out index);
            }

            return index;
        }

        /// <summary>
        /// Checks the fold for macro trigger index.
        /// </summary>
        internal static bool GetMacroTriggerIndex(string foldInput, out int triggerIndex)
        {
            triggerIndex = -1;

            // The quick substring test skips the regex for text without the trigger marker. The
            // result is false and the index -1.
            if (foldInput.IndexOf("VTRIGGER", StringComparison.InvariantCultureIgnoreCase) < 0)
            {
                return false;
            }

            // Only one digit is captured after "Trigger", so trigger numbers from 0 to 9 are read.
            var triggerRegex = new Regex(@"Trigger\s*(?<TriggerNo>\d)\s*:\s*Wenn\s+[^d]*dann\s*[^;]*", RegexOptions.IgnoreCase | RegexOptions.Compiled);
            var match = triggerRegex.Match(foldInput);

            if (match.Success && match.Groups["TriggerNo"].Success)
            {
                triggerIndex = Functions.ConvertToInt(match.Groups["TriggerNo"].Value);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Step index from key "2" of raw fold text. A value that does not parse gives 0.
        /// </summary>
        internal static int GetStepIndex(string stepFold)
        {
            FoldParams parser = new FoldParams();
            parser.Parse(stepFold);

            int index;

            int.TryParse(parser["2"], out index);

            return index;
        }

        /// <summary>
        /// A parameter set can be deleted only if it has both "variant" and "command". Trigger
        /// variants and user/expert commands are refused and flagged, and control commands are
        /// refused only while the program is selected.
        /// </summary>
        private bool CanDelete(InlineFormParameters parameters)
        {
            if (parameters.ContainsKey("variant") && parameters.ContainsKey("command"))
            {
                if (parameters["variant"].ToUpper() == "TRIGGER")
                {
                    ContainsTrigger = true;
                    return false;
                }

                if ((parameters["command"].ToUpper() == "CONTROL") && krlModule.IsProgramSelected)
                {
                    return false;
                }

                if (parameters["command"].ToUpper() == "USER" && (parameters["variant"].ToUpper() == "EXPERT"))
                {
                    ContainsExpert = true;
                    return false;
                }

                return true;
            }

            // Parameter sets without the two keys are never deletable.
            return false;
        }

        /// <summary>
        /// Fills the line list and the delete dictionary from the selection if there is one, and
        /// otherwise from the fold at the cursor.
        /// </summary>
        private void CreateLineList()
        {
            // Starts at -1 so the first top-level fold gets index 0.
            var topLevelFoldCounter = -1;
            // Running count of top-level movement and spline folds. Each entry stores the count up
            // to and including its own fold, so the first such fold gets 1.
            var triggerParentLineNumber = 0;
            var logInfoDictionary = new Dictionary<int, LogInfo>();

            // The module type decides whether trigger indexes are read from macro folds and
            // whether step indexes are read for sub modules.
            var moduletype = BelneVel.VWCodeGenerator.Functions.GetVWType(krlModule.FileName);
            var foldTriggerNumber = -1;

            foreach (var foldModel in krlModule.FoldModel.TopLevelFolds)
            {
                var logInfo = new LogInfo();

                int triggerIndex;

                // In a macro module the last trigger index found carries forward to every
                // following top-level fold until another trigger fold replaces it.
                if (moduletype == BelneVel.VWCodeGenerator.Functions.KnownTypes.ModuleMacro && GetMacroTriggerIndex(foldModel.StartLine.Text, out triggerIndex))
                {
                    foldTriggerNumber = triggerIndex;
                }

                logInfo.triggerIndex = foldTriggerNumber;

                var parser = new FoldParams();
                parser.Parse(foldModel.StartLine.Text);
                // This test compares the result of Functions.ContainsParamsString against the
                // listed provider names; only a match raises the movement count.
                if (parser.ContainsKey("IlfProvider") && Functions.ContainsParamsString(parser["IlfProvider"], "vwbasis.move8", "vwbasis.suchen8", "vwbasis.spline", "vwbasis.endspline"))
                {
                    triggerParentLineNumber++;
                }

                topLevelFoldCounter++;

                logInfo.topLevelFoldIndex = topLevelFoldCounter;
                logInfo.topLevelParentLineNumber = triggerParentLineNumber;

                // Each direct child and the top-level fold itself share one LogInfo under their
                // start line numbers. Dictionary.Add throws if two folds share a start line.
                foreach (var fold in foldModel.DirectChildFolds)
                {
                    logInfoDictionary.Add(fold.StartLine.LineNumber, logInfo);
                }

                logInfoDictionary.Add(foldModel.StartLine.LineNumber, logInfo);
            }

            // Selection path: the range runs from the selection's first line to its last line,
            // extended to the end of the spline block when needed.
            if (krlModule.SelectionSpan.HasContent)
            {
                int Last = krlModule.SelectionSpan.LastLine;
                bool isInsideSplineBlock = false;
                var foldModelProvider = krlModule.FoldModel.GetFoldByLineNumber(Last);

                if (foldModelProvider != null && !foldModelProvider.IsHiddenFold)
                {
                    var foldModelParams = new FoldParams();
                    foldModelParams.ParseCurrentLine(foldModelProvider.Text);
                    // An "attrib" value containing L marks the fold at the selection end as part
                    // of a spline block. Hidden folds or lines with no fold use DecisionHelper
                    // instead.
                    if (foldModelParams.Count > 0 && foldModelParams["attrib"].ToUpper().Contains("L"))
                    {
                        isInsideSplineBlock = true;
                    }
                }
                else
                {
                    isInsideSplineBlock = DecisionHelper.IsInsideSplineBlock(krlModule, Last);
                }

                if (isInsideSplineBlock)
                {
                    var fold = krlModule.FoldModel.GetFoldByLineNumber(krlModule.SelectionSpan.LastLine);
                    var foldEnde = IlfFunctions.GetSplineEndFold(krlModule, krlModule.SelectionSpan.LastLine);

                    // The range is extended to the spline end fold's end line only when the last
                    // line is within a fold matching "splineblock" and the selection starts at or
                    // before that fold.
                    if (Regex.IsMatch(fold.Text, "splineblock".ToLower(), RegexOptions.IgnoreCase) && fold.EndLine.LineNumber >= Last && krlModule.SelectionSpan.FirstLine <= fold.StartLine.LineNumber)
                    {
                        Last = foldEnde.EndLine.LineNumber;
                    }
                }
                
                // Every line in the range is checked, but only visible, non-placeholder fold start
                // lines are kept.
                for (int i = krlModule.SelectionSpan.FirstLine; i <= Last; i++)
                {
                    ParseLineAddtoListDict(i, logInfoDictionary, moduletype);
                }
            }
            else
            {
                // Cursor path: the range covers the fold at the cursor from its start line to its
                // end line.
                var current = krlModule.FoldModel.GetFoldByLineNumber(krlModule.LineCursorIsOn);
                bool isInsideSplineBlock = false;
                
                if (current != null)
                {
                    var foldModelParams = new FoldParams();
                    foldModelParams.ParseCurrentLine(current.Text);
                    if (foldModelParams.Count > 0 && foldModelParams["attrib"].ToUpper().Contains("L"))
                    {
                        isInsideSplineBlock = true;
                    }
                }

                var foldModelProvider = krlModule.FoldModel.GetFoldByLineNumber(krlModule.LineCursorIsOn);
                if (foldModelProvider != null)
                {
                    int endlinenr = foldModelProvider.EndLine.LineNumber;

                    if (isInsideSplineBlock)
                    {
                        var splineBlockFold = IlfFunctions.GetSplineBlockFold(krlModule, krlModule.LineCursorIsOn);
                        var splineEndFold = IlfFunctions.GetSplineEndFold(krlModule, krlModule.LineCursorIsOn);
                        if (splineBlockFold != null && splineEndFold != null)
                        {
                            // When the cursor is on the start of the spline block or the spline
                            // end, the whole block through the end fold's last line is collected.
                            if (splineEndFold.StartLine.LineNumber == krlModule.LineCursorIsOn || splineBlockFold.StartLine.LineNumber == krlModule.LineCursorIsOn) 
                            {
                                endlinenr = splineEndFold.EndLine.LineNumber;
                            }
                        }

                    }

                    for (int i = krlModule.FoldModel.GetFoldByLineNumber(krlModule.LineCursorIsOn).StartLine.LineNumber; i <= endlinenr; i++)
                    {
                        ParseLineAddtoListDict(i, logInfoDictionary, moduletype);
                    }
                }
            }
        }

        /// <summary>
        /// Parses one line into the line list and LineDeleteDict if it starts a fold that is
        /// neither an empty placeholder nor hidden. It also widens FirstLine and LastLine.
        /// </summary>
        private void ParseLineAddtoListDict(int line, Dictionary<int, LogInfo> logInfoDictionary, BelneVel.VWCodeGenerator.Functions.KnownTypes moduleType)
        {
            string cleanedLine = krlModule.GetLine(line).Trim();

            Regex regex = new Regex(@";\s*FOLD\s*");
            if (regex.IsMatch(cleanedLine) && !IsEmptyChild(line) && !IsHiddenFold(line))
            {
                int stepParentNumber = -1;
                int pointParentNumber = -1;
                int triggerParentLine = -1;
                int topLevelFoldIndex = 0;
                string ilfProvider = "unknown";
                int triggerParentLineNumber = 0;

                var parser = new FoldParams();
                parser.ParseCurrentLine(cleanedLine);

                if (parser.Count > 0)
                {
                    ilfProvider = parser["ilfProvider"];
                }

                var currentFold = krlModule.FoldModel.GetFoldByLineNumber(line);

                // Folds without P in "attrib" take their point index from the parent fold's
                // parameters, and in sub modules their step index as well. Such a fold must have a
                // parent.
                if (parser.Count > 0 && !parser["attrib"].Contains('P'))
                {
                    var foldStepParent = currentFold.Parent;
                    var foldStepParser = new FoldParams();
                    foldStepParser.ParseCurrentLine(foldStepParent.Text);

                    int helpPointIndex;

                    HelpPointIndex(foldStepParser, out helpPointIndex, out pointParentNumber);

                    if (moduleType == BelneVel.VWCodeGenerator.Functions.KnownTypes.ModuleSub)
                    {
                        stepParentNumber = GetStepIndex(foldStepParent);
                    }
                }
                else
                {
                    if (moduleType == BelneVel.VWCodeGenerator.Functions.KnownTypes.ModuleSub)
                    {
                        stepParentNumber = GetStepIndex(currentFold.Parent);
                    }
                }

                // FirstLine of 0 counts as unset, so the first line accepted replaces it and later
                // lines can only lower it.
                if (FirstLine >= line || FirstLine == 0)
                {
                    FirstLine = line;
                }

                if (LastLine <= line)
                {
                    LastLine = line;
                }

                // LastLine is pushed out to the fold's end line, so a whole fold is covered even
                // when only its start line is in range.
                int nextLine = currentFold.EndLine.LineNumber;

                if (LastLine <= nextLine)
                {
                    LastLine = nextLine;
                }

                LogOutputLine parameters = new LogOutputLine();

                if (parser.Count > 0)
                {
                    LogInfo info;

                    // Child folds with a parent point or step index get their own line number as
                    // ChildAsParentLineNumber and the movement count as NoMovementLineNumber.
                    // Other folds get the movement count and the top-level fold index in those
                    // fields.
                    if (pointParentNumber > 0 || stepParentNumber > 0)
                    {
                        if (logInfoDictionary.ContainsKey(line) && logInfoDictionary.TryGetValue(line, out info))
                        {
                            triggerParentLineNumber = info.topLevelParentLineNumber;
                            triggerParentLine = info.triggerIndex;
                        }

                        parameters.ParentPointIndex = pointParentNumber;
                        parameters.ChildAsParentLineNumber = line;
                        parameters.NoMovementLineNumber = triggerParentLineNumber;
                        parameters.ParentTriggerIndex = triggerParentLine;
                        parameters.ParentStepIndex = stepParentNumber;
                        parameters.IlfProvider = ilfProvider;
                    }
                    else
                    {
                        if (logInfoDictionary.ContainsKey(line) && logInfoDictionary.TryGetValue(line, out info))
                        {
                            topLevelFoldIndex = info.topLevelFoldIndex;
                            triggerParentLineNumber = info.topLevelParentLineNumber;
                            triggerParentLine = info.triggerIndex;
                        }

                        parameters.ParentPointIndex = pointParentNumber;
                        parameters.ChildAsParentLineNumber = triggerParentLineNumber;
                        parameters.NoMovementLineNumber = topLevelFoldIndex;
                        parameters.ParentTriggerIndex = triggerParentLine;
                        parameters.ParentStepIndex = stepParentNumber;
                        parameters.IlfProvider = ilfProvider;
                    }
                    
                    // The parameter set is added even when no expression text is found below, so
                    // the line list can hold entries that LineDeleteDict lacks.
                    lineList.Add(parser);

                    int helpPointIndex, targetPointIndex;
                    string text = string.Empty;
                    
                    HelpPointIndex(parser, out helpPointIndex, out targetPointIndex);

                    // Text is chosen in order, with each later rule overriding the earlier ones:
                    // "fold" for P folds, else key "2"; then "fold" whenever key "1" exists; then
                    // point suffixes for P folds.
                    if (parser["attrib"].Contains('P'))
                    {
                        text = parser["fold"];
                    }
                    else if (parser.ContainsKey("2"))
                    {
                        text = parser["2"];
                    }

                    if (parser.ContainsKey("1"))
                    {
                        text = parser["fold"];
                    }

                    // Example: a P fold with "fold" value X, target 5 and no help point gives
                    // X<pointNumber>5. With help point 7 as well, the next rule gives
                    // X<pointNumber>5<pointNumber>7.
                    if (parser["attrib"].Contains('P') && targetPointIndex >= 0 && helpPointIndex < 0)
                    {
                        text = parser["fold"] + "<pointNumber>" + targetPointIndex;
                    }

                    if (parser["attrib"].Contains('P') && targetPointIndex >= 0 && helpPointIndex >= 0)
                    {
                        text = parser["fold"] + "<pointNumber>" + targetPointIndex + "<pointNumber>" + helpPointIndex;
                    }

                    // Lines that end with empty text are left out of the dictionary.
                    // Dictionary.Add throws if the same line is parsed twice on one instance.
                    if (!string.IsNullOrEmpty(text))
                    {
                        parameters.Expression = text;
                        LineDeleteDict.Add(line, parameters);
                    }
                }
            }
        }
    }
}
