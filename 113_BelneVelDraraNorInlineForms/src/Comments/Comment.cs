/*
 * Implements the inline form for a single comment fold: it shows a one-field editor, turns the
 * entered text into a fold line through the code generator, and writes, pastes, changes or deletes
 * that fold in the open module, logging each edit. The Can* methods run first and leave state that
 * later steps read: CanDelete stores the delete answer for OnDelete, and CanPaste sets
 * pasteInSpline for GenerateKrl and WriteKrl. OnDisplayInlineForm creates contentField, which
 * SaveValuesToGlobalCache and OnCloseInlineForm read afterwards. Whether the fold is a parent and
 * its spline level decide its markers. IlfService carries block state shared across the folds of
 * one multi-fold paste or change.
 */
using JetBrains.Annotations;
using BelneVel.Common.Technology.InlineFormGeneration;
using BelneVel.Common.Technology.TechHandler2;
using BelneVel.Common.Technology.TechHandler2.FileWork;
using BelneVel.DraraNor.InlineForms.Helper;
using BelneVel.DraraNor.InlineForms.Logic;
using BelneVel.DraraNor.InlineForms.Parser.Params;
using BelneVel.DraraNor.InlineForms.Provider;
using CodeGeneratorFunctions = BelneVel.VWCodeGenerator.Functions;
using KnownTypes = BelneVel.VWCodeGenerator.Functions.KnownTypes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using BelneVel.DraraNor.InlineForms.Interfaces;
namespace BelneVel.DraraNor.InlineForms.Comments
{
	public class Comment : VvIlfProviderBase, ILogicBase
	{
		/// <summary>
		/// Stores the generated fold text rather than the raw input, so OnDisplayInlineForm can
		/// parse it back as fold parameters and prefill the next new comment with the last saved
		/// text. Requires OnDisplayInlineForm to have created contentField.
		/// </summary>
		internal override void SaveValuesToGlobalCache()
		{
			string value = this.GenerateKrl(this.contentField.Value);
			base.GlobalCache.AddOrChange("Comment", value);
		}

		protected override EditAnswers CanDelete(InlineFormParameters parameters)
		{
			return this.CanDelete(parameters, EditOperations.DeleteBlock);
		}

		/// <summary>
		/// Starts from the answer already held by the shared service. With no selection the answer
		/// is recomputed. With a selection it is recomputed, and written back to the service, only
		/// when the start line of the fold holding the selection's first line contains this fold's
		/// "line" parameter; any other fold in the selection reuses the stored answer.
		/// </summary>
		protected override EditAnswers CanDelete(InlineFormParameters parameters, EditOperations operation)
		{
			this.canDeleteEditAnswers = this.IlfService.CanDeleteAnswer;
			if (!base.Module.SelectionSpan.HasContent)
			{
				this.canDeleteEditAnswers = IlfFunctions.CanDeleteInlineform(operation, base.Module, base.Messages);
			}
			else
			{
				if (base.Module.FoldModel.GetFoldByLineNumber(base.Module.SelectionSpan.StartLine).StartLine.Text.Contains(parameters["line"]))
				{
					this.canDeleteEditAnswers = IlfFunctions.CanDeleteInlineform(operation, base.Module, base.Messages);
					this.IlfService.CanDeleteAnswer = this.canDeleteEditAnswers;
				}
			}
			return this.canDeleteEditAnswers;
		}

		protected override bool CanDoBlockChange(InlineFormParameters parameters)
		{
			return true;
		}

		protected override bool CanChangeInlineForm()
		{
			return true;
		}

		protected override bool CanOpenInlineForm()
		{
			if (!this.CanAddFold())
			{
				base.Messages.ShowMessageFromModule("TPVW", "VwInlineForms#NotAllowedInsideAnOpenedFold", new object[0]);
				return false;
			}
			LogicFoldInfo logicFoldInfo = new LogicFoldInfo(this);
			if ((logicFoldInfo.IsCursorBeforeFolgeStart && base.Module.CursorWasOnClosedFoldOnOpening) || base.Module.LineCursorIsOn == 0 || (base.OpenReason.OpenAction == OpenActions.PasteIlf && this.IlfService.LineToPasteBlockAfter == 0))
			{
				base.Messages.ShowMessageFromModule("TPVW", "VwInlineForms#InstructionOnThisPositionNotAllowed", new object[0]);
				return false;
			}
			FoldHelper foldHelper = new FoldHelper(base.Module, base.Variables, false);
			KnownTypes vwtype = CodeGeneratorFunctions.GetVWType(base.Module.FileName);
			if (foldHelper.IsCursorOnParentFold(base.Module.LineCursorIsOn) && base.Module.IsCursorOnClosedFold && vwtype == KnownTypes.Trp)
			{
				base.Messages.ShowMessageFromModule("TPVW", "VwInlineForms#InstructionAllowedOnlyInStep", new object[0]);
				return false;
			}
			return base.CanOpenInlineForm();
		}

