using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BelneVel.DraraNor.InlineForms.Configuration.Logic;
using BelneVel.DraraNor.InlineForms.Helper;
using BelneVel.DraraNor.InlineForms.Parser.Params;
using BelneVel.DraraNor.InlineForms.Provider;
using BelneVel.Common.Technology.InlineFormGeneration;
using BelneVel.Common.Technology.TechHandler2;
using BelneVel.Common.Technology.TechHandler2.FileWork;
using BelneVel.VWCodeGenerator.Plc;
using Syritia.Components;

namespace BelneVel.DraraNor.InlineForms.Step
{
	/// ***************************************************
	/// <summary>
	/// MakroStepInlineform provider. 
	/// </summary>
	/// ***************************************************
	public class MakroStepInlineform : VvIlfProviderBase
	{
		/// <summary>
		/// The name of the softkey bar.
		/// </summary>
		private const string SoftKeyBarName = "Default";

		/// <summary>
		/// TexttField for comment inlineform
		/// </summary>
		private InlineFormTextField commentTextField;

		/// <summary>
		/// IntField for stepnumber inlineform
		/// </summary>
		private InlineFormIntField stepIndexValueField;

		/// <summary>
		/// Contains the old folded expression.
		/// </summary>
		private string oldExpression;

		/// <summary>
		/// Counter of pasted lines. Paste only one line per paste action for starting macro.
		/// </summary>
		private int countOfCopyLines;

		/// <summary>
		/// cache for thre delete command
		/// </summary>
		private EditAnswers canDeleteEditAnswers;

		/// <summary>
		/// Gets or sets the LogicType.
		/// </summary>
		public LogicTypes LogicType { get; set; }

		/// <summary>
		/// Gets or sets the PlcCommand.
		/// </summary>
		public LogicCommands PlcCommandExpression { get; set; }

		/// <summary>
		/// Never notify the parent on changes
		/// </summary>
		/// <remarks>
		/// Currently we provide no incremental change mechanism and if several submit folds are contained folds are not
		/// inline-able and we can't just call replace.
		/// Thus we trigger a completely new generation for the parent.
		/// </remarks>
		public override bool NotfiyParentOnChange
		{
			get { return false; }
		}

		/// <summary>
		/// Generates the ilf out of the given values. 
		/// </summary>
		/// <param name="value">step number.</param>
		/// <param name="comment">comment in steps</param>
		public void GenerateIlf(int value, string comment)
		{
			var group = this.InlineFormGenerator.AddGroup();
			group.AddLabel("SCHRITT");
			// Step numbers are limited to 1..32000; the bounds are set here and again on Min and
			// Max.
			this.stepIndexValueField = group.AddIntField("StepIndex", 1, 32000, value, this.OnIntValueChanged);
			this.stepIndexValueField.Max = 32000;
			this.stepIndexValueField.Min = 1;
			this.commentTextField = this.InlineFormGenerator.AddTextField("StepComment", comment, this.OnCommentChanged);
			// Comments longer than 128 characters are rejected by the field.
			this.commentTextField.MaxLength = 128;
			// Kept as the "before" text for the change log written in WriteKrl; it must be
			// captured before the user edits either field.
			this.oldExpression = "SCHRITT " + value + " --" + comment + "--";
		}

		/// <summary>
		/// Generates the ilf out of the given string.
		/// </summary>
		/// <param name="foldString">makroStep fold string.</param>
		public void GenerateIlfFromString(string foldString)
		{
			// A fresh LogicCommands is built on every parse so nodes from an earlier fold string
			// never leak into this one.
			this.PlcCommandExpression = new LogicCommands(this.LogicType);

			PlcCommandParser parser = new PlcCommandParser();
			parser.ParseCommand(this.PlcCommandExpression, foldString);

			int value;
			// Node 2 holds the step number; if it is not an integer, TryParse leaves value at 0,
			// which lies below the field minimum of 1.
			int.TryParse(this.PlcCommandExpression.Nodes[2], out value);
			// Node 3 holds the comment text between the "--" markers.
			string comment = this.PlcCommandExpression.Nodes[3];

			this.GenerateIlf(value, comment);

			// Set again after GenerateIlf so the old expression always matches the parsed fold,
			// which is what the change log reports as the previous state.
			this.oldExpression = "SCHRITT " + value + " --" + comment + "--";
		}

