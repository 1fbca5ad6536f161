/*
 * Acts as the inline-form provider for copied block markers. It shows no form of its own. Instead,
 * it uses the begin and end marker lines to drive the shared IlfService state and, on paste,
 * inserts the collected movement entries into the module. CanPaste runs per pasted line: an
 * OPERATIONBEGIN line resets the service lists and records the cursor line, and an OPERATIONEND
 * line marks the block finished. OnPaste then reads MovementInlineformList, rebuilds or merges
 * spline blocks through IlfFunctions and KrlCodeGenerator, inserts the text at a spot chosen from
 * the fold under the cursor, and returns the corrected paste line. Stored PLC trigger texts are
 * finally written over matching child folds of the last top-level fold.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BelneVel.Common.Technology.TechHandler2;
using BelneVel.DraraNor.InlineForms;
using BelneVel.DraraNor.InlineForms.Helper;
using System.Text.RegularExpressions;
using BelneVel.Common.Technology.TechHandler2.FileWork;
using System.Windows.Controls;
using BelneVel.DraraNor.InlineForms.Parser.Params;

namespace BelneVel.DraraNor.InlineForms.Provider
{
	/// <summary>
	/// The Parent CPY "Block" Provider.
	/// </summary>
	public class BlockProvider : VvIlfProviderBase
	{
        //Determines whether the parent is notified on change
        private bool notifyParentOnChange = false;

		/// <summary>
		/// Reports the flag last set by OnPaste, so it is true only after a paste that found no
		/// collected movement lists; before any paste it is false.
		/// </summary>
		public override bool NotfiyParentOnChange
		{
			get
			{
                if (notifyParentOnChange)
                {
                    return true;
                }
                return false;
			}
		}

		public override bool NotfiyChildrenOnChange
		{
			get
			{
                // Children are notified only once a block has been started by an OPERATIONBEGIN
                // line (InitializeInlineFormList sets CanPasteBlock) and closed by an OPERATIONEND
                // line (CloseCurrentBlock sets IsBlockFinished).
                return IlfService.CanPasteBlock && IlfService.IsBlockFinished;
			}
		}
		
		/// <summary>
		/// Saves the values to global cache.
		/// </summary>
		internal override void SaveValuesToGlobalCache()
		{
		}
		/// <summary>
		/// Displays the inline form.
		/// </summary>
		/// <param name="parameters">The inline form parameters.</param>
		/// <param name="transferParameters">Parameters which the caller has transferred to the inline form object.</param>
		/// <returns>
		/// The UI for the inline form or null, if the interface is disabled.
		/// </returns>
		protected override Control OnDisplayInlineForm(InlineFormParameters parameters, object[] transferParameters)
		{
			// The block marker has no form to show, so no control is created.
			return null;
		}


		/// <summary>
		/// Determines whether this instance can open inline form.
		/// </summary>
		/// <returns>
		/// <c>true</c> if this instance can open inline form; otherwise, <c>false</c>.
		/// </returns>
		protected override bool CanOpenInlineForm()
		{
			return false;
		}


        /// <summary>
        /// Determines whether the inline form can be paste at the new position.
        /// </summary>
        /// <returns>Returns the editanswer</returns>
        protected override EditAnswers CanPaste(InlineFormParameters parameters,
            IPasteBuffer pasteBuffer)
        {
            // A pasted OPERATIONBEGIN line starts a new block: the service lists are replaced and
            // the block is marked unfinished. The marker may sit anywhere in the line and case is
            // ignored.
            if (parameters.ContainsKey("line") && parameters["line"].IndexOf("*-OPERATIONBEGIN-*", StringComparison.InvariantCultureIgnoreCase) >= 0)
            {
                IlfService.InitializeInlineFormList();
                // Must follow InitializeInlineFormList, which resets LineToPasteBlockAfter to 0;
                // OnPaste later measures the returned line from the fold at this stored cursor
                // line.
                IlfService.LineToPasteBlockAfter = Module.LineCursorIsOn;
                IlfService.CopyBegin = true;
                IlfService.IsVeSetToZeroRequested = false;
                IlfService.BlockCopyLineNumber = 0;
                IlfService.BlockCopySpsLineNumber = 0;
            }
            // Checked separately from the begin marker, so a line holding both markers opens and
            // at once closes the block.
            if (parameters.ContainsKey("line") && parameters["line"].IndexOf("*-OPERATIONEND-*", StringComparison.InvariantCultureIgnoreCase) >= 0)
            {
                IlfService.CloseCurrentBlock();
            }
            // Pasting is never refused here, whatever the line holds.
            return EditAnswers.Answer_Yes;
        }

        

		/// <summary>
		/// Determines whether the inline form can be paste at the new position.
		/// </summary>
        /// <param name="parameters">The inline form parameters</param>
        /// <param name="pasteBuffer">The paste buffer</param>
        /// <param name="lineToPasteAfter">The line number in ***<b>VISIBLE coordinates</b>***
		/// For inline forms with multiple lines, the line specified is the first line that the inline form covers.
		/// </param>
		/// <returns>The line to paste after</returns>
		/// <remarks>The method can apply corrections to the <code>lineToPasteAfter</code>
		/// number if it is desired that the inline form is pasted at a different position
		/// than the user has selected.</remarks>
		protected override int OnPaste(InlineFormParameters parameters, IPasteBuffer pasteBuffer, int lineToPasteAfter)
		{
            // Stays 0 when movement lists exist; that path overwrites it from the stored begin
            // line further down.
            int lineToPasteBlockAfter = 0;

            // Parent notification is switched on only for pastes without collected movements.
            if (IlfService.MovementInlineformList.Count > 0)
            {
                notifyParentOnChange = false;
            }
            else
            {
                notifyParentOnChange = true;
                lineToPasteBlockAfter = lineToPasteAfter;
            }
            // Same end-marker check as CanPaste, so a pasted OPERATIONEND line finishes the block
            // here as well.
            if (parameters.ContainsKey("line") && parameters["line"].IndexOf("*-OPERATIONEND-*", StringComparison.InvariantCultureIgnoreCase) >= 0)
            {
                IlfService.CloseCurrentBlock();
            }
            // Without a prior OPERATIONBEGIN, the user's line is returned unchanged and no
            // triggers are written.
            if (IlfService.CanPasteBlock == false)
            {
                return lineToPasteAfter;
            }
            // PlcOffset sums line counts of copied entries lying before the last one;
            // ProcessmsgNumbers holds the extra lines of a spline block when text goes after its
            // end fold. Both are added to the returned line.
            int PlcOffset = 0;
            int ProcessmsgNumbers = 0;
            //Check if copied block includes movements or only parameters
            if (IlfService.MovementInlineformList.Count != 0)
            {
                // Set when a single end-spline entry overwrites the existing end fold; it
                // suppresses the insertion of the collected text below.
                bool isSplineCsplineCendspl = false;
                StringBuilder sbContent = new StringBuilder();
                foreach(var inlineFormList in IlfService.MovementInlineformList)
                {
                    if (inlineFormList.Count > 1)
                    {
                        // A multi-entry list that ends in CENDSPLINE but does not start with a
                        // CSPLINEBLOCK header is merged into the spline block under the cursor
                        // instead of being inserted as new text.
                        if (!Regex.IsMatch(inlineFormList.First(), "%\\s*CSPLINEBLOCK", RegexOptions.IgnoreCase)
                            && Regex.IsMatch(inlineFormList.Last(), "%\\s*CENDSPLINE", RegexOptions.IgnoreCase))
                        {
                            CombineAndReplaceSplineBlockWithCopiedSplineCommands(inlineFormList);
                        }
                        else
                        {
                            // Only the first entry is split into lines; the empty pieces from
                            // CR/LF pairs are dropped.
                            string[] CurFoldLines = inlineFormList[0].Split(new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
                            // Lists before the last add the line count of their first entry; for
                            // the last list every entry but the final one is counted instead.
                            // Example: entries of 2, 3 and 4 lines add 5.
                            if (IlfService.MovementInlineformList.Last() != inlineFormList)
                            {
                                PlcOffset = PlcOffset + CurFoldLines.Length;
                            }
                            else
                            {
                                int Counter = 0;
                                if (IlfService.MovementInlineformList.Last().Count > 1)
                                {
                                    foreach (string item in IlfService.MovementInlineformList.Last())
                                    {
                                        Counter++;
                                        string[] CurFoldLineItem = item.Split(new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
                                        if (IlfService.MovementInlineformList.Last().Count > 1 && IlfService.MovementInlineformList.Last().Count != Counter)
                                        {
                                            PlcOffset = PlcOffset + CurFoldLineItem.Length;
                                        }
                                    }
                                }
                            }
                            // A header opening a spline fold is rebuilt as a full spline block
                            // with end fold and generated code.
                            if (CurFoldLines[0].StartsWith(";FOLD SPLINE"))
                            {
                                string currentSplineBlock = BuildSplineBlockFromMovementList(inlineFormList, CurFoldLines);
                                sbContent.AppendLine(currentSplineBlock.Trim());
                            }
                            else
                            {
                                // A trailing CENDSPLINE entry overwrites the spline end fold at
                                // the cursor and is removed from the shared list, so the loop
                                // below does not append it again.
                                if (Regex.IsMatch(inlineFormList.Last(), "CENDSPLINE", RegexOptions.IgnoreCase))
                                {
                                    FoldModelFold curSplineEndFold = IlfFunctions.GetSplineEndFold(Module, Module.LineCursorIsOn);
                                    Module.ReplaceFoldAtLine(curSplineEndFold.StartLine.LineNumber, inlineFormList.Last());
                                    inlineFormList.RemoveAt(inlineFormList.Count - 1);
                                }
                                int Counter = 0;
                                foreach (string item in inlineFormList)
                                {
                                    Counter++;
                                    string[] CurFoldLineItem = inlineFormList[0].Split(new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
                                    // The offset is only added while the last movement list holds
                                    // at most one entry and the running item count differs from
                                    // the number of movement lists.
                                    if (IlfService.MovementInlineformList.Last().Count <= 1 && IlfService.MovementInlineformList.Count != Counter)
                                    {
                                        PlcOffset = PlcOffset + CurFoldLineItem.Length;
                                    }
                                    sbContent.AppendLine(item.Trim());
                                }
                            }
                        }
                    }
                    else
                    {
                        // A single ENDSPL, ENDSLIN or ENDSCIR fold replaces the end fold of the
                        // spline at the cursor instead of being inserted.
                        if (Regex.IsMatch(inlineFormList[0], @";FOLD\s*(ENDSPL|ENDSLIN|ENDSCIR)", RegexOptions.IgnoreCase))
                        {
                            FoldModelFold curSplineEndFold = IlfFunctions.GetSplineEndFold(Module, Module.LineCursorIsOn);
                            Module.ReplaceFoldAtLine(curSplineEndFold.StartLine.LineNumber, inlineFormList[0].Trim());
                            isSplineCsplineCendspl = true;
                        }
                        else
                        {
                            // Single entries are appended untrimmed, unlike in the multi-entry
                            // path.
                            foreach (string item in inlineFormList)
                            {
                                string[] CurFoldLineItem = inlineFormList[0].Split(new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
                                if (IlfService.MovementInlineformList.Last() != inlineFormList)
                                {
                                    PlcOffset = PlcOffset + CurFoldLineItem.Length;
                                }
                                sbContent.AppendLine(item);
                            }
                        }
                    }
                }
                // Nothing is inserted when an end fold was replaced or no text was collected; the
                // returned line is still computed from the stored begin line.
                if (isSplineCsplineCendspl == false && !string.IsNullOrEmpty(sbContent.ToString()))
                {
                    FoldModelFold curFold = Module.FoldModel.GetFoldByLineNumber(
                                Module.LineCursorIsOn);

                    FoldModelFold curSplineEndFold = IlfFunctions.GetSplineEndFold(
                                Module, Module.LineCursorIsOn);

                    // True when the cursor fold is a spline block header (CSPLINEBLOCK with
                    // VBEGIN).
                    bool isCreateBusinessTechnology = curFold != null && Regex.IsMatch(curFold.StartLine.Text,
                                @"%CSPLINEBLOCK\s*,\s*%VBEGIN",
                                RegexOptions.IgnoreCase);
                    // With the cursor on a spline block header, a pasted whole spline block and
                    // any other text without CSPLINE go after that block's end fold. CSPLINE
                    // movements go right after the header fold, inside the block. Other cursor
                    // folds send the text after a CENDSPLINE fold or after the current top-level
                    // fold.
                    if (curFold != null && isCreateBusinessTechnology &&
                        Regex.IsMatch(sbContent.ToString(),
                        @"%CSPLINEBLOCK\s*,\s*%VBEGIN",
                        RegexOptions.IgnoreCase))
                    {
                        Module.InsertLinesAfterFoldOfLine(curSplineEndFold.EndLine.LineNumber, sbContent.ToString().Trim());
                        // Lines between the header's end and the block's end fold; a header ending
                        // at 20 and an end fold at 31 give 11.
                        ProcessmsgNumbers = curSplineEndFold.EndLine.LineNumber - curFold.EndLine.LineNumber;
                    }
                    else if (curFold != null && isCreateBusinessTechnology &&
                        Regex.IsMatch(sbContent.ToString(),
                        @"%CSPLINE\s*,\s*%V",
                        RegexOptions.IgnoreCase))
                    {
                        Module.InsertLinesAfterCurrentFold(sbContent.ToString().Trim());
                    }
                    else if (curFold != null && isCreateBusinessTechnology)
                    {
                        Module.InsertLinesAfterFoldOfLine(curSplineEndFold.EndLine.LineNumber, sbContent.ToString().Trim());
                        ProcessmsgNumbers = curSplineEndFold.EndLine.LineNumber - curFold.EndLine.LineNumber;
                    }
                    else if (curFold != null && Regex.IsMatch(curFold.StartLine.Text, "CENDSPLINE", RegexOptions.IgnoreCase))
                    {
                        Module.InsertLinesAfterFoldOfLine(curSplineEndFold.EndLine.LineNumber, sbContent.ToString().Trim());
                    }
                    else
                    {
                        Module.InsertLinesAfterCurrentTopLevelFold(sbContent.ToString().Trim());
                    } 
                }
                // Read after the insertions. Example: fold at the stored line ends at 40,
                // PlcOffset 6, ProcessmsgNumbers 0, giving 47.
                lineToPasteBlockAfter = Module.FoldModel.GetFoldByLineNumber(IlfService.LineToPasteBlockAfter).EndLine.LineNumber + PlcOffset + ProcessmsgNumbers + 1;
            }
            else
            {
                if (Regex.IsMatch(Module.FoldModel.GetFoldByLineNumber(Module.LineCursorWasOnOpening).StartLine.Text, @"\s*;FOLD\s*1:\s*;%{SE}%MKUKATPVW"))
                {
                    lineToPasteBlockAfter = lineToPasteBlockAfter + (IlfService.InlineFormList.Count * 2 - 2);
                }
                else
                {
                    lineToPasteBlockAfter = lineToPasteBlockAfter + (IlfService.InlineFormList.Count * 2);
                }
                   
            }
            // Runs after all insertions, so the trigger search sees the module's updated folds.
            AddTriggers();
            return lineToPasteBlockAfter;
        }

        /// <summary>
        /// Combines the copied fold with the current spline block and replaces the copied spline block.
        /// </summary>
        /// <param name="ilfList">The ilf list.</param>
        private void CombineAndReplaceSplineBlockWithCopiedSplineCommands(List<string> ilfList)
        {
            // The first fold is the block header; its parameter 19 supplies VNorm, which stays 0
            // if it does not parse.
            List<FoldModelFold> curSplineBlock = IlfFunctions.GetSplineBlockFolds(Module, Module.LineCursorIsOn);
            StringBuilder sbContent = new StringBuilder();
            //Parameter des SplineBlocks
            FoldParams splineBlockParams = new FoldParams();
            splineBlockParams.Parse(curSplineBlock.First().Text);

            int VNorm;
            Int32.TryParse(splineBlockParams["19"], out VNorm);
            

            foreach (FoldModelFold item in curSplineBlock)
            {
                // Keeps folds starting at or before the cursor line, except the block's CENDSPLINE
                // end fold, then appends the copied entries after them.
                if (item.StartLine.LineNumber <= Module.LineCursorIsOn)
                {
                    if (!Regex.IsMatch(item.StartLine.Text, @"%\s*CENDSPLINE\s*,\s*%\s*VEND", RegexOptions.IgnoreCase))
                    {
                        sbContent.AppendLine(item.Text);
                    }
                } 
            }
            foreach (string item in ilfList)
            {
                sbContent.AppendLine(item);
            }

            string[] foldLines = sbContent.ToString().Trim().Split(new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);

            string outLine;
            List<string> PLCTriggList;
            KrlCodeGenerator.GenerateSplineFoldKrl(Module.FileName, foldLines, VNorm, 1, -1, -1, -1, out outLine, out PLCTriggList);

            // The combined text replaces the whole spline block at the editor's IP line.
            IlfFunctions.ReplaceSplineBlock(sbContent.ToString().Trim(), Module, XEditor.CursorIPLine, false);
        }

        /// <summary>
        /// Adds the moved triggers with the new position to the dat file.
        /// </summary>
        private void AddTriggers()
        {
            // Nothing is changed when no trigger texts were collected.
            if (IlfService.PlcTriggerList == null || IlfService.PlcTriggerList.Count == 0)
            {
                return;
            }
            ChangeTriggerContent(IlfService.PlcTriggerList);
        }

        /// <summary>
        /// Builds a new spline block string.
        /// replaces the inline form string.
        /// </summary>
        /// <param name="ilfList">The copied movements with header</param>
        /// <param name="foldLines">The lines of the copied spline block</param>
        /// <returns></returns>
        private string BuildSplineBlockFromMovementList(List<string> ilfList, string[] foldLines)
        {
            string outText = string.Empty;
            StringBuilder foldString = new StringBuilder();
            // The result starts with the copied header as an empty fold (header line plus
            // ;ENDFOLD), followed by the copied movements.
            foldString.AppendLine(foldLines[0].Trim());
            foldString.AppendLine(";ENDFOLD".Trim());
            FoldParams splineBlockParams = new FoldParams();
            splineBlockParams.Parse(foldLines[0]);
            // Without parameter 19 in the header no code is generated and an empty string is
            // returned, which the caller appends as an empty line.
            if (splineBlockParams.ContainsKey("19"))
            {
                int VNorm;
                int.TryParse(splineBlockParams["19"], out VNorm);
                // When the last entry is itself a spline fold, only the entries between first and
                // last are copied, plus the second-to-last top-level fold parsed from that last
                // entry.
                if (ilfList.Last().StartsWith(";FOLD SPLINE"))
                {
                    for (int i = 1; i < ilfList.Count - 1; i++)
                    {
                        foldString.AppendLine(ilfList[i].Trim());
                    }
                    FoldModel copiedFoldModel = IlfFunctions.ConvertStringToFoldModel(ilfList.Last());
                    foldString.AppendLine(copiedFoldModel.TopLevelFolds[copiedFoldModel.TopLevelFolds.Count - 2].Text.Trim());
                }
                else
                {
                    for (int i = 1; i < ilfList.Count; i++)
                    {
                        foldString.AppendLine(ilfList[i].Trim());
                    }
                }
                // An end-spline fold is added when the collected text has no CENDSPLINE, so the
                // generated block is closed.
                if (!Regex.IsMatch(foldString.ToString(), "%CENDSPLINE", RegexOptions.IgnoreCase))
                {
                    foldString.AppendLine(";FOLD ;%{H}%MKUKATPVW,%CENDSPLINE,%VEND,%P 1:Endspline");
                    foldString.Append(";ENDFOLD");

                }
                foldLines = foldString.ToString().Trim().Split(new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
                List<string> PLCTriggList;
                KrlCodeGenerator.GenerateSplineFoldKrl(Module.FileName, foldLines, VNorm, 1, -1, -1, -1, out outText, out PLCTriggList);
            }
            return outText;
        }

        /// <summary>
        /// Finds the corrsonding memory slot and replaces it with the trigger string.
        /// </summary>
        /// <param name="plcTriggerList">The PLC trigger list.</param>
        private void ChangeTriggerContent(List<string> plcTriggerList)
        {
            if (plcTriggerList == null || plcTriggerList.Count == 0)
            {
                return;
            }
            // Triggers are searched only among direct children of the module's last top-level
            // fold.
            FoldModelFold curBlockFold = Module.FoldModel.TopLevelFolds.Last();
            foreach (string item in IlfService.PlcTriggerList)
            {
                string plcTrigg = Functions.RemoveEmptyLines(item);
                if (string.IsNullOrEmpty(plcTrigg))
                {
                    continue;
                }
                // A trigger is matched by its first line alone.
                string plcTriggFirstLine = plcTrigg.Split(new char[] { '\r', '\n' }).FirstOrDefault();
                if (string.IsNullOrEmpty(plcTriggFirstLine))
                {
                    continue;
                }

                foreach (FoldModelFold fold in curBlockFold.DirectChildFolds)
                {
                    // The first child fold whose start line contains that line, ignoring case, is
                    // replaced by the whole trigger text; later matches are left alone.
                    if (fold.StartLine.Text.IndexOf(plcTriggFirstLine, StringComparison.OrdinalIgnoreCase) >= 0)
                    {

                        using (new MiniProfiler("MovementBase.CanPaste.IlfFunctions.Module.Replace"))
                        {
                            Module.Replace(fold, plcTrigg);
                            break;
                        }
                    }
                }
            }
        }
	}
}