		/// <summary>
		/// A copy is allowed only when the whole block is selected; partial selections answer No.
		/// </summary>
		protected override EditAnswers CanCopy(InlineFormParameters foldParams)
		{
			if (!IlfFunctions.IsCompleteBlockCopied(base.Module, base.Messages))
			{
				return EditAnswers.No;
			}
			return EditAnswers.Yes;
		}

		/// <summary>
		/// Once a check below sets CanPasteBlock to false, every later call answers No at once, so
		/// one refused fold stops the rest of the block.
		/// </summary>
		protected override EditAnswers CanPaste(InlineFormParameters parameters, IPasteBuffer pasteBuffer)
		{
			if (!this.IlfService.CanPasteBlock)
			{
				return EditAnswers.No;
			}
			// Reset on every call so a value from an earlier paste cannot carry over into
			// GenerateKrl or WriteKrl.
			this.pasteInSpline = false;
			if (DecisionHelper.IsCursorOnSplineBlock(base.Module, base.Module.LineCursorIsOn))
			{
				foreach (FoldModelFold foldModelFold in IlfFunctions.ConvertStringToFoldModel(pasteBuffer.EditedString).TopLevelFolds)
				{
					// Case-insensitive match, so a top-level fold starting with "%cspline , %v"
					// also counts as spline content.
					if (Regex.IsMatch(foldModelFold.StartLine.Text, "%CSPLINE\\s*,\\s*%V", RegexOptions.IgnoreCase))
					{
						this.pasteInSpline = true;
						break;
					}
				}
			}
			// Evaluated here, before the refusal checks below, but its result is only used in the
			// final decision.
			bool canOpenInlineForm = this.CanOpenInlineForm();
			// Pasted text holding "%vuser" may only go into a file whose VW user ini type matches
			// that of its source file.
			if (pasteBuffer.SrcSource != null && pasteBuffer.EditedString.ToLower().Contains("%vuser"))
			{
				KnownTypes sourceVwType = CodeGeneratorFunctions.GetVWType(pasteBuffer.SrcSource.FileName);
				KnownTypes moduleVwType = CodeGeneratorFunctions.GetVWType(base.Module.FileName);
				if (IlfFunctions.GetVWUserIniType(sourceVwType) != IlfFunctions.GetVWUserIniType(moduleVwType))
				{
					base.Messages.ShowMessageFromModule("TPVW", "VwInlineForms#InstructionOnThisPositionNotAllowed", new object[0]);
					this.IlfService.CanPasteBlock = false;
					return EditAnswers.No;
				}
			}

			if (IlfFunctions.IsIlfInsertedAsParent(base.Module, base.Variables, base.Module.LineCursorWasOnOpening) && pasteBuffer.SrcSource != null && pasteBuffer.EditedString.ToLower().Contains("spslabel") && !IlfFunctions.StringHasMovementInlineform(pasteBuffer.EditedString))
			{
				return EditAnswers.No;
			}
			FoldModelFold splineBlockFold = IlfFunctions.GetSplineBlockFold(base.Module, base.Module.LineCursorWasOnOpening);
			// Pasting onto the start line of a spline block is refused unless the parent fold is
			// closed.
			if (splineBlockFold != null && splineBlockFold.StartLine.LineNumber == base.Module.LineCursorWasOnOpening && !IlfFunctions.IsParentClosed(base.Module))
			{
				this.IlfService.CanPasteBlock = false;
				return EditAnswers.No;
			}
			this.CopiedExpression = parameters["line"];
			if (IlfFunctions.CanSPSBePastedToModule(base.Module, Functions.ConvertToLogicType(base.ProviderVariant), base.Messages, this.IlfService) && canOpenInlineForm)
			{
				return EditAnswers.Yes;
			}
			this.IlfService.CanPasteBlock = false;
			return EditAnswers.No;
		}

