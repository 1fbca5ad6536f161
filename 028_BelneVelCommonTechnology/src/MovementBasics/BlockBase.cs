/*
 * Base class for spline block inline forms. Closing the form or changing the block is refused
 * while the module's KRL model has errors, and cut-delete is refused. Pasting shows a hint and
 * then continues normally. Before the form is displayed, and on each block change, the entries of
 * the spline found at or after the line where the cursor was on opening are copied into
 * MemorizedSplineContent. This happens only for Paste, Change, Convert and BlockChange opens.
 * After an accepted New or Change, a closed fold under the cursor is passed to
 * OpenCloseFoldCursorIsOn.
 */
using System.Collections.Generic;
using BelneVel.Common.Technology.MovementBasics.Behaviours;
using BelneVel.Common.Technology.TechHandler2;
using BelneVel.Common.Technology.TechHandler2.FileWork;
using BelneVel.Krl;
using BelneVel.Krl.Interfaces;
using System;
using System.Windows.Controls;

namespace BelneVel.Common.Technology.MovementBasics
{
    public abstract class BlockBase : MovementBase
    {
        protected BlockBase(
            MovementBehaviourBase movementBehaviour)
            : base(movementBehaviour)
        {
        }

        /// <summary>
        /// Stays null until a Paste, Change, Convert or BlockChange open takes a snapshot, and each
        /// later snapshot replaces it with a new list.
        /// </summary>
        public List<SplineEntry> MemorizedSplineContent { get; private set; }

        protected internal override bool CanCloseInlineForm()
        {
            // When the model reports errors, the form stays open and the error text is shown; the
            // base checks are not run.
            if (this.Module.KrlModel != null && this.Module.KrlModel.HasErrors)
            {
                this.Messages.ShowMessage("TechHandler#PossibleKrlSyntaxError", this.Module.KrlModel.Errors);
                return false;
            }

            return base.CanCloseInlineForm();
        }

        protected internal override EditAnswers CanDelete(InlineFormParameters parameters, EditOperations operation, int foldStartLineNumber)
        {
            // Cutting a spline block is refused with a message; every other delete operation goes
            // to the base check.
            if (operation == EditOperations.CutDelete)
            {
                this.TechHandlerMessages.ShowMessage("CutNotAllowedForSplineBlock");
                return EditAnswers.NotAllowed;
            }

            return base.CanDelete(parameters, operation, foldStartLineNumber);
        }

        protected internal override bool CanDoBlockChange(InlineFormParameters parameters)
        {
            if (this.Module.KrlModel != null && this.Module.KrlModel.HasErrors)
            {
                this.Messages.ShowMessage("TechHandler#PossibleKrlSyntaxError", this.Module.KrlModel.Errors);
                return false;
            }
            
            return base.CanDoBlockChange(parameters);
        }

        internal override int OnPaste(
            InlineFormParameters parameters,
            IPasteBuffer pasteBuffer,
            int lineToPasteAfter,
            KrlModel model)
        {
            // The hint is shown on every paste, but the paste itself still runs through the base
            // implementation.
            this.TechHandlerMessages.ShowMessage("PleaseCopySplineContentSeperatly");
            
            return base.OnPaste(parameters, pasteBuffer, lineToPasteAfter, model);
        }

        protected internal override void OnBlockChange(InlineFormParameters changedPointParameters, InlineFormParameters parametersOfMe, InlineFormParameters changedParameters)
        {
            // Refreshes the spline snapshot from the current model before the base handler
            // processes the block change.
            this.MemorizeCurrentSplineContent(this.Module.KrlModel, this.Module.LineCursorWasOnOpening);

            base.OnBlockChange(changedPointParameters, parametersOfMe, changedParameters);
        }

        protected internal override void OnCloseInlineForm(bool accept)
        {
            base.OnCloseInlineForm(accept);

            if (accept)
            {
                // Paste, Convert and BlockChange opens, and cancelled closes, leave the folds as
                // they are.
                if (this.OpenReason.OpenAction == OpenActions.New || this.OpenReason.OpenAction == OpenActions.Change)
                {
                    if (this.Module.IsCursorOnClosedFold)
                    {
                        this.Module.OpenCloseFoldCursorIsOn();
                    }
                }
            }
        }

        protected internal override Control OnDisplayInlineForm(InlineFormParameters parameters, object[] transferParameters)
        {
            this.MemorizeCurrentSplineContent(this.Module.KrlModel, this.Module.LineCursorWasOnOpening);
            return base.OnDisplayInlineForm(parameters, transferParameters);
        }

        /// <summary>
        /// Left empty, so an external touch-up does nothing for blocks instead of running the base
        /// behaviour.
        /// </summary>
        protected internal override void OnExternalTouchUp(InlineFormParameters parameters)
        { 
        }

        protected override void SetSoftKeyBars()
        {
            this.SoftKeyBars?["Default"].Show();
        }

        private void MemorizeCurrentSplineContent(KrlModel model, int lineCursorWasOnOpening)
        {
            // For any other open action, such as New, the previous snapshot is kept.
            if (this.OpenReason.OpenAction == OpenActions.Paste
                || this.OpenReason.OpenAction == OpenActions.Change 
                || this.OpenReason.OpenAction == OpenActions.Convert
                || this.OpenReason.OpenAction == OpenActions.BlockChange)
            {
                var statements = new List<Statement>();
                if (model != null)
                {
                    // The statements of all functions are joined into one list in the order
                    // GetFunctions returns them; with no model, the list stays empty and the
                    // snapshot becomes an empty list.
                    foreach (var function in model.module.GetFunctions())
                    {
                        statements.AddRange(function.Statements);
                    }
                }

                var list = this.SearchSplineContentRecursive(lineCursorWasOnOpening, statements);

                this.MemorizedSplineContent = new List<SplineEntry>();
                this.MemorizedSplineContent.AddRange(list);
            }
        }

        private List<SplineEntry> SearchSplineContentRecursive(int lineCursorWasOnOpening, IEnumerable<Statement> searchList)
        {
            foreach (var statement in searchList)
            {
                if (statement is IStatementContainer)
                {
                    IStatementContainer holder = statement as IStatementContainer;
                    var list = this.SearchSplineContentRecursive(lineCursorWasOnOpening, holder.Statements);

                    if (list.Count > 0)
                    {
                        return list;
                    }
                }

                // If and Switch expose their branches through GetStatements rather than a
                // Statements property.
                if (statement is If || statement is Switch)
                {
                    IStatementHolder holder = statement as IStatementHolder;
                    var list = this.SearchSplineContentRecursive(lineCursorWasOnOpening, holder.GetStatements());

                    if (list.Count > 0)
                    {
                        return list;
                    }
                }

                var spline = statement as Spline;
                if (spline != null && spline.ParsedFromLine >= lineCursorWasOnOpening)
                {
                    return spline.Entries;
                }

                var ptpSpline = statement as SplinePtp;
                if (ptpSpline != null && ptpSpline.ParsedFromLine >= lineCursorWasOnOpening)
                {
                    return ptpSpline.Entries;
                }
            }

            return new List<SplineEntry>();
        }
    }
}