		/// <summary>
		/// Saves the fold string of the step to the global cache.
		/// </summary>
		internal override void SaveValuesToGlobalCache()
		{
			// Stored under "ST_NR" so a later form can be prefilled from the cache; the text uses
			// the same SCHRITT fold header layout that GenerateKrl writes.
			this.GlobalCache.AddOrChange("ST_NR", this.GetKrlFoldString());
		}

		/// <summary>
		/// Check if the inline form can be changed
		/// </summary>
		/// <returns>
		/// flag indication whether
		///  inline form can be changed
		/// </returns>
		protected override bool CanChangeInlineForm()
		{
			// check if inline form can be changed
			MakroStepFoldInfo makroStepInfo = new MakroStepFoldInfo(this);

			// The first step of a macro must stay unchanged, so editing is refused with a message.
			if (makroStepInfo.IsCursorOnFirstStep == true)
			{
				this.Messages.ShowMessageFromModule("TPVW", "VwInlineForms#DoNotChangeTheFirstLine");
				return false;
			}

			// A selected program is refused without a message.
			if (this.Module.IsProgramSelected == true)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Check if the inline form can be closed 
		/// </summary>
		/// <returns>
		/// flag indication whether
		///  inline form can be closed
		/// </returns>
		protected override bool CanCloseInlineForm()
		{
			// Check if init is in opening
			if (this.OpenReason.OpenAction == OpenActions.Initialize
				&& this.stepIndexValueField.Value == 1)
			{
				this.Messages.ShowMessageBox("VwInlineForms#TpvwDialogCaption", "VwInlineForms#FirstStepAlreadyExists",
					MessageBoxButtons.Ok, MessageBoxSymbols.OK);
				return false;
			}

			// update all pending inputs
			this.InlineFormGenerator.UpdatePendingInputs();

			// Errors only block closing when the generator also reports them through the message
			// system.
			if (this.InlineFormGenerator.GetErrorsOfInlineform().Count > 0 && !this.InlineFormGenerator.CheckInlineformForErrorsAndWriteMessage(this.Messages))
			{
				return false;
			}

			if (base.CanCloseInlineForm() == false)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Check if the inline form can be deleted
		/// </summary>
		/// <param name="parameters">
		/// Parameters given by folding
		/// </param>
		/// <returns>
		/// Answer whether the inline form can be deleted
		/// </returns>
		protected override EditAnswers CanDelete(InlineFormParameters parameters)
		{
			return this.CanDelete(parameters, EditOperations.Delete);
		}

		/// <summary>
		/// Check if the inline form can be deleted
		/// </summary>
		/// <param name="parameters">
		/// Parameters given by folding
		/// </param>
		/// <param name="operation">
		/// Operation to verify
		/// </param>
		/// <returns>
		/// Answer whether the inline form can be deleted
		/// </returns>
		protected override EditAnswers CanDelete(InlineFormParameters parameters, EditOperations operation)
		{
			// Delete is refused for these macro files while the program is selected; the name
			// check ignores case.
			if (this.Module.FileName.ToLower().Contains("makrosubmit")
				|| this.Module.FileName.ToLower().Contains("makrotrigger")
				|| this.Module.FileName.ToLower().Contains("makrosaw")
				|| this.Module.FileName.ToLower().Contains("makrosps")
				|| this.Module.FileName.ToLower().Contains("makrostep")
				|| this.Module.FileName.ToLower().Contains("makroneustart"))
			{
				if (this.Module.IsProgramSelected == true)
				{
					this.Messages.ShowMessageFromModule("TPVW", "VwInlineForms#DeleteNotAllowedIfFileSelected");
					return EditAnswers.NoContinue;
				}
			}

			// A selection reaching into the second top-level fold or above would remove the first
			// step, so it is refused. TopLevelFolds must hold at least two folds here.
			if (this.Module.SelectionSpan.HasContent == true
				&& this.Module.SelectionSpan.FirstLine <= this.Module.FoldModel.TopLevelFolds[1].EndLine.LineNumber)
			{
				this.Messages.ShowMessageFromModule("TPVW", "VwInlineForms#CommandNotAllowed");
				this.Messages.ShowMessageFromModule("TPVW", "VwInlineForms#DoNotDeleteTheFirstLine");
				return EditAnswers.NoContinue;
			}

			var makroStepInfo = new MakroStepFoldInfo(this);

			if (makroStepInfo.IsCursorOnFirstStep == true)
			{
				this.Messages.ShowMessageFromModule("TPVW", "VwInlineForms#CommandNotAllowed");
				this.Messages.ShowMessageFromModule("TPVW", "VwInlineForms#DoNotDeleteTheFirstLine");
				return EditAnswers.NoContinue;
			}

			// Cached so OnDelete knows this check already passed and only logs the deletion.
			this.canDeleteEditAnswers = EditAnswers.Delete;
			return EditAnswers.Delete;
		}

		/// <summary>
		/// Check if the inline form can be opened
		/// </summary>
		/// <returns>
		/// flag indication whether
		///  inline form can be opened
		/// </returns>
		protected override bool CanOpenInlineForm()
		{
			// check if inline form can be opened
			MakroStepFoldInfo makroStepInfo = new MakroStepFoldInfo(this);
			var foldHelp = new FoldHelper(this.Module, this.Variables, false);

			// Inserting before the macro begin or after a hidden fold inside the macro is not
			// allowed.
			if (makroStepInfo.IsSPSBeforeMakroBegin)
			{
				this.Messages.ShowMessageFromModule("TPVW", "VwInlineForms#CommandNotAllowed");
				this.Messages.ShowMessageFromModule("TPVW", "VwInlineForms#DoNotInsertBeforeFirstLine");
				return false;
			}
			else if (makroStepInfo.IsSPSInMakroAfterHiddenFold)
			{
				this.Messages.ShowMessageFromModule("TPVW", "VwInlineForms#InstructionOnThisPositionNotAllowed");
				return false;
			}

			// Steps may not be placed inside a child position or into a selected program.
			if (foldHelp.IsCursorOnChildPosition(this.Module.LineCursorWasOnOpening)
				|| this.Module.IsProgramSelected == true)
			{
				this.Messages.ShowMessageFromModule("TPVW", "VwInlineForms#InstructionOnThisPositionNotAllowed");
				return false;
			}

			// An insert needs an empty line or a closed fold under the cursor.
			if (this.OpenReason.OpenAction == OpenActions.Insert
				&& foldHelp.IsCursorOnEmptyLine(this.Module.LineCursorIsOn) == false
				&& this.Module.IsCursorOnClosedFold == false)
			{
				this.Messages.ShowMessageFromModule("TPVW", "VwInlineForms#InstructionOnThisPositionNotAllowed");
				return false;
			}

			return true;
		}

		/// <summary>
		/// Check if the inline form can be paste to specific position
		/// </summary>
		/// <param name="parameters">
		/// Parameters given by folding
		/// </param>
		/// <param name="pasteBuffer">
		/// To paste
		/// </param>
		/// <returns>
		/// Answer whether the inline form can be paste
		/// </returns>
		protected override EditAnswers CanPaste(InlineFormParameters parameters, IPasteBuffer pasteBuffer)
		{
			// Paste uses the same position rules as opening, plus the module-level check for
			// pasting this logic type.
			if (this.CanOpenInlineForm() && IlfFunctions.CanSPSBePastedToModule(this.Module, this.ProviderVariant.ConvertToLogicType(), this.Messages, this.IlfService))
			{
				return EditAnswers.Continue;
			}
			else
			{
				return EditAnswers.NoContinue;
			}
		}

		/// <summary>
		/// check CanCopy
		/// </summary>
		/// <param name="foldParams">as InlineFormParameters</param>
		/// <returns>as EditAnswers</returns>
		protected override EditAnswers CanCopy(InlineFormParameters foldParams)
		{
			// A new copy restarts paste progress at the first line of the buffer.
			this.countOfCopyLines = 0;
			return EditAnswers.Continue;
		}

		/// <summary>
		/// check OnPaste
		/// </summary>
		/// <param name="parameters">as InlineFormParameters</param>
		/// <param name="pasteBuffer">as IPasteBuffer</param>
		/// <param name="lineToPasteAfter">as int</param>
		/// <returns>as int</returns>
		protected override int OnPaste(InlineFormParameters parameters, IPasteBuffer pasteBuffer, int lineToPasteAfter)
		{
			// Filter empty entries and split by crlf.
			string[] lines = pasteBuffer.EditedString.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);

			// Once every line of the buffer has been pasted, the counter wraps to 0 so the next
			// paste starts from the top again.
			if (this.countOfCopyLines >= lines.Length)
			{
				this.countOfCopyLines = 0;
			}

			// Only the lines not yet pasted are passed on; for example with 10 lines and a counter
			// of 4, lines 4 to 9 are joined.
			string st = string.Join("\r\n", lines, this.countOfCopyLines, lines.Length - this.countOfCopyLines);

			// Split copied text after removing unused whitespaces and newlines. In case of a makrostep we have only one fold
			string[] arrayToPaste = IlfFunctions.GetCurrentFoldFromPasteBuffer(parameters, st).Text.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
			// Advance by the lines of the fold taken now, so each paste action consumes one fold
			// from the buffer.
			this.countOfCopyLines += arrayToPaste.Count();

			// Copy mode “last and first line only” is set. Paste only first and last step of macroStep.
			if (!Functions.ReadBlockInsertMode())
			{
				// Keeps only the fold start and end lines, dropping the inner step commands.
				// Assumes the fold has at least one line.
				arrayToPaste = new[] { arrayToPaste[0], arrayToPaste[arrayToPaste.Length - 1] };
			}

			string krl;

			KrlCodeGenerator.GenerateSingleFoldKrl(this.Module.FileName, arrayToPaste, out krl);

			// Add text to current krl and update the module
			this.WriteKrl(krl.Trim());

			// Needed for copying a Folded block, if the first line is a SPS command.
			// Selected cursor must put to the step of macroSps parent fold.
			return this.Module.LineCursorIsOn;
		}

		/// <summary>
		/// Called when the inline form is deleted
		/// </summary>
		/// <param name="parameters">Parameters given by folding</param>
		protected override void OnDelete(InlineFormParameters parameters)
		{
			// Überprüfen ob ein Bereich selektiert ist
			FoldHelper helper = new FoldHelper(this.Module, this.Variables, true);

			// When CanDelete already approved, deletion itself happens elsewhere; only the log is
			// written here.
			if (this.canDeleteEditAnswers == EditAnswers.Delete)
			{
				foreach (KeyValuePair<int, LogOutputLine> pairs in helper.GetDictionary)
				{
					MessageHelper.LogDeleteSpsCommand(this.Module.FileName, pairs.Key, pairs.Value);
				}
			}
			else if (this.Module.SelectionSpan.HasContent == true)
			{
				foreach (KeyValuePair<int, LogOutputLine> pairs in helper.GetDictionary)
				{
					MessageHelper.LogDeleteSpsCommand(this.Module.FileName, pairs.Key, pairs.Value);
				}

				// After deleting a selection the cursor moves to the line above its start.
				this.Module.DeleteLines(helper.GetStartline, helper.GetDeleteCount);
				this.Module.LineCursorIsOn = helper.GetStartline - 1;
				this.Module.LineCursorWasOnOpening = helper.GetStartline - 1;
			}
			else
			{
				base.OnDelete(parameters);

				// Logic Fold suchen
				FoldModelFold foldToDelete = this.Module.FoldModel.GetFoldByLineNumber(this.Module.LineCursorIsOn);

				foreach (KeyValuePair<int, LogOutputLine> pairs in helper.GetDictionary)
				{
					MessageHelper.LogDeleteSpsCommand(this.Module.FileName, pairs.Key, pairs.Value);
				}

				if (foldToDelete != null)
				{
					// The cursor ends one line above the removed fold.
					int lineFoldCursor = this.Module.LineCursorIsOn - 1;
					this.Module.DeleteLines(this.Module.LineCursorIsOn, foldToDelete.Lines.Count());
					this.Module.LineCursorIsOn = lineFoldCursor;
				}
			}
		}

		/// <summary>
		/// check OnChildChanged
		/// </summary>
		/// <param name="parameters">as FoldedParamsParser</param>
		/// <param name="changedChildParameters">as InlineFormParameters</param>
		/// <returns>as HandleChildChanged</returns>
		protected override HandleChildChanged OnChildChanged(FoldParamsParser parameters, InlineFormParameters changedChildParameters)
		{
			// Without a fold line number the change cannot be mapped to a parent fold and is left
			// to others.
			if (!parameters.ContainsKey("FoldLineNumber"))
			{
				return HandleChildChanged.NotHandled;
			}

			FoldModelFold foldToReplace = this.Module.FoldModel.GetFoldByLineNumber(int.Parse(parameters["FoldLineNumber"], CultureInfo.InvariantCulture));
			if (foldToReplace == null)
			{
				return HandleChildChanged.NotHandled;
			}

			// Initialisierung der Parameter
			this.Initialize(parameters);

			// Überprüfung, ob überhaupt ein Wert für die Logikvariante übergeben ist.
			if (!this.Parameters.ContainsKey("IlfVariant"))
			{
				// A change without a logic variant cannot be regenerated, so it is treated as a
				// hard error.
				throw new Exception("Ilf variant not found");
			}

			// Combain oenline form with krl
			string foldTextToReplace = foldToReplace.StartLine.Text + "\r\n";
			bool newLineAdded = false;
			var pasteHelper = new FoldHelper(this.Module, this.Variables, false);

			// Wenn PasteBlock, dann alle Schritte in der Schleife auslesen
			if (this.OpenReason.OpenAction == OpenActions.Change
				&& parameters.ContainsKey("OpenAction")
				&& parameters["OpenAction"] == OpenActions.Insert.ToString()
				&& this.IlfService.IsBlockFinished)
			{
				foreach (FoldModelFold child in foldToReplace.DirectChildFolds)
				{
					// Paste target is an empty child: pasted rows take its place, and the empty
					// child itself is dropped below.
					if (!newLineAdded && child.StartLine.LineNumber == this.IlfService.LineToPasteBlockAfter && pasteHelper.IsEmptyChild(this.IlfService.LineToPasteBlockAfter))
					{
						newLineAdded = true;
						foldTextToReplace = this.PasteBlockSelected(foldTextToReplace);
					}

					// Target is the opened parent line: the first child is kept first, then the
					// pasted rows follow.
					if (!newLineAdded && child.StartLine.LineNumber > this.IlfService.LineToPasteBlockAfter && pasteHelper.IsCursorOnOpenedParentFold(this.IlfService.LineToPasteBlockAfter))
					{
						newLineAdded = true;
						foldTextToReplace += child.Text + "\r\n";
						foldTextToReplace = this.PasteBlockSelected(foldTextToReplace);
					}

					// First child after the target: pasted rows go in front of it.
					if (!newLineAdded && child.StartLine.LineNumber > this.IlfService.LineToPasteBlockAfter)
					{
						newLineAdded = true;
						foldTextToReplace = this.PasteBlockSelected(foldTextToReplace);
					}

					// Empty children are dropped from the rebuilt fold.
					if (pasteHelper.IsEmptyChild(child.StartLine.LineNumber) == false)
					{
						foldTextToReplace += child.Text + "\r\n";
					}

					// Target is a filled child: pasted rows follow it.
					if (!newLineAdded && child.StartLine.LineNumber == this.IlfService.LineToPasteBlockAfter && pasteHelper.IsCursorOnChildPosition(this.IlfService.LineToPasteBlockAfter))
					{
						newLineAdded = true;
						foldTextToReplace = this.PasteBlockSelected(foldTextToReplace);
					}
				}

				foldTextToReplace += foldToReplace.EndLine.Text;
			}
			else
			{
				// Nur das aktuelle Fold setzen
				foldTextToReplace = foldToReplace.Text;
			}

			// The inline form list is reset only after the rows were consumed by
			// PasteBlockSelected.
			this.IlfService.InitializeInlineFormList();

			string[] array = foldTextToReplace.Split(new[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
			string krl;

			bool success = KrlCodeGenerator.GenerateSingleFoldKrl(this.Module.FileName, array, out krl);

			if (success)
			{
				// The whole parent fold is replaced because changes are not applied incrementally.
				this.Module.Replace(foldToReplace, krl.Trim());

				return HandleChildChanged.Handled;
			}
			else
			{
				// Generation failure leaves the module unchanged.
				return HandleChildChanged.Rejected;
			}
		}

		/// <summary>
		/// Called when the inline form is closed
		/// </summary>
		/// <param name="accept">
		/// true if change should be accepted, otherwise false
		/// </param>
		protected override void OnCloseInlineForm(bool accept)
		{
			if (accept)
			{
				int indexValue = this.stepIndexValueField.Value;
				string commentValue = this.commentTextField.Value;
				string resultKrl = this.GenerateKrl(indexValue, commentValue, this.OpenReason.OpenAction);

				if (this.OpenReason.OpenAction == OpenActions.Initialize)
				{
					int index = this.stepIndexValueField.Value;

					MakroStepFoldInfo info = new MakroStepFoldInfo(this);
					// When the chosen number already exists, the user may renumber the following
					// steps instead of inserting a duplicate.
					if (info.ContainsStep(index)
						&& this.Messages.ShowMessageBox(
							"VwInlineForms#TpvwDialogCaption",
							"VwInlineForms#ReorganizeSteps",
							MessageBoxButtons.YesNo,
							MessageBoxSymbols.Question,
							index) == MessageBoxButtons.Yes)
					{
						// Replace all folds in folded file
						List<FoldModelFold> newFolds;
						List<FoldModelFold> currentFolds = info.AdjustStepNumber(this.KrlCodeGenerator, resultKrl, this.Module.LineCursorWasOnOpening, index, this.OpenReason.OpenAction, out newFolds);
						// Returns without calling the base close; the base only runs on the other
						// paths.
						this.ReplaceAllFolds(newFolds, currentFolds);
						return;
					}
					else
					{
						// Replace current line
						this.WriteKrl(resultKrl);
					}
				}
				else
				{
					// Replace current line
					this.WriteKrl(resultKrl);
				}
			}

			// Deleting all panels which are added due to the creation of the child inline form.
			base.OnCloseInlineForm(accept);
		}

		/// <summary>
		/// Called when the inline form should be shown.
		/// </summary>
		/// <param name="parameters">Parameters given by folding</param>
		/// <param name="transferParameters">Parameters which also stored by the foo</param>
		/// <returns>
		/// The UI of inline form
		/// </returns>
		protected override System.Windows.Controls.Control OnDisplayInlineForm(InlineFormParameters parameters, object[] transferParameters)
		{
			// Initialisierung der Parameter
			this.Initialize(parameters);

			// Source order: an explicit line, then the cached fold for this logic type, then a
			// default step 1 with no comment.
			if (parameters.ContainsKey("line"))
			{
				// generate Ilf from line parameter
				this.GenerateIlfFromString(parameters["line"]);
			}
			else if (this.GlobalCache != null && this.GlobalCache.ContainsKey(this.LogicType.ToString().ToUpper()))
			{
				this.GenerateIlfFromString(this.GlobalCache.GetValue<string>(this.LogicType.ToString().ToUpper()));
			}
			else
			{
				this.GenerateIlf(1, string.Empty);
			}

			if (this.SoftKeyBars != null)
			{
				this.SoftKeyBars[SoftKeyBarName].Show();
			}

			return this.InlineFormGenerator.GenerateControl(string.Empty);
		}

		/// <summary>
		/// /Replace subinline forms in MacroStep/MacroState
		/// </summary>
		/// <param name="currentFolds">Current folds from module</param>
		/// <param name="newFolds">new folds</param>
		private void ReplaceAllFolds(List<FoldModelFold> currentFolds, List<FoldModelFold> newFolds)
		{
			using (new MiniProfiler())
			{
				int lineCount = 0;
				List<string> foldsToReplace = new List<string>();

				foreach (FoldModelFold fold in newFolds)
				{
					foldsToReplace.Add(fold.Text);
				}

				foreach (FoldModelFold fold in currentFolds)
				{
					// Counts non-empty CRLF lines of the folds being replaced, which ReplaceFolds
					// needs as the span to remove.
					lineCount += fold.Text.Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries).Count();
				}

				this.Module.ReplaceFolds(currentFolds, foldsToReplace, lineCount);
			}
		}

		/// <summary>
		/// generate Krl code from oline code
		/// </summary>
		/// <param name="indexValue">IndexValue</param>
		/// <param name="commentValue">CommentValue</param>
		/// <param name="openActions">Current openAction</param>
		/// <returns>Krl code</returns>
		private string GenerateKrl(int indexValue, string commentValue, OpenActions openActions)
		{
			List<string> krlCommands = new List<string>();

			krlCommands.Add($";FOLD SCHRITT {indexValue} --{commentValue}--;%{"{P}"}%MKUKATPVW,%CSTEP,%VST_NR,%P 1:SCHRITT , 2:{indexValue}, 3:{commentValue}");

			// Sps command parsen und einfuegen
			if (openActions != OpenActions.Initialize)
			{
				foreach (FoldModelFold fold in this.ChildFolds)
				{
					foreach (FoldModelEntryBase token in fold.Children)
					{
						krlCommands.Add(token.Text);
					}
				}
			}

			krlCommands.Add(";ENDFOLD");

			string[] array = krlCommands.ToArray();
			string krl;

			this.KrlCodeGenerator.GenerateSingleFoldKrl(this.Module.FileName, array, out krl);

			return krl.Trim();
		}

		/// <summary>
		/// Get the krl Code of macro Cache.
		/// </summary>
		/// <returns>KRL code</returns>
		private string GetKrlFoldString()
		{
			return $"; FOLD  SCHRITT {this.stepIndexValueField.Value} --{this.commentTextField.Value}-- ;%{"{P}"}%MKUKATPVW %CSTEP,%VST_NR,%P 1: SCHRITT , 2:{this.stepIndexValueField.Value}, 3:{this.commentTextField.Value}";
		}

		/// <summary>
		/// Init this instance.
		/// </summary>
		/// <param name="parameters">parameters which given by folding</param>
		private void Initialize(InlineFormParameters parameters)
		{
			// Mapping der Parameter
			this.MapParameters(parameters);

			// Logic type comes from the provider variant first, then the "IlfVariant" parameter,
			// then the global cache; the first found wins.
			if (!string.IsNullOrEmpty(this.ProviderVariant))
			{
				this.LogicType = this.ProviderVariant.ConvertToLogicType();
				return;
			}

			if (this.Parameters.ContainsKey("IlfVariant"))
			{
				this.LogicType = Parameters["IlfVariant"].ConvertToLogicType();
				return;
			}

			if (this.GlobalCache.ContainsKey("IlfVariant"))
			{
				this.LogicType = this.GlobalCache.GetValue<LogicTypes>("IlfVariant");
			}
		}

		/// <summary>
		/// Mapping der Parameter
		/// </summary>
		/// <param name="parameters">Parameters which given by folding</param>
		private void MapParameters(InlineFormParameters parameters)
		{
			this.Parameters = new InlineFormParameters();

			// Without a "variant" entry the incoming parameters are discarded and only the
			// provider variant is kept.
			if (parameters == null || parameters.ContainsKey("variant") == false)
			{
				if (!string.IsNullOrEmpty(this.ProviderVariant))
				{
					this.Parameters.AddOrChange("variant", this.ProviderVariant.ToUpper());
				}

				return;
			}

			foreach (KeyValuePair<String, String> item in parameters)
			{
				string key = item.Key;
				this.Parameters.AddOrChange((string.IsNullOrEmpty(key)) ? item.Key : key, item.Value);
			}
		}

		/// <summary>
		/// Called when the comment changed within subinline form
		/// </summary>
		/// <param name="child">changed child</param>
		/// <param name="oldValue">old value</param>
		/// <param name="newValue">new value</param>
		private void OnCommentChanged(ChildBase child, string oldValue, string newValue)
		{
		}

		/// <summary>
		/// Called when the step number changed within subinline form
		/// </summary>
		/// <param name="child">changed child</param>
		/// <param name="oldValue">old value</param>
		/// <param name="newValue">new value</param>
		private void OnIntValueChanged(ChildBase child, int oldValue, int newValue)
		{
		}

		/// <summary>
		/// Write krl to original krl.
		/// </summary>
		/// <param name="krl">from inlineform generatec krl</param>
		private void WriteKrl(string krl)
		{
			var foldhelp = new FoldHelper(this.Module, this.Variables, false);

			var foldParse = new FoldParams();
			foldParse.Parse(krl);

			string comment = foldParse["fold"];
			int steinumber;
			// A missing or non-numeric step value leaves the number at 0 in the log.
			int.TryParse(foldParse["2"], out steinumber);

			int procLineNumber;
			int sps;
			int psLine;

			IlfFunctions.TryGetVwLineNumber(this.Module, out procLineNumber, out psLine, out sps);

			// Change rewrites the fold in place, insert uses the current cursor, and other actions
			// use the cursor position from opening.
			if (this.OpenReason.OpenAction == OpenActions.Change)
			{
				foldhelp.ChangeFold(krl);
				MessageHelper.LogChangeParentMacroStepCommand(this.Module.FileName, procLineNumber, steinumber, this.oldExpression, comment);
			}
			else if (this.OpenReason.OpenAction == OpenActions.Insert)
			{
				foldhelp.InsertAsParent(krl, this.Module.LineCursorIsOn, this.Module.IsCursorOnClosedFold);

				// log for the new folded makro step
				MessageHelper.LogPasteParentMacroStep(this.Module.FileName, procLineNumber, steinumber, comment);
				var parssedkrlList = krl.ConvertStringToFoldModel();

				// Every child of the inserted fold that carries a parameter 2 is logged as a
				// pasted step.
				foreach (FoldModelFold fold in parssedkrlList.TopLevelFolds)
				{
					foreach (FoldModelFold child in fold.DirectChildFolds)
					{
						var foldParams = new FoldParams();
						foldParams.Parse(child.Text);
						if (foldParams.ContainsKey("2"))
						{
							MessageHelper.LogPasteMacroStep(this.Module.FileName, steinumber, foldParams["2"]);
						}
					}
				}
			}
			else
			{
				foldhelp.InsertAsParent(krl, this.Module.LineCursorWasOnOpening, this.Module.CursorWasOnClosedFoldOnOpening);
				MessageHelper.LogInsertParentMacroStep(this.Module.FileName, procLineNumber, steinumber, comment);
			}
		}

		/// <summary>
		/// Paste the block
		/// </summary>
		/// <param name="foldText">text for current fold</param>
		/// <returns>string without PasteCommands</returns>
		private string PasteBlockSelected(string foldText)
		{
			foreach (string row in this.IlfService.InlineFormList)
			{
				foldText += row + "\r\n";
			}

			return foldText;
		}
	}
}