		/// <summary>
		/// The stored text is parameter "2". When parameter "3" is present, two characters are cut
		/// from each end before trimming, for example "-- Hi --" becomes "Hi". That cut needs at
		/// least four characters. The paste buffer is only passed on when it has a source and text;
		/// otherwise an empty string is used.
		/// </summary>
		protected override int OnPaste(InlineFormParameters parameters, IPasteBuffer pasteBuffer, int lineToPasteAfter)
		{
			string storedText = parameters["2"];
			string value;
			if (parameters.ContainsKey("3"))
			{
				value = storedText.Substring(2, storedText.Length - 4).Trim();
			}
			else
			{
				value = storedText;
			}
			string pasteBufferString = string.Empty;
			if (pasteBuffer != null)
			{
				if (pasteBuffer.SrcSource != null && !string.IsNullOrEmpty(pasteBuffer.EditedString))
				{
					pasteBufferString = pasteBuffer.EditedString;
				}
			}
			string krl = this.GenerateKrlOnpaste(value, parameters, lineToPasteAfter, pasteBufferString);
			this.WriteKrl(krl, pasteBufferString);
			return base.Module.LineCursorIsOn;
		}

		/// <summary>
		/// Called once per changed fold of a block. isStart clears the shared list, each call
		/// appends its generated text with its line, and isEnde is handed to ReplaceBlockChanges. A
		/// changed value for "2" wins over the stored one.
		/// </summary>
		protected override void OnBlockChange(InlineFormParameters parametersOfChangedPoint, InlineFormParameters parameters, InlineFormParameters changedParameters, bool isStart = false, bool isEnde = false)
		{
			if (isStart)
			{
				this.IlfService.BlockStringList = new List<BlockStringItem>();
			}
			string value;
			if (changedParameters.ContainsKey("2"))
			{
				value = changedParameters["2"];
			}
			else
			{
				value = parameters["2"];
			}
			string readDataString = this.GenerateKrl(value);
			this.IlfService.BlockStringList.Add(new BlockStringItem(readDataString, base.Module.LineCursorWasOnOpening));
			IlfFunctions.ReplaceBlockChanges(isEnde, readDataString, base.Module, this.IlfService, this.XEditor);
		}

		/// <summary>
		/// The base handler runs first. Only an accepted close writes a fold, built from the
		/// field's current text.
		/// </summary>
		protected override void OnCloseInlineForm(bool accept)
		{
			base.OnCloseInlineForm(accept);
			if (accept)
			{
				string value = this.contentField.Value;
				string krl = this.GenerateKrl(value);
				this.WriteKrl(krl, null);
			}
		}

		protected override void OnDelete(InlineFormParameters parameters)
		{
			this.delHelper = new FoldHelper(base.Module, base.Variables, true);
			// The "attrib" parameter must be present; any "P" in it, in either case, marks the
			// fold as a parent.
			this.insertAsParent = parameters["attrib"].ToUpper().Contains("P");
			// A Default answer from CanDelete only logs the delete. Any other answer removes the
			// fold through IlfFunctions and logs every line recorded in LineDeleteDict.
			if (this.canDeleteEditAnswers == EditAnswers.Default)
			{
				MessageHelper.LogDelete(base.Module, this.delHelper, base.Variables);
			}
			else
			{
				IlfFunctions.OnDeleteInlineform(base.Variables, base.Module, this.XEditor, this.KrlCodeGenerator);
				if (this.delHelper != null)
				{
					foreach (KeyValuePair<int, LogOutputLine> keyValuePair in this.delHelper.LineDeleteDict)
					{
						MessageHelper.LogDeleteSpsCommand(base.Module.FileName, keyValuePair.Key, keyValuePair.Value);
					}
				}
			}
			base.OnDelete(parameters);
		}

