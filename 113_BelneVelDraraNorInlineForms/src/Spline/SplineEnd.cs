/*
 * Implements the inline form for the end point of a spline block. It decides whether the form may
 * open, builds the END fold text, and writes edited or pasted KRL back into the module. The copy
 * and insert paths both pass the fold text through GetFoldAfterInsertOfWaitCommand, which zeroes
 * the approximation distance when a wait command is among the children. They then generate KRL
 * from that text and replace the top-level fold. WriteKrl replaces the spline end fold and then
 * calls SetVeValueIfChanged, which copies the genau field into the parent parameter's APO_DIST and
 * ve variables.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using BelneVel.Common.Technology.TechHandler2;
using BelneVel.Common.Technology.TechHandler2.FileWork;
using BelneVel.DraraNor.InlineForms.Helper;

namespace BelneVel.DraraNor.InlineForms.Spline
{
    public class SplineEnd: SplineSpl
    {
        public override string GetConfigurationName => "SplineEnd";

        /// <summary>
        /// Touch-up of the end point is passed straight on to the TouchUp handler.
        /// </summary>
        internal override void OnTouchUpEndPoint(object[] args)
        {
            TouchUp.OnTouchUpEndPoint(args);
        }

        /// <summary>
        /// The checks run in order and the method stops at the first failure. Only the PLC command
        /// limit check shows a message in this method; the DecisionHelper checks receive Messages
        /// themselves.
        /// </summary>
        protected override bool CanOpenInlineForm()
        {
            if (DecisionHelper.IsCursorBeforeFolgeStart(Module, Messages))
                return false;
            if (DecisionHelper.IsOutsideSplineBlock(Module, Messages))
                return false;
            // Opening is refused when DecisionHelper reports that an end is already available.
            if (DecisionHelper.IsEndSplAvailable(Module, Messages))
                return false;
            if (!DecisionHelper.InsertEndSplAtPositionAllowed(Module, Messages))
                return false;
            if (!IlfFunctions.CanPlcCommandBeAdded(Variables))
            {
                Messages.ShowMessageFromModule("TPVW", "VwInlineForms#MaxSpotPLCCommandsReached");
                return false;
            }
            return true;
        }

        protected override HandleChildChanged CopySPSChilds(FoldParamsParser parameters)
        {
            // Both checks must pass before anything is read or changed; otherwise Failed is
            // returned and the module is left as it was.
            if (!IlfService.IsBlockFinished)
                return HandleChildChanged.Failed;
            if (!IlfService.CanPasteBlock)
                return HandleChildChanged.Failed;
            InitializeByCopy(parameters);
            // The cursor line is saved here so it can be restored after the fold is replaced.
            var lineNumberToSelect = Module.LineCursorIsOn;
            // The target fold comes from the FoldLineNumber parameter, parsed with the invariant
            // culture. A non-numeric value makes int.Parse throw rather than return Failed.
            var fold = Module.FoldModel.GetFoldByLineNumber(
                int.Parse(parameters["FoldLineNumber"], CultureInfo.InvariantCulture));
            if (fold == null)
                return HandleChildChanged.Failed;
            var currentFoldText = GetFoldWithCopiedSPS(fold);
            // A missing trigger parameter yields 0, so only an explicit -1 can lead to the
            // free-variable step below.
            var triggerNumber = parameters.ContainsKey(InlineFormBehavior.TriggerParameterName)
                ? int.Parse(parameters[InlineFormBehavior.TriggerParameterName]) : 0;
            var foldText = GetFoldAfterInsertOfWaitCommand(currentFoldText);
            string inlineFormText;
            var triggerText = "";
            var krlRepresentationOfTrigger = GenerateSplineMovementInlineformFromString(foldText.Trim(), out triggerText,
                out inlineFormText);
            // A trigger of -1 that still produced trigger text needs a fresh SPS variable, so the
            // next free one is reserved.
            if (parameters.ContainsKey(InlineFormBehavior.TriggerParameterName) && triggerNumber == -1 &&
                !string.IsNullOrEmpty(triggerText))
                SetNextSPSFreeVariable();
            // The top-level fold is found from the line the cursor was on when the form opened.
            // InsertNewSPSChild uses the current line instead.
            var toplevelfold = IlfFunctions.GetTopLevelFold(Module, Module.LineCursorWasOnOpening);
            var startLine = toplevelfold.StartLine.LineNumber;
            Module.ReplaceFoldAtLine(startLine, krlRepresentationOfTrigger);
            //Set Cursor to insert position
            Module.LineCursorIsOn = lineNumberToSelect;
            return HandleChildChanged.Succeeded;
        }

        /// <summary>
        /// Returns an empty string for UserCreation. For double click, Klebefunktion and clipboard
        /// insert, the header is rebuilt from the current fields and the existing end fold's inner
        /// text is kept. For every other action, the body comes from the paste buffer.
        /// </summary>
        protected override string GetFold(string buffer = null)
        {
            var builder = new StringBuilder();
            if (OpenReason.OpenAction != OpenActions.UserCreation)
            {
                var fold = IlfFunctions.GetSplineEndFold(Module, Module.LineCursorIsOn);
                if ((OpenReason.OpenAction == OpenActions.UserDoubleClick) ||
                    (OpenReason.OpenAction == OpenActions.UserKlebefunktion) ||
                    (OpenReason.OpenAction == OpenActions.UserClipboardInsert))
                {
                    // The header puts MovementType after END, then the fold string, then the
                    // parameter list tagged with ENDSPLINE, the movement type and its parameter
                    // number. The point, trigger and act-point extensions follow.
                    builder.AppendLine($";FOLD END{MovementType} {Fields.GetFoldString};%{{P}}%MKUKATPVW,%C{"endspline".ToUpper()},%V{MovementType},%P 1:{MovementTypeToParameterNumber(MovementType)}, {Fields.GetParamsString}{InlineFormBehavior.GetPointAndTriggerParameter()}{GetActPointExtension()}");
                    builder.AppendLine(fold.InnerText);
                    builder.AppendLine(";ENDFOLD");
                }
                else
                {
                    var saveOldBlock = Functions.ReadBlockInsertMode();
                    var currentFold = IlfFunctions.GetCurrentFoldFromPasteBuffer(Parameters, buffer);
                    var childs = currentFold.DirectChildFolds.ToArray();
                    builder.AppendLine($";FOLD END{MovementType} {Fields.GetFoldString};%{{P}}%MKUKATPVW,%C{"endspline".ToUpper()},%V{MovementType},%P 1:{MovementTypeToParameterNumber(MovementType)}, {Fields.GetParamsString}{InlineFormBehavior.GetPointAndTriggerParameter()}{GetActPointExtension()}");
                    // Child folds from the paste buffer are written only when block insert mode is
                    // on; otherwise the fold is emitted with no body.
                    if (saveOldBlock)
                        foreach (FoldModelFold child in childs)
                            builder.AppendLine(child.Text);
                    builder.AppendLine(";ENDFOLD");
                }
            }

            return builder.ToString();
        }

        /// <summary>
        /// Follows the same path as CopySPSChilds, with three differences. It builds the fold from
        /// GetFold without a buffer. It locates the top-level fold from the current cursor line. It
        /// writes the trigger text back through ChangeTriggerContent before the replace.
        /// </summary>
        protected override HandleChildChanged InsertNewSPSChild(FoldParamsParser parameters)
        {
            var lineNumberToSelect = Module.LineCursorIsOn;
            InitializeByCopy(parameters);
            // The trigger number is parsed only when the trigger parameter is present.
            var triggerNumber = parameters.ContainsKey(InlineFormBehavior.TriggerParameterName)
                ? int.Parse(parameters[InlineFormBehavior.TriggerParameterName]) : 0;
            var currentFoldText = GetFold();

            var foldText = GetFoldAfterInsertOfWaitCommand(currentFoldText);
            string inlineFormText;
            var triggerText = "";
            var krlRepresentationOfTrigger = GenerateSplineMovementInlineformFromString(foldText.Trim(), out triggerText,
                out inlineFormText);
            if (parameters.ContainsKey(InlineFormBehavior.TriggerParameterName) && triggerNumber == -1 &&
                !string.IsNullOrEmpty(triggerText))
                SetNextSPSFreeVariable();
            var toplevelfold = IlfFunctions.GetTopLevelFold(Module, Module.LineCursorIsOn);
            var startLine = toplevelfold.StartLine.LineNumber;
            ChangeTriggerContent(triggerText);
            Module.ReplaceFoldAtLine(startLine, krlRepresentationOfTrigger);
            Module.LineCursorIsOn = lineNumberToSelect;
            return HandleChildChanged.Succeeded;
        }

        protected override void MapParameters(InlineFormParameters parameters)
        {
            base.MapParameters(parameters);
            // The orientation type is forced to Standard only when block inline form parameters
            // exist.
            if (BlockInlineFormParameters == null)
                return;
            //Set other ORI-Type
            Parameters.AddOrChange("orityp", "Standard");
        }

        protected override void WriteKrl(string krl)
        {
            // The next free variable is reserved before writing, whatever the open action.
            SetNextFreeVariable();

            if (OpenReason.OpenAction == OpenActions.UserClipboardInsert)
            {
                // A clipboard insert hands the KRL to the block change logic and does not replace
                // the end fold here.
                DoBlockChangeBySplineMotion(krl);
            }
            else
            {
                // For double click, Klebefunktion and clipboard insert, the lookup uses the
                // opening cursor line, so the fold replaced is the one the form was opened on.
                var lineNumberToBeSelected = IlfFunctions.GetSplineEndFold(Module, GetCursorLineNumber()).StartLine
                    .LineNumber;
                //delete old fold
                Module.ReplaceFoldAtLine(lineNumberToBeSelected, krl);
            
                //Set Cursor
                Module.LineCursorIsOn = lineNumberToBeSelected;

                // during Klebefunktion we select the newly added instruction afterwards
                if (OpenReason.OpenAction == OpenActions.UserKlebefunktion && Module.IsProgramSelected)
                    Module.SelectLine(lineNumberToBeSelected);
            }

            //Set if value of ve changed
            SetVeValueIfChanged();
        }

        protected override string GetMotionTypeLabel => "END";

        private int GetCursorLineNumber()
        {
            return
                (OpenReason.OpenAction == OpenActions.UserKlebefunktion ||
                 OpenReason.OpenAction == OpenActions.UserDoubleClick ||
                 OpenReason.OpenAction == OpenActions.UserClipboardInsert)
                    ? Module.LineCursorWasOnOpening
                    : Module.LineCursorIsOn;
        }

        private void SetVeValueIfChanged()
        {
            //Set field variables when ve value changed or end motion is builded with user dialog
            //Notic for dialog: HandleChildChanged don't called in dialogs with input and selection for fields
            var changedIlfValues = InlineFormGenerator.GetChangedValues();
            // Runs when the genau field changed in the form, or always for Klebefunktion. Both
            // parent variables get the same value, so genau 20 sets APO_DIST and ve to 20.
            if ((changedIlfValues != null && changedIlfValues.ContainsKey("genau")) ||
                OpenReason.OpenAction == OpenActions.UserKlebefunktion)
            {
                var genauValue = GetIntFieldValue("genau");
                Variables.SetVariable($"{ParentSParamName}.APO_DIST", genauValue);
                Variables.SetVariable($"{ParentSParamName}.ve", genauValue);
            }
        }

        /// <summary>
        /// Returns foldText unchanged unless Parameters holds a ve or genau value above 0 and the
        /// fold contains a wait command child. A value that fails to parse counts as 0.
        /// </summary>
        private string GetFoldAfterInsertOfWaitCommand(string foldText)
        {
            if (Parameters != null)
            {
                if (Parameters.ContainsKey("ve") || Parameters.ContainsKey("genau"))
                {
                    var veValue = 0;
                    var genauValue = 0;
                    if (Parameters.ContainsKey("ve"))
                        int.TryParse(Parameters["ve"], out veValue);
                    if (Parameters.ContainsKey("genau"))
                        int.TryParse(Parameters["genau"], out genauValue);

                    if (veValue > 0 || genauValue > 0)
                    {
                        //If there is a wait command then remove this wait command and insert the wait command as ve or genau condition in the aux movement.
                        var waitsCommandExist = IlfFunctions.ExistAnyWaitCommandAsChild(foldText);
                        
                        if (!string.IsNullOrEmpty(waitsCommandExist))
                        {
                            // The patterns are case-sensitive and also consume trailing
                            // whitespace, so "VE = 50 " becomes "VE=0". Every match in the fold is
                            // replaced, not just the first.
                            var regexVe = new Regex(@"VE\s*=\s*\-?\d+\s*");
                            var regexGenau = new Regex(@"Genau\s*=\s*\-?\d+\s*");

                            foldText = regexVe.Replace(foldText, "VE=0");
                            foldText = regexGenau.Replace(foldText, "Genau=0");

                            string changeType;
                            string changeValue;
                            // VE=0 is present after the replacement whenever any VE assignment
                            // matched; the log then records the ve value, otherwise the genau
                            // value. Both branches zero the same two parent variables. Example: ve
                            // 50 gives changeType (VE=0) and changeValue (VE=50).
                            if (foldText.Contains("VE=0"))
                            {
                                changeType = "(VE=0)";
                                changeValue = $"(VE={veValue})";
                                Variables.SetVariable($"{ParentSParamName}.APO_DIST", 0);
                                Variables.SetVariable($"{ParentSParamName}.ve", 0);
                            }
                            else
                            {
                                changeType = "(Genau=0)";
                                changeValue = $"(Genau={genauValue})";
                                Variables.SetVariable($"{ParentSParamName}.APO_DIST", 0);
                                Variables.SetVariable($"{ParentSParamName}.ve", 0);
                            }

                            // The change is logged against the top-level line number, and the user
                            // is told that the approximation distance was set to zero.
                            var topLineNumber = IlfFunctions.GetTopLevelLineNumber(Module);
                            MessageHelper.LogChangeCommand(Module.FileName, MovementType.ToString(), topLineNumber,
                                changeType, changeValue);
                            Messages.ShowMessageFromModule("TPVW", "VwInlineForms#ChangeApproximationDistanceToNull");

                            // The first top-level fold of the rewritten text gives the start line
                            // used when correcting BS switch points that are invalid at a distance
                            // of 0.
                            var modelEndFold = IlfFunctions.ConvertStringToFoldModel(foldText).TopLevelFolds[0];
                            if (IlfFunctions.ChildsContainInvalidBsSwitchPointValue(foldText, MovementType, 0))
                                foldText = IlfFunctions.ChangeBsSwitchPointValues(foldText, modelEndFold.StartLine.LineNumber,
                                    MovementType, Module, Messages, InlineFormBehavior.PointName.GetName,
                                    MessageHelper);
                        }
                    }
                }
            }
            return foldText;
        }
    }
}
