using System;
using System.Collections.Generic;
using System.Windows.Controls;
using BelneVel.Common.Technology.TechHandler2;
using BelneVel.Common.Technology.TechHandler2.FileWork;
using BelneVel.DraraNor.InlineForms.Helper;
using BelneVel.DraraNor.InlineForms.Provider;

namespace BelneVel.DraraNor.InlineForms.Global
{
    /// <summary>
    /// <see cref="BelneVel.VwBasis.InlineForms.Provider.VvIlfProviderBase"/> implementation for ConstantComment.
    /// </summary>
    public class ConstantComment : VvIlfProviderBase
    {
        /// <summary>
        /// Save the parameter values to the read only cache. 
        /// </summary>
        internal override void SaveValuesToGlobalCache()
        {
            // This provider never writes to the cache, so callers must not route a save through
            // it.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Provider specific method need to be overwritten with the real ILF control.
        /// </summary>
        /// <param name="parameters">IlfParameters</param>
        /// <param name="transferParameters">Transfer parameters.</param>
        /// <returns>No control.</returns>
        protected override Control OnDisplayInlineForm(InlineFormParameters parameters, object[] transferParameters)
        {
            // Returning no control means no form opens for this command.
            return null;
        }

        /// <summary>
        /// Can start a Dialog to change inlineform.
        /// </summary>
        /// <returns>true if CanChangeInlineForm is allowed</returns>
        protected override bool CanChangeInlineForm()
        {
            // Expert commands get their own refusal message; the text of the fold under the cursor
            // decides which one is shown.
            if (Module.FoldModel.GetFoldByLineNumber(Module.LineCursorIsOn).Text
                .Contains("%VEXPERT"))
            {
                Messages.ShowMessageFromModule("TPVW",
                    "VwInlineForms#DontChangeExpertCommand");
                return false;
            }

            // Every other fixed comment is refused as well, so this method always returns false.
            Messages.ShowMessageFromModule("TPVW",
                "VwInlineForms#ChangeNotAllowed");
            return false;
        }

        /// <summary>
        /// Can start a Dialog to insert a inlineform.
        /// </summary>
        /// <returns>true if CanInsertInlineForm is allowed</returns>
        protected override bool CanOpenInlineForm()
        {
            // Opening or inserting is always refused, with a message to the operator.
            Messages.ShowMessageFromModule("TPVW",
                "VwInlineForms#OpenOrInsertNotAllowed");
            return false;
        }

        /// <summary>
        /// Check if copying the point is allowed based on InlineForm configuration.
        /// </summary>
        /// <param name="foldParams">Parameters of the ILF entry</param>
        /// <returns>EditAnswers representing if it is allowed or not</returns>
        protected override EditAnswers CanCopy(InlineFormParameters foldParams)
        {
            // Copying is always refused, with a message to the operator.
            Messages.ShowMessageFromModule("TPVW",
                "VwInlineForms#CopyNotAllowed");
            return EditAnswers.No;
        }

        /// <summary>
        /// Check if deleting the point is allowed based on InlineForm configuration.
        /// </summary>
        /// <param name="parameters">Parameters of the ILF entry to be deleted.</param>
        /// <returns>EditAnswers representing if it is allowed or not</returns>
        protected override EditAnswers CanDelete(InlineFormParameters parameters)
        {
            // Operation does not matter when deleting the point
            return CanDelete(parameters, EditOperations.None);
        }

        /// <summary>
        /// Can do a block conversion.
        /// </summary>
        /// <param name="parameters">Parameters of the selected block.</param>
        /// <returns>True if block conversion is possible.</returns>
        protected override bool CanDoBlockChange(InlineFormParameters parameters)
        {
            // Block conversion is allowed, but OnBlockChange only resets the block list and
            // changes nothing in the command.
            return true;
        }

        /// <summary>
        /// Do the block conversion.
        /// </summary>
        /// <param name="parametersOfChangedPoint">Changed parameters of point behind parameters, used for CP paths.</param>
        /// <param name="parameters">Original parameters of point.</param>
        /// <param name="changedParameters">Changed parameters of point in the block.</param>
        /// <param name="isStart">Is it starting of the selection?</param>
        /// <param name="isEnde">Is it end of the selection?</param>
        protected override void OnBlockChange(InlineFormParameters parametersOfChangedPoint, InlineFormParameters parameters,
            InlineFormParameters changedParameters, bool isStart = false, bool isEnde = false)
        {
            // The block string list is reset only at the start of a selection, so entries
            // collected later in the same block stay in the list.
            if (isStart)
            {
                IlfService.BlockStringList = new List<Helper.BlockStringItem>();
            }
        }

        /// <summary>
        /// Check if deleting the point is allowed based on InlineForm configuration.
        /// </summary>
        /// <param name="parameters">Parameters of the ILF entry to be deleted.</param>
        /// <param name="operation">Prevent movement operation specific behavior if necessary.</param>
        /// <returns>True if it is allowed to delete the point.</returns>
        protected override EditAnswers CanDelete(InlineFormParameters parameters, EditOperations operation)
        {
            // Deleting is allowed only for a single line with no selection, a command of USER with
            // variant EXPERT, and a user holding UM20 rights; the comparisons ignore case.
            if (!Module.SelectionSpan.HasContent && parameters.ContainsKey("command") &&
                parameters["command"].ToUpper() == "USER" && parameters.ContainsKey("variant") &&
                parameters["variant"].ToUpper() == "EXPERT" && UserAccess.HasRights("UM20"))
            {
                return EditAnswers.Yes;
            }

            // Every other case refuses with a message, including a command or variant key that is
            // missing.
            Messages.ShowMessageFromModule("TPVW",
                "VwInlineForms#DeleteNotAllowed");
            return EditAnswers.No;
        }
    }
}