		/// <summary>
		/// When showing a selected fold, the text comes from its "2" parameter. For a new form, it
		/// comes from the cached "Comment" entry saved by SaveValuesToGlobalCache. The two
		/// surrounding characters on each side are stripped when "1" is absent; for example "--
		/// Note --" becomes "Note".
		/// </summary>
		protected override Control OnDisplayInlineForm(InlineFormParameters parameters, object[] transferParameters)
		{
			this.insertAsParent = false;
			string commentText = string.Empty;
			if (base.OpenReason.OpenAction == OpenActions.ShowSelectedIlf)
			{
				if (parameters.ContainsKey("2"))
				{
					commentText = parameters["2"];
				}
				if (!string.IsNullOrEmpty(commentText) && !parameters.ContainsKey("1"))
				{
					commentText = commentText.Substring(2, commentText.Length - 4).Trim();
				}
			}
			else
			{
				object cachedComment;
				base.GlobalCache.TryGetValue("Comment", out cachedComment);
				FoldParams foldParams = new FoldParams();
				if (cachedComment != null)
				{
					foldParams = new FoldParams();
					foldParams.Parse(cachedComment.ToString());
				}
				if (foldParams.ContainsKey("2"))
				{
					commentText = foldParams["2"];
					if (!foldParams.ContainsKey("1"))
					{
						commentText = commentText.Substring(2, commentText.Length - 4).Trim();
					}
				}
			}
			this.InlineFormGenerator.AddLabel("Comment:");
			this.contentField = this.InlineFormGenerator.AddTextField("draranor.vw_com.comment", commentText, null);
			// Accepts any text free of the listed umlauts, ß, backtick, acute accent, degree sign
			// and caret; leading whitespace is allowed.
			this.contentField.InputPattern = "^(\\s*[^ÄÖÜäöüß\\`\\´\\°\\^]*)$";
			this.contentField.MaxLength = 128;
			// Keeps the text as it was on opening; WriteKrl uses it in change log entries as "--
			// text --".
			this.Expression = commentText;
			if (base.SoftKeyBars != null)
			{
				base.SoftKeyBars[Comment.SoftKeyBarName].Show();
			}
			return this.InlineFormGenerator.GenerateControl(string.Empty);
		}

		/// <summary>
		/// Picks the spline level from where the cursor was when the form opened. A parent fold
		/// inside a spline block gets level 1, or level 0 when opened on a closed spline start or
		/// end line, unless it is being pasted with pasteInSpline set. A non-parent fold gets level
		/// 2 inside a spline block, or 1 on a spline movement form. On a single spline movement it
		/// gets level 3, and elsewhere 0.
		/// </summary>
		private string GenerateKrl(string value)
		{
			string krl;
			if (IlfFunctions.IsIlfInsertedAsParent(base.Module, base.Variables, base.Module.LineCursorWasOnOpening))
			{
				if (DecisionHelper.IsInsideSplineBlock(base.Module, base.Module.LineCursorWasOnOpening))
				{
					if (DecisionHelper.IsCursorOnSplineBlockOrEnd(base.Module, base.Module.LineCursorWasOnOpening) && base.Module.CursorWasOnClosedFoldOnOpening)
					{
						if (base.OpenReason.OpenAction == OpenActions.PasteIlf && this.pasteInSpline)
						{
							krl = this.GenerateSpsComment(value, true, 1);
						}
						else
						{
							krl = this.GenerateSpsComment(value, true, 0);
						}
					}
					else
					{
						krl = this.GenerateSpsComment(value, true, 1);
					}
				}
				else
				{
					krl = this.GenerateSpsComment(value, true, 0);
				}
			}
			else if (DecisionHelper.IsInsideSplineBlock(base.Module, base.Module.LineCursorWasOnOpening))
			{
				if (!DecisionHelper.IsCursorOnSplineMovementInlineform(base.Module))
				{
					krl = this.GenerateSpsComment(value, false, 2);
				}
				else
				{
					krl = this.GenerateSpsComment(value, false, 1);
				}
			}
			else if (DecisionHelper.IsCursorOnSingleSplineMovement(base.Module, base.Module.LineCursorWasOnOpening))
			{
				krl = this.GenerateSpsComment(value, false, 3);
			}
			else
			{
				krl = this.GenerateSpsComment(value, false, 0);
			}
			return krl.Trim();
		}

