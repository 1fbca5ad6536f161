/*
 * Handles the inline form for a macro step. Before opening, it checks that the cursor is at a
 * valid position. On commit, it writes the KRL text into the module as a fold, and the reason the
 * form was opened decides how. Change rewrites the existing fold. Paste inserts the fold at the
 * current cursor. Any other reason inserts it as a new step child only if the cursor sat on a
 * suitable fold when the form opened. Each path that writes also logs the action with the step
 * index. Closing defers to the base class check.
 */
using BelneVel.Common.Technology.TechHandler2;
using BelneVel.DraraNor.InlineForms.Helper;
using BelneVel.DraraNor.InlineForms.Interfaces;
using BelneVel.DraraNor.InlineForms.Parser.Params;
using System.Collections.Generic;

namespace BelneVel.DraraNor.InlineForms.Logic.Behavior
{
    public class MakroStepBehavior : LogicBehaviorBase, ISpsBehaviorBase
    {
        public MakroStepBehavior(ILogicBase parentbase)
        {
            Parent = parentbase;
        }

        /// <summary>
        /// Only a paste suppresses notifying the parent; every other open reason returns true.
        /// </summary>
        public bool NotfiyParentOnChange
        {
            get
            {
                if (Parent.OpenReason.OpenAction == OpenActions.Paste)
                {
                    return false;
                }
                return true;
            }
        }

        public string AttributeKey => "SE";

        public void WriteKrl(string krl)
        {
            FoldHelper foldhelper = new FoldHelper(Parent.Module, Parent.Variables, false);

            FoldParams foldparms = new FoldParams();
            foldparms.Parse(krl);

            // The program name comes from the fold parameter under key "2". It is used only in the
            // paste and insert log messages.
            string prgName = ((Dictionary<string, string>)foldparms)["2"];

            IlfFunctions.TryGetVwLineNumber(Parent.Module, out int spsStart, out int spsCursorLine, out int makroStart, null);

            int step = FoldHelper.GetStepIndexForSpsLog(Parent);

            if (Parent.OpenReason.OpenAction == OpenActions.Change)
            {
                foldhelper.ChangeFold(krl);

                Parent.MessageHelper.LogChangeMacroStepCommand(Parent.Module.FileName, step, Parent.Expression, Parent.IlfGenerator.GetExpressionCode(Parent.IlfGenerator.FieldList));
            }
            else if (Parent.OpenReason.OpenAction == OpenActions.Paste)
            {
                // A finished block takes the fold as a sibling at the live cursor; an unfinished
                // one collects it through the service instead.
                if (Parent.IlfService.IsBlockFinished)
                {
                    foldhelper.InsertAsChild(krl, Parent.Module.LineCursorIsOn, Parent.Module.IsCursorOnClosedFold, VwKrlConstants.FoldAttribute.Siblings);
                }
                else
                {
                    Parent.IlfService.AddFold(krl);
                }

                Parent.MessageHelper.LogPasteMacroStep(Parent.Module.FileName, step, prgName);
            }
            else
            {
                // This uses the cursor position captured when the form opened, not the current
                // one. Since && binds tighter than ||, the test reads "opened parent fold, or
                // child fold". If neither holds, nothing is written and nothing is logged.
                if (foldhelper.IsCursorOnParentFold(Parent.Module.LineCursorWasOnOpening) && !Parent.Module.CursorWasOnClosedFoldOnOpening || foldhelper.IsCursorOnChildFold(Parent.Module.LineCursorWasOnOpening))
                {
                    foldhelper.InsertAsChild(krl, Parent.Module.LineCursorWasOnOpening, Parent.Module.CursorWasOnClosedFoldOnOpening, VwKrlConstants.FoldAttribute.NewStep);
                    Parent.MessageHelper.LogInsertMacroStep(Parent.Module.FileName, step, prgName);
                }
            }
        }

        public bool CanOpenInlineForm(string ilfVariant)
        {
            LogicFoldInfo spsFoldInfo = new LogicFoldInfo(Parent);
            FoldHelper foldhelper = new FoldHelper(Parent.Module, Parent.Variables, false);

            // The checks run in order, and the first that fails shows its message and refuses to
            // open.
            if (spsFoldInfo.IsCursorOnEndFold)
            {
                Parent.Messages.ShowMessageFromModule("TPVW", "VwInlineForms#InstructionOnThisPositionNotAllowed");
                return false;
            }
            else if (spsFoldInfo.IsSPSBeforeMakroBegin)
            {
                Parent.Messages.ShowMessageFromModule("TPVW", "VwInlineForms#InstructionOnThisPositionNotAllowed");
                return false;
            }
            else if (spsFoldInfo.IsSPSInMakroAfterHiddenFold)
            {
                Parent.Messages.ShowMessageFromModule("TPVW", "VwInlineForms#InstructionOnThisPositionNotAllowed");
                return false;
            }
            else if (!foldhelper.IsCursorOnOpenedParentFold(Parent.Module.LineCursorIsOn) && !foldhelper.IsCursorOnChildPosition(Parent.Module.LineCursorIsOn))
            {
                Parent.Messages.ShowMessageFromModule("TPVW", "VwInlineForms#InstructionOnThisPositionNotAllowed");
                return false;
            }
            else if (foldhelper.IsCursorOnParentFold(Parent.Module.LineCursorIsOn) && Parent.Module.IsCursorOnClosedFold)
            {
                Parent.Messages.ShowMessageFromModule("TPVW", "VwInlineForms#InstructionAllowedOnlyInStep");
                return false;
            }
            return true;
        }

        public bool CanCloseInlineForm(string ilfVariant, ref string expressionOfInlineForm)
        {
            // The expression is passed on by value, so the base check cannot replace the caller's
            // string.
            return CheckCycUpAndBoasg(ilfVariant, expressionOfInlineForm);
        }
    }
}