		/// <summary>
		/// Same level scheme as GenerateKrl, but decided from the paste target line and from the
		/// pasted text's fold model. For a parent fold, level 1 is chosen when the target sits
		/// inside a spline block but not on its start or end, or when the buffer is inside a spline
		/// block or holds spline movements.
		/// </summary>
		private string GenerateKrlOnpaste(string value, InlineFormParameters parameter, int lineToPasteAfter, string pasteBufferString)
		{
			string krl;
			FoldModel foldmodel = IlfFunctions.ConvertStringToFoldModel(pasteBufferString);
			if (IlfFunctions.IsIlfInsertedAsParent(base.Module, base.Variables, lineToPasteAfter))
			{
				if ((DecisionHelper.IsInsideSplineBlock(base.Module, lineToPasteAfter) && !DecisionHelper.IsCursorOnSplineBlockOrEnd(base.Module, lineToPasteAfter)) || DecisionHelper.IsInsideSplineBlock(foldmodel, 1) || (!DecisionHelper.IsInsideSplineBlock(foldmodel, 1) && IlfFunctions.HasBufferSplineMovements(foldmodel)))
				{
					krl = this.GenerateSpsComment(value, true, 1);
				}
				else
				{
					krl = this.GenerateSpsComment(value, true, 0);
				}
			}
			else if (DecisionHelper.IsInsideSplineBlock(base.Module, lineToPasteAfter))
			{
				if (!DecisionHelper.IsCursorOnSplineMovementInlineform(base.Module, lineToPasteAfter))
				{
					krl = this.GenerateSpsComment(value, false, 2);
				}
				else
				{
					krl = this.GenerateSpsComment(value, false, 1);
				}
			}
			else if (DecisionHelper.IsCursorOnSingleSplineMovement(base.Module, lineToPasteAfter))
			{
				krl = this.GenerateSpsComment(value, false, 3);
			}
			else
			{
				krl = this.GenerateSpsComment(value, false, 0);
			}
			return krl.Trim();
		}

		/// <summary>
		/// Example: value "Hi", parent, level 1 gives the brace marker "PSEL1" and no third
		/// parameter. A non-parent at level 0 gives "SE" and appends ", 3:VW_COMMENT". The display
		/// text "-- value --" appears both in the fold title and in parameter "2", which is why
		/// readers strip two characters from each end.
		/// </summary>
		private string GenerateSpsComment(string value, bool isParent, int splineLevel = 0)
		{
			List<string> lines = new List<string>();
			lines.Add(string.Format(";FOLD -- {0} -- ;%{{{1}SE{2}}}%MKUKATPVW,%CVW_COM,%VCOMMENT %P 1:Comment:, 2:-- {0} --{3}", new object[]
			{
			value,
			isParent ? "P" : string.Empty,
			(splineLevel > 0) ? ("L" + splineLevel) : string.Empty,
			isParent ? string.Empty : ", 3:VW_COMMENT"
			}));
			lines.Add(";ENDFOLD");
			string result;
			this.KrlCodeGenerator.GenerateSingleFoldKrl(base.Module.FileName, lines.ToArray(), out result, splineLevel);
			return result;
		}

		/// <summary>
		/// Has three paths by open action: changing a shown fold in place, queuing a pasted fold in
		/// the service, or inserting a new fold. Each path then logs in one of four ways, in order
		/// of preference: by Trp step index, by macro trigger line, between two lines for a parent
		/// with no parent fold, or as a plain command line.
		/// </summary>
		private void WriteKrl(string krl, string pasteBufferString = null)
		{
			FoldParams foldParams = new FoldParams();
			foldParams.Parse(krl);
			// Between-line logging applies only to parent folds with no enclosing parent fold.
			bool logBetweenLines = foldParams["attrib"].ToUpper().Contains("P") && base.ParentFold == null;
			string foldInfo = foldParams["fold"];
			FoldHelper foldHelper = new FoldHelper(base.Module, base.Variables, false);
			KnownTypes vwtype = CodeGeneratorFunctions.GetVWType(base.Module.FileName);
			FoldModel fold = new FoldModel();
			if (!string.IsNullOrEmpty(pasteBufferString))
			{
				fold = IlfFunctions.ConvertStringToFoldModel(pasteBufferString);
			}
			int topLevelLine;
			int cursorLine;
			int makroLine;
			// topLevelLine, cursorLine and makroLine are filled here and then used only to choose and address the log
			// entry. A positive makroLine means the log refers to a macro trigger.
			IlfFunctions.TryGetVwLineNumber(base.Module, out topLevelLine, out cursorLine, out makroLine, fold);
			if (base.OpenReason.OpenAction == OpenActions.ShowSelectedIlf)
			{
				foldHelper.ChangeFold(krl);
				if (vwtype == KnownTypes.Trp)
				{
					int stepIndex = FoldHelper.GetStepIndex(foldHelper.GetParentFoldOfCursorPosition(base.Module.LineCursorWasOnOpening));
					MessageHelper.LogChangeMacroStepCommand(base.Module.FileName, stepIndex, "-- " + this.Expression + " --", foldInfo);
				}
				else if (makroLine > 0)
				{
					MessageHelper.LogChangeMacroTriggerCommand(base.Module.FileName, makroLine, "-- " + this.Expression + " --", foldInfo);
				}
				else if (logBetweenLines)
				{
					MessageHelper.LogChangeSpsCommandBetween(base.Module.FileName, cursorLine, cursorLine + 1, "-- " + this.Expression + " --", foldInfo);
				}
				else
				{
					MessageHelper.LogChangeSpsCommand(base.Module.FileName, cursorLine, topLevelLine, "-- " + this.Expression + " --", foldInfo);
				}
			}
			else if (base.OpenReason.OpenAction == OpenActions.PasteIlf)
			{
				if (IlfFunctions.IsIlfInsertedAsParent(base.Module, base.Variables, base.Module.LineCursorWasOnOpening))
				{
					// Pasted parent folds are queued in groups. A level-1 fold joins the last
					// group when groups exist, or starts the first one when pasteInSpline is set;
					// any other fold opens its own group.
					List<string> newGroup = new List<string>();
					newGroup.Add(krl);
					bool isSplineLevel1 = foldParams.ContainsKey("attrib") && foldParams["attrib"].Contains("L1");
					if (isSplineLevel1 && (this.IlfService.MovementInlineformList.Count > 0 || this.pasteInSpline))
					{
						if (this.IlfService.MovementInlineformList.Count == 0)
						{
							this.IlfService.MovementInlineformList.Add(newGroup);
						}
						else
						{
							this.IlfService.MovementInlineformList.Last<List<string>>().Add(krl);
						}
					}
					else
					{
						this.IlfService.MovementInlineformList.Add(newGroup);
					}
				}
				else
				{
					this.IlfService.AddFold(krl);
				}
				if (vwtype == KnownTypes.Trp)
				{
					int stepIndex = FoldHelper.GetStepIndex(foldHelper.GetParentFoldOfCursorPosition(base.Module.LineCursorWasOnOpening));
					MessageHelper.LogPasteMacroStep(base.Module.FileName, stepIndex, foldInfo);
				}
				else if (makroLine > 0)
				{
					MessageHelper.LogPasteMacroTrigger(base.Module.FileName, makroLine, foldInfo);
				}
				else if (logBetweenLines)
				{
					if (fold != null && fold.Children.Count > 0 && DecisionHelper.IsInsideSplineBlockWithChilds(fold, 1))
					{
						MessageHelper.LogPasteSpsCommandBetween(base.Module.FileName, cursorLine + this.IlfService.BlockCopyLineNumber, cursorLine + this.IlfService.BlockCopyLineNumber + 1, foldInfo);
					}
					else
					{
						MessageHelper.LogPasteSpsCommandBetween(base.Module.FileName, cursorLine + this.IlfService.BlockCopyLineNumber, cursorLine + this.IlfService.BlockCopyLineNumber + 1, foldInfo);
					}
				}
				else
				{
					// The counter shifts each pasted command to the next line: with topLevelLine
					// 10 and a counter of 0, the first fold logs at 11, the next at 12.
					MessageHelper.LogPasteSpsCommand(base.Module.FileName, cursorLine, topLevelLine + 1 + this.IlfService.BlockCopySpsLineNumber, foldInfo);
					++this.IlfService.BlockCopySpsLineNumber;
				}
			}
			else
			{
				// The insert helper reports whether the fold went in as a parent, which
				// NotfiyParentOnChange reads later.
				IlfFunctions.InsertSPSInlineform(krl, base.Module, base.Variables, out this.insertAsParent);
				if (vwtype == KnownTypes.Trp)
				{
					int stepIndex = FoldHelper.GetStepIndex(foldHelper.GetParentFoldOfCursorPosition(base.Module.LineCursorWasOnOpening));
					MessageHelper.LogInsertMacroStep(base.Module.FileName, stepIndex, foldInfo);
				}
				else if (makroLine > 0)
				{
					MessageHelper.LogInsertMacroTrigger(base.Module.FileName, makroLine, foldInfo);
				}
				else if (logBetweenLines)
				{
					MessageHelper.LogInsertSpsCommandBetween(base.Module.FileName, cursorLine, cursorLine + 1, foldInfo);
				}
				else
				{
					MessageHelper.LogInsertSpsCommand(base.Module.FileName, cursorLine, topLevelLine + 1 + this.IlfService.BlockCopySpsLineNumber, foldInfo);
					++this.IlfService.BlockCopySpsLineNumber;
				}
			}
		}

		/// <summary>
		/// With no fold on the line, or a cursor that was on a closed fold, adding is allowed. A
		/// hidden fold refuses. Otherwise the fold's own command, or failing that its parent's
		/// command, must be an accepted parent type.
		/// </summary>
		private bool CanAddFold()
		{
			if (this.foldModulOnLine != null)
			{
				FoldHelper foldHelper = new FoldHelper(base.Module, base.Variables, false);
				if (foldHelper.IsHiddenFold(base.Module.LineCursorIsOn))
				{
					return false;
				}
				if (!base.Module.CursorWasOnClosedFoldOnOpening)
				{
					FoldParams foldParams = new FoldParams();
					foldParams.Parse(this.foldModulOnLine.Text);
					string commandtyp;
					if (foldParams.TryGetValue("command", out commandtyp))
					{
						if (this.IsAcceptedParent(commandtyp))
						{
							return true;
						}
						if (this.foldModulOnLine.Parent != null)
						{
							foldParams.Parse(this.foldModulOnLine.Parent.Text);
							string parentCommandtyp;
							if (foldParams.TryGetValue("command", out parentCommandtyp) && this.IsAcceptedParent(parentCommandtyp))
							{
								return true;
							}
						}
					}
					else if (this.foldModulOnLine.Parent != null)
					{
						foldParams.Parse(this.foldModulOnLine.Parent.Text);
						string parentCommandtyp;
						if (foldParams.TryGetValue("command", out parentCommandtyp) && this.IsAcceptedParent(parentCommandtyp))
						{
							return true;
						}
					}
				}
				else
				{
					return true;
				}
				return false;
			}
			return true;
		}

		/// <summary>
		/// Compares trimmed values without regard to case against five command names; null or empty
		/// input returns false.
		/// </summary>
		private bool IsAcceptedParent(string commandtyp)
		{
			return !string.IsNullOrEmpty(commandtyp) && (commandtyp.Trim().ToUpper().Equals("move8".ToUpper()) || commandtyp.Trim().ToUpper().Equals("suchen8".ToUpper()) || commandtyp.Trim().ToUpper().Equals("step".ToUpper()) || commandtyp.Trim().ToUpper().Equals("spline".ToUpper()) || commandtyp.Trim().ToUpper().Equals("endspline".ToUpper()));
		}

		public string CopiedExpression { get; set; }

		public ILogicIlfGenerator IlfGenerator { get; [UsedImplicitly] private set; }

		public string Expression { get; set; }

		/// <summary>
		/// Reduces to "not inserted as parent and not opened for paste". For example, a new insert
		/// that was not placed as a parent notifies, and any paste does not.
		/// </summary>
		public override bool NotfiyParentOnChange
		{
			get
			{
				return (this.insertAsParent || base.OpenReason.OpenAction != OpenActions.PasteIlf) && !this.insertAsParent;
			}
		}

		/// <summary>
		/// The explicit ILogicBase members forward to the base class, so this provider can be
		/// handed to helpers that take an ILogicBase.
		/// </summary>
		Messages ILogicBase.Messages
		{
			get
			{
				return base.Messages;
			}
		}

		Module ILogicBase.Module
		{
			get
			{
				return base.Module;
			}
		}

		InlineFormOpenReasons ILogicBase.OpenReason
		{
			get
			{
				return base.OpenReason;
			}
		}

		VariableProvider ILogicBase.Variables
		{
			get
			{
				return base.Variables;
			}
		}

		private const string SoftKeyBarName = "Default";
		/// <summary>
		/// Created by OnDisplayInlineForm and read by SaveValuesToGlobalCache and
		/// OnCloseInlineForm.
		/// </summary>
		private InlineFormTextField contentField;
		private FoldModelFold foldModulOnLine;
		private bool insertAsParent;
		private FoldHelper delHelper;
		/// <summary>
		/// Set by CanDelete and read by OnDelete, so CanDelete must run first.
		/// </summary>
		private EditAnswers canDeleteEditAnswers;
		/// <summary>
		/// Set by CanPaste when the cursor is on a spline block and the buffer holds a spline fold;
		/// read by GenerateKrl and WriteKrl.
		/// </summary>
		private bool pasteInSpline;
	}
}
