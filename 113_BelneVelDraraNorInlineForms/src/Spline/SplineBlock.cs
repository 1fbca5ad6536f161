/*
 * Implements the inline form for a spline block, the header fold that opens a spline, with the
 * per-point spline folds and an end fold following it. The check methods (CanOpenInlineForm,
 * CanPaste, CanCopy, CanDelete, CanCloseInlineForm) decide whether an edit may go ahead. The three
 * edit paths are closing the form, a block change and a paste. Each path builds fields and
 * behavior, redeclares the block's motion-parameter variable, turns GetFold's text into KRL
 * through GenerateKrl, and then writes or queues that KRL. State carries between calls: CanDelete
 * stores the answer that OnDelete reads, OnBlockChange stores the start and end flags that
 * DoBlockChangeBySplineBlock uses, and KeepPositionActive travels through the "keepposition"
 * changed value. A change of tool or base on a block that has child points starts keep-position
 * handling for every point in the spline.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using BRAVIDOR.KRC.VW.Parser;
using BelneVel.Common.Technology.Common.Injection;
using BelneVel.Common.Technology.InlineFormGeneration;
using BelneVel.Common.Technology.TechHandler2;
using BelneVel.Common.Technology.TechHandler2.FileWork;
using BelneVel.DraraNor.InlineForms.Behavior;
using BelneVel.DraraNor.InlineForms.Configuration;
using BelneVel.DraraNor.InlineForms.Helper;
using BelneVel.DraraNor.InlineForms.Interfaces;
using BelneVel.DraraNor.InlineForms.Fields;


namespace BelneVel.DraraNor.InlineForms.Spline
{
	/// <summary>
	/// The explicit interface members below only forward to the inherited members, so IMovementBase
	/// and IIlfProvider callers see and set the same state as the base class.
	/// </summary>
	public class SplineBlock : SplineBase, IMovementBase, IIlfProvider
	{
		public override MovementTypes MovementType { get; protected set; }
		List<FoldModelFold> IMovementBase.ChildFolds { get { return ChildFolds; } }
		FoldModelFold IMovementBase.ParentFold { get { return ParentFold; } }
		CommandProvider IIlfProvider.Commands { get { return Commands; } set { Commands = value; } }
		ConfigurationAccess IIlfProvider.Configuration { get { return Configuration; } set { Configuration = value; } }
		IDataAccessProvider IIlfProvider.DataProvider { get { return DataProvider; } set { DataProvider = value; } }
		GlobalCache IIlfProvider.GlobalCache { get { return GlobalCache; } }
		InjectionManager IIlfProvider.Injection { get { return Injection; } set { Injection = value; } }
		InlineFormGenerator IIlfProvider.InlineFormGenerator { get { return InlineFormGenerator; } set { InlineFormGenerator = value; } }
		Jogging IIlfProvider.Jogging { get { return Jogging; } set { Jogging = value; } }
		BelneVel.Common.Technology.TechHandler2.Math IIlfProvider.Math { get { return Math; } set { Math = value; } }
		Messages IIlfProvider.Messages { get { return Messages; } set { Messages = value; } }
		string IIlfProvider.MigrationMode { get { return MigrationMode; } }
		Module IIlfProvider.Module { get { return Module; } set { Module = value; } }
		ModuleParameters IIlfProvider.ModuleParameters { get { return ModuleParameters; } set { ModuleParameters = value; } }
		InlineFormOpenReasons IIlfProvider.OpenReason { get { return OpenReason; } }
		string IIlfProvider.OptionPackageName { get { return OptionPackageName; } }
		string IIlfProvider.ProviderCommand { get { return ProviderCommand; } }
		string IIlfProvider.ProviderName { get { return ProviderName; } }
		string IIlfProvider.ProviderVariant { get { return ProviderVariant; } }
		ResourceProvider IIlfProvider.Resources { get { return Resources; } set { Resources = value; } }
		IServiceProvider IIlfProvider.ServiceProvider { get { return ServiceProvider; } }
		SoftKeyBarProvider IIlfProvider.SoftKeyBars { get { return SoftKeyBars; } set { SoftKeyBars = value; } }
		UserAccessProvider IIlfProvider.UserAccess { get { return UserAccess; } set { UserAccess = value; } }
		VariableProvider IIlfProvider.Variables { get { return Variables; } set { Variables = value; } }
		/// <summary>
		/// Set by CanDelete and read by OnDelete; the value MarkedLinesDeleted makes OnDelete only
		/// log the delete.
		/// </summary>
		private EditAnswers _canDeleteEditAnswers;
		/// <summary>
		/// blockStart and blockEnd are copied from OnBlockChange's isStart and isEnde.
		/// DoBlockChangeBySplineBlock uses blockStart to reset the shared block list and passes
		/// blockEnd to ReplaceBlockChanges.
		/// </summary>
		bool blockStart;
		bool blockEnd;
		public string CopiedBlock { get; set; }
		public override bool NotfiyChildrenOnChange { get { return false; } }
		public override bool NotfiyParentOnChange { get { return false; } }
		/// <summary>
		/// Gives -1 when there is no "base" field or the field is not an IntInlineFormField.
		/// </summary>
		public override int GetBaseNumber
		{
			get
			{
				IntInlineFormField baseField = GetField("base") as IntInlineFormField;
				if (baseField != null)
					return baseField.Value;
				else
					return -1;
			}
		}
		/// <summary>
		/// Reads the "robwzg" field the same way as GetBaseNumber, with -1 as the fallback.
		/// </summary>
		public override int GetToolNumber
		{
			get
			{
				IntInlineFormField toolField = GetField("robwzg") as IntInlineFormField;
				if (toolField != null)
					return toolField.Value;
				else
					return -1;
			}
		}
		/// <summary>
		/// Names the field configuration that GenerateFold loads through AddConfiguredFields.
		/// </summary>
		public override string GetConfigurationName
		{ get { return "SplineBlock"; } }
		/// <summary>
		/// Uses the same case-insensitive test on the ORIConst field as ConvertOriType, so it is
		/// true exactly when ConvertOriType gives "CONSTANT".
		/// </summary>
		public bool IsConstOriType
		{
			get
			{
				if (GetstringFieldValue("ORIConst").IndexOf("ein", StringComparison.OrdinalIgnoreCase) >= 0)
					return true;
				else
					return false;
			}
		}
		public override void ChangeVisibilityOfFields() { }
		/// <summary>
		/// The base initialization runs first, and then the behavior is chosen from MovementType.
		/// </summary>
		public override void Initialize()
		{
			base.Initialize();
			SetBehavior();
		}
		/// <summary>
		/// Redeclares a VW_SPARA_TYP variable named after the point with "_BD" appended in the
		/// module's file, so "P3" gives "P3_BD". Its value is the structure from GetMparaString.
		/// Any exception is turned into an internal-error message and a false result, and the
		/// callers in this class ignore that result.
		/// </summary>
		internal bool RedeclareMparams(string point)
		{
			try
			{
				Functions.Redeclare(Variables, Module.FileName, "VW_SPARA_TYP", point + "_BD", GetMparaString(point));
				return true;
			}
			catch
			{
				MessageHelper messageHelper = new MessageHelper(Messages);
				messageHelper.MsgInternalError();
				return false;
			}
		}
		#region Base Class Member
		/// <summary>
		/// Refuses a copy when no top-level fold lies under the cursor or that fold's text contains
		/// "%VEND", which is the end fold of the spline. It also refuses when the selection does
		/// not hold the complete block.
		/// </summary>
		protected override EditAnswers CanCopy(InlineFormParameters foldParams)
		{
			FoldModelFold tfold = IlfFunctions.GetTopLevelFold(Module, Module.LineCursorIsOn);
			// Check wheather is FoldBlock in a CMOV or CSPLINEEND/BLOCK
			if (tfold == null || tfold.Text.Contains("%VEND"))
				return EditAnswers.No;
			else if (!IlfFunctions.IsCompleteBlockCopied(Module, Messages))
				return EditAnswers.No;
			return EditAnswers.Yes;
		}
		/// <summary>
		/// Pending inputs are flushed before the error query, so errors from the latest keystrokes
		/// count. When errors exist, the result comes from the check that writes the message.
		/// </summary>
		protected override bool CanCloseInlineForm()
		{
			// 1. Check for errors
			InlineFormGenerator.UpdatePendingInputs();
			if (InlineFormGenerator.GetErrorsOfInlineform().Count > 0)
				return InlineFormGenerator.CheckInlineformForErrorsAndWriteMessage(Messages);
			// 2. check and ask for children to be moved with the block
			if (OpenReason.OpenAction == OpenActions.EditBlock || OpenReason.OpenAction == OpenActions.BlockChange)
			{
				InlineFormParameters changedParameter = GetChangedValues();
				bool blockHasChildren = IlfFunctions.HasSplineBlockChildren(Module, Module.LineCursorWasOnOpening);
				if ((changedParameter.ContainsKey("robwzg") || changedParameter.ContainsKey("base")) & blockHasChildren)
				{
					bool doEdit;
					bool res = CheckDoKeepPosition(out doEdit, false, false);
					if (doEdit)
						return res;
					else if (!TouchUp.CheckImplicitTouchUpCondition())
						return false;
				}
			}
			return true;
		}
		/// <summary>
		/// Forwards with EditOperations.Unknown.
		/// </summary>
		protected override EditAnswers CanDelete(InlineFormParameters parameters)
		{
			return CanDelete(parameters, EditOperations.Unknown);
		}
		/// <summary>
		/// Starts from the answer cached in IlfService. With a selection, the answer is computed
		/// again and published only when the fold at the selection's first line contains the "line"
		/// parameter, so calls for the other folds in that selection reuse it. Without a selection
		/// the answer is computed fresh and not published.
		/// </summary>
		protected override EditAnswers CanDelete(InlineFormParameters parameters, EditOperations operation)
		{
			_canDeleteEditAnswers = IlfService.CanDeleteAnswer;
			if (Module.SelectionSpan.HasContent)
			{
				int startLine = Module.SelectionSpan.StartLine;
				FoldModelFold simpleMovementFold = Module.FoldModel.GetFoldByLineNumber(startLine);
				if (simpleMovementFold.StartLine.Text.Contains(parameters["line"]))
				{
					_canDeleteEditAnswers = IlfFunctions.CanDeleteInlineform(operation, Module, Messages);
					IlfService.CanDeleteAnswer = _canDeleteEditAnswers;
				}
			}
			else
			{
				_canDeleteEditAnswers = IlfFunctions.CanDeleteInlineform(operation, Module, Messages);
			}
			return _canDeleteEditAnswers;
		}
		protected override bool CanDoBlockChange(InlineFormParameters parameters)
		{
			return true;
		}
		/// <summary>
		/// The checks run in order and the first failure stops them. A cursor on a global comment
		/// is accepted before the folge/UP check and the spline-fold check.
		/// </summary>
		protected override bool CanOpenInlineForm()
		{
			if (!base.CanOpenInlineForm())
				return false;
			// 1. check cursor crossed folge start
			bool isBeforeFolge = DecisionHelper.IsCursorBeforeFolgeStart(Module, Messages);
			if (isBeforeFolge)
				return false;
			bool isOnGlobalCmt = DecisionHelper.IsCursorOnGlobalComment(Module, Messages);
			if (isOnGlobalCmt)
				return true;
			// 2. check folge or up
			if (!DecisionHelper.IsFolgeOrUp(Module.FileName))
			{
				Messages.ShowMessageFromModule("TPVW", "VwInlineForms#InstrOnlyInFolgeAndUPAllowed",new string[] { });
				return false;
			}
			// 3. check if inside any spline fold
			FoldModelFold tfSplineBlock = IlfFunctions.GetSplineBlockFold(Module.FoldModel, Module.LineCursorWasOnOpening);
			FoldModelFold tfSplineEnd = IlfFunctions.GetSplineEndFold(Module.FoldModel, Module.LineCursorWasOnOpening);
			if (tfSplineBlock != null && tfSplineEnd != null && Module.LineCursorWasOnOpening < tfSplineEnd.StartLine.LineNumber && Module.LineCursorWasOnOpening > tfSplineBlock.EndLine.LineNumber)
			{
				Messages.ShowMessageFromModule("TPVW", "VwInlineForms#NotAllowedInsideAnSplineFold", new string[] { });
				return false;
			}
			return DecisionHelper.IsSplineBlockAllowed(Module, Messages);
		}
		/// <summary>
		/// Refuses the SplineBlock "End" variant, compared case-insensitively. A paste after the
		/// cursor with the program selected is also refused when the buffer holds %CCONTROL
		/// followed by %VJUMP or %VLABEL.
		/// </summary>
		protected override EditAnswers CanPaste(InlineFormParameters parameters, IPasteBuffer pasteBuffer)
		{
			if ((parameters.ContainsKey("Command") && parameters.ContainsKey("IlfVariant"))
			    && parameters["Command"].ToLower().Equals("splineblock") && parameters["IlfVariant"].ToLower().Equals("end")) {
				return EditAnswers.No;
			}
			if(OpenReason.OpenAction == OpenActions.PasteAfterCursor){
				if(Module.IsProgramSelected && Regex.IsMatch(pasteBuffer.EditedString,@"%CCONTROL\s*(%VJUMP|%VLABEL)")){
					Messages.ShowMessageFromModule("TPVW","VwInlineForms#InstructionNotAllowedFileSelected");
					return EditAnswers.No;
				}
			}
			// A failed open check also clears IlfService.CanPasteBlock.
			if (!CanOpenInlineForm())
			{
				IlfService.CanPasteBlock = false;
				return EditAnswers.No;
			}
			return EditAnswers.Yes;
		}
		/// <summary>
		/// Its result is written after the "#" of ORITYP in the motion-parameter structure.
		/// </summary>
		protected virtual string ConvertOriType()
		{
			if (GetstringFieldValue("ORIConst").IndexOf("ein", StringComparison.OrdinalIgnoreCase) >= 0)
				return "CONSTANT";
			else
				return "VAR";
		}
		/// <summary>
		/// Renames the "vb" key to "cp.vb", so {vb:2} becomes {cp.vb:2}. It adds keepposition=true
		/// when the user chose to recalculate, and OnBlockChange reads that flag back.
		/// </summary>
		protected override InlineFormParameters GetChangedValues()
		{
			InlineFormParameters changedValues = InlineFormGenerator.GetChangedValues();
			if (changedValues.ContainsKey("vb"))
			{
				changedValues.AddOrChange("cp.vb", changedValues["vb"]);
				changedValues.Remove("vb");
			}
			if (KeepPositionActive)
				changedValues.AddOrChange("keepposition", "true");
			return changedValues;
		}
		/// <summary>
		/// keepPositionDone is true only when editing an existing block and tool or base differs
		/// from the original. With noDialog, keepCoordinates picks between recalculation and
		/// keeping the coordinates; otherwise a dialog asks and its answer sets KeepPositionActive.
		/// Nothing changed, or a third button, gives false.
		/// </summary>
		private bool CheckDoKeepPosition(out bool keepPositionDone, bool noDialog, bool keepCoordinates)
		{
			int currTool = GetToolNumber;
			int currBase = GetBaseNumber;
			keepPositionDone = false;
			if (OpenReason.OpenAction == OpenActions.EditBlock || OpenReason.OpenAction == OpenActions.BlockChange)
			{
				string txtValuesChanged;
				if (TouchUp.ChangePosition.BaseOrToolAreChanged(currTool, currBase, out txtValuesChanged))
				{
					keepPositionDone = true;
					MessageBoxButtons dlgResult;
					if (noDialog)
					{
						dlgResult = keepCoordinates ? MessageBoxButtons.YesInaxis : MessageBoxButtons.No;
					}
					else
					{
						dlgResult = MessageHelper.DlgKeepRobotCoordinates(txtValuesChanged);
						KeepPositionActive = dlgResult == MessageBoxButtons.YesInaxis;
					}
					// YesInaxis recalculates every point for the new frame. The result is true only
					// if every point succeeds.
					if (dlgResult == MessageBoxButtons.YesInaxis)
					{
						bool ok = true;
						foreach(Point point in CollectPointsInSpline())
						{
							bool pointOk = TouchUp.ChangePosition.DoKeepPosition(currTool, currBase, TouchUp.ChangePosition.OriginBase,
															 TouchUp.ChangePosition.OriginTool, point.PointNumber, point.HelpPointNumber, CorrectionActivated,
															 MessageHelper, point.HasSecondPoint);
							if (pointOk)
							{
								// Only points that were recalculated get the new tool and base
								// written to their frame.
								SetFrameByPoint(currTool, currBase, point.PointNumber);
								SetFrameByPoint(currTool, currBase, point.HelpPointNumber);
							}
							else
								ok = false;
						}
						return ok;
					}
					else if (dlgResult == MessageBoxButtons.No)
					{
						// keep robot coordinates
						foreach(Point point in CollectPointsInSpline())
						{
							SetFrameByPoint(currTool, currBase, point.PointNumber);
							SetFrameByPoint(currTool, currBase, point.HelpPointNumber);
						}
						MessageHelper.CoordinatesMaintained();
						return true;
					}
					else
					{
						// Any other dialog answer cancels.
						return false;
					}
				}
			}
			return false;
		}
		/// <summary>
		/// Keeps only the entries whose key is "robwzg" or "base" in any case, and their original
		/// key spelling is kept. For example, {ROBWZG:3, vb:2} gives {ROBWZG:3}.
		/// </summary>
		private InlineFormParameters CheckChangedValues(InlineFormParameters changedParameters)
		{
			InlineFormParameters newParameters = new InlineFormParameters();
			foreach (var lKeyValuePair in changedParameters)
			{
				string key = lKeyValuePair.Key.ToLower();
				if (key.ToLower().Equals("robwzg") || key.ToLower().Equals("base"))
					newParameters.AddOrChange(lKeyValuePair.Key, lKeyValuePair.Value);
			}
			return newParameters;
		}
		/// <summary>
		/// Walks the spline's folds, skipping the block's own begin fold, and parses each start
		/// line. Folds without a first point number are left out.
		/// </summary>
		private List<Point> CollectPointsInSpline()
		{
			List<Point> pointsInSpline = new List<Point>();
			List<FoldModelFold> splineBlocks = IlfFunctions.GetSplineBlockFolds(Module, Module.LineCursorWasOnOpening);
			if (splineBlocks != null) {
				foreach(FoldModelFold foldModelFold in splineBlocks)
				{
					if(!Regex.IsMatch(foldModelFold.StartLine.Text, @"%CSPLINEBLOCK\s*,\s*%VBEGIN", RegexOptions.IgnoreCase)){
						Match matchSpline = Parser.SplineMovementCommandRegex.Match(foldModelFold.StartLine.Text);
						Point point = new Point();
						point.HasSecondPoint = false;
						// For an SCIR fold the first number is the help point and the second the
						// target, so the pair 5, 6 gives HelpPointNumber 5, PointNumber 6 and
						// HasSecondPoint true. Other variants swap this, and a missing second
						// number stays -1, which SetFrameByPoint writes only if a variable of that
						// name is declared.
						bool isPathAuxSpline = matchSpline.Groups["Variant"].Success && matchSpline.Groups["Variant"].Value.ToUpper()== "SCIR";
						int point1No = -1;
						int point2No = -1;
						bool pointFound = false;
						if(matchSpline.Groups["FirstPointNo"].Success){
							point1No = Convert.ToInt32(matchSpline.Groups["FirstPointNo"].Value, CultureInfo.InvariantCulture);
							pointFound = true;
						}
						if(matchSpline.Groups["SecondPointNo"].Success){
							point2No = Convert.ToInt32(matchSpline.Groups["SecondPointNo"].Value, CultureInfo.InvariantCulture);
						}
						if(pointFound){
							if(isPathAuxSpline){
								point.HelpPointNumber = point1No;
								point.PointNumber = point2No;
								point.HasSecondPoint = true;
							} else {
								point.PointNumber = point1No;
								point.HelpPointNumber = point2No;
							}
							pointsInSpline.Add(point);
						}
					}
			    }
			}
			return pointsInSpline;
		}
		#endregion

		#region create krl
		/// <summary>
		/// Splitting on both CR and LF with RemoveEmptyEntries keeps CRLF from giving blank lines.
		/// The generator overwrites foldString with its output, and the result is trimmed with its
		/// empty lines removed.
		/// </summary>
		string GenerateKrl(out string foldString, out List<string> triggers)
		{
			foldString = GetFold();

			string[] lines = foldString.Split(new[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
			KrlCodeGenerator.GenerateSplineFoldKrl(Module.FileName, lines, InlineFormBehavior.PointIndex, 1, -1, -1, -1, out foldString, out triggers);
			return Functions.RemoveEmptyLines(foldString.Trim());
		}
		/// <summary>
		/// For a point named "P7" this gives ", 51:Act_P1=P7", which goes at the end of the
		/// header's parameter list.
		/// </summary>
		string GetActPointExtension()
		{
			string extension = string.Format(", 51:Act_P1={0}", InlineFormBehavior.PointName.GetName);
			return extension;
		}
		/// <summary>
		/// The header takes the fold text, the parameters, the point and trigger parameters, the
		/// command SPLINEBLOCK and the variant BEGIN; doubled braces keep a literal "%{ES}".
		/// </summary>
		string GetFold()
		{
			StringBuilder instructionBuilder = new StringBuilder();
			string formattedFoldString = Fields.GetFoldString;
			instructionBuilder.AppendFormat(";FOLD {0} ;%{{ES}}%MKUKATPVW,%C{3},%V{4},%P {1}{2}{5}\r\n"
			                                , formattedFoldString
			                                , Fields.GetParamsString
			                                , InlineFormBehavior.GetPointAndTriggerParameter()
			                                , "splineblock".ToUpper()
			                                , MovementTypes.BEGIN
			                                , GetActPointExtension());
			// A paste closes the header and adds an ENDSPLINE end fold, so the pasted text holds
			// both header and end.
			if(OpenReason.OpenAction == OpenActions.Paste || OpenReason.OpenAction == OpenActions.PasteAfterCursor)
			{
				instructionBuilder.AppendLine(";ENDFOLD");
				instructionBuilder.AppendLine(";FOLD ;%{H}%MKUKATPVW,%CENDSPLINE,%VEND,%P 1:Endspline");
				instructionBuilder.Append(";ENDFOLD");
				return instructionBuilder.ToString();
			} else if(OpenReason.OpenAction == OpenActions.EditBlock) {
				List<FoldModelFold> childfolds= IlfFunctions.GetSplineBlockFolds(Module, Module.LineCursorWasOnOpening);
				if(childfolds != null) {
					foreach (FoldModelFold splineBlockFold in childfolds) {
						if(!Regex.IsMatch(splineBlockFold.StartLine.Text, @"%CSPLINEBLOCK\s*,\s*%VBEGIN", RegexOptions.IgnoreCase)	&& !splineBlockFold.IsHiddenFold) {
			                instructionBuilder.AppendLine(splineBlockFold.StartLine.Text);
			                if(splineBlockFold.Children != null){
			                	foreach(FoldModelFold childSplineFold in splineBlockFold.DirectChildFolds){
			                		if(!childSplineFold.IsHiddenFold){
			                    		instructionBuilder.AppendLine(childSplineFold.Text);
			                    		instructionBuilder.AppendLine(";ENDFOLD");
				                	}
			                	}
			                }
			                instructionBuilder.AppendLine(";ENDFOLD");
						}
		            }
				}
				return instructionBuilder.ToString();
			}  else {
				return instructionBuilder.ToString();
			}
		}
		/// <summary>
		/// VB and AXIS_VEL are both 1750, and ACC and AXIS_ACC are both 100; VE and APO_DIST both
		/// take the value from GetVeFromDat. With tool 2, base 1, VE 0 and constant orientation,
		/// the result begins "{TOOL_NO 2,BASE_NO 1,VB 1750,VE 0,ACC 100" and holds "ORITYP
		/// #CONSTANT".
		/// </summary>
		string GetMparaString(string point)
		{
			int veFromDat = GetVeFromDat(point);
			string mpara = string.Format("{{TOOL_NO {0},BASE_NO {1},VB {2},VE {3},ACC {4},AXIS_VEL {2},AXIS_ACC {4},JERK_FAC 50,GEAR_JERK {5},APO_DIST {3},TRG_TIME {6},ORITYP #{7},SPS_FERTIG TRUE,MAKRO_COND TRUE}}",
			                             GetIntFieldValue("robwzg"),
			                             GetIntFieldValue("base"),
			                             1750,
			                             veFromDat,
			                             100,
			                             50,
			                             0,
			                             ConvertOriType());

			return mpara;
		}
		/// <summary>
		/// When an existing block is edited, the APO_DIST already stored in the point's "_BD"
		/// variable is kept; a new or pasted block gets 0.
		/// </summary>
		int GetVeFromDat(string point)
		{
			int apoDist;
			if(OpenReason.OpenAction == OpenActions.EditBlock || OpenReason.OpenAction == OpenActions.BlockChange)
				apoDist = Variables.GetIntVariable(point + "_BD" + ".APO_DIST");
			else
				apoDist = 0;
			return apoDist;
		}
		#endregion

		/// <summary>
		/// The behaviors are built from the current Parameters, so the paste and block-change paths
		/// call this again after MapParameters.
		/// </summary>
		protected override void SetBehavior()
		{
			MovementTypes type = MovementType;
			if (type == MovementTypes.SCIR)
				InlineFormBehavior = new BehaviorScir(OpenReason, Parameters, Variables);
			else
				InlineFormBehavior = new BehaviorSpl(OpenReason, Parameters, Variables);
		}

		/// <summary>
		/// The variable is redeclared on a paste or when any value changed; closing an unchanged
		/// form leaves it as it is.
		/// </summary>
		private void SetChangedParameters()
		{
			InlineFormParameters changedParameters = InlineFormGenerator.GetChangedValues();
			if (OpenReason.OpenAction == OpenActions.Paste || (changedParameters != null && changedParameters.Count > 0))
				RedeclareMparams(InlineFormBehavior.PointName.GetName);
		}
		/// <summary>
		/// Point 12 addresses "P12_SD". BASE_NO and TOOL_NO are written only when that variable is
		/// declared.
		/// </summary>
		private void SetFrameByPoint(int currTool, int currBase, int pointNumber)
		{
			string actPoint = string.Format(CultureInfo.InvariantCulture, "P{0}_SD", pointNumber);
			if (Variables.IsVariableDeclared(actPoint))
			{
				Variables.SetLocalVariable(actPoint + ".BASE_NO", currBase);
				Variables.SetLocalVariable(actPoint + ".TOOL_NO", currTool);
			}
		}
		/// <summary>
		/// On a paste, VW_NEXT_FREE rises to the point index plus one and is never lowered. With
		/// index 7, a value of 5 becomes 8, while a value of 10 stays 10.
		/// </summary>
		private void SetNextFreeVariable()
		{
			if (OpenReason.OpenAction == OpenActions.Paste || OpenReason.OpenAction == OpenActions.PasteAfterCursor)
			{
				int nextFree = Variables.GetLocalIntVariable("VW_NEXT_FREE");
				int pointIndex = InlineFormBehavior.PointName.Index;
				pointIndex++;
				if(pointIndex>nextFree){
					Variables.SetLocalVariable("VW_NEXT_FREE", pointIndex);
				}
			}
		}
		/// <summary>
		/// An edit replaces the whole block fold when tool or base changed; otherwise only the
		/// spline block is replaced. In both cases the cursor goes back to its opening line.
		/// </summary>
		private void WriteKrl(string krl)
		{
			SetNextFreeVariable();
			if (OpenReason.OpenAction == OpenActions.EditBlock)
			{
				FoldModelFold lFolgeFold = IlfFunctions.GetSplineBlockFold(Module, Module.LineCursorWasOnOpening);
				if (lFolgeFold != null)
				{
					InlineFormParameters changedParameter = GetChangedValues();
					if (changedParameter.ContainsKey("robwzg") || changedParameter.ContainsKey("base") ) {
						string splineBlock = IlfFunctions.GetSplineBlockFromKrl(krl);
						Module.ReplaceFold(lFolgeFold, splineBlock);
						Module.LineCursorIsOn = Module.LineCursorWasOnOpening;
					} else {
						IlfFunctions.ReplaceSplineBlock(krl, Module, XEditor.CursorIPLine, OpenReason.OpenAction == OpenActions.BlockChange);
						Module.LineCursorIsOn = Module.LineCursorWasOnOpening;
					}
				}
			}
			else if(OpenReason.OpenAction == OpenActions.BlockChange)
			{
				DoBlockChangeBySplineBlock(krl);
			}
			else
			{
				// A new block goes after the top-level fold at the cursor. If that fold is a
				// spline block, it goes after the spline's end fold instead, so it never lands
				// inside the spline.
				FoldModelFold topFold = IlfFunctions.GetTopLevelFold(Module, Module.LineCursorWasOnOpening);
				FoldModelFold thisFold = IlfFunctions.GetSplineBlockFold(Module, Module.LineCursorWasOnOpening);
				if (topFold != null)
				{
					int insertLine = topFold.EndLine.LineNumber;
					FoldModelFold fold = IlfFunctions.GetSplineEndFold(Module, Module.LineCursorWasOnOpening);
					if(topFold == thisFold)
						insertLine = fold.EndLine.LineNumber;
					Module.InsertLines(insertLine, krl);
					Module.LineCursorIsOn = insertLine + 1;
					if (Module.IsProgramSelected)
						Module.SelectLine(Module.LineCursorIsOn);
				}
				else
				{
					// With no fold at the cursor, the KRL is inserted at the cursor line.
					Module.InsertLines(Module.LineCursorWasOnOpening, krl);
					Module.LineCursorIsOn = Module.LineCursorWasOnOpening + 1;
				}
			}
		}

        /// <summary>
        /// The first call of a block change starts a new list, each call adds its KRL with its
        /// line, and blockEnd tells ReplaceBlockChanges whether this is the last item.
        /// </summary>
        private void DoBlockChangeBySplineBlock(string krl)
        {
        	if(blockStart){
        		IlfService.BlockStringList = new List<BlockStringItem>();
        	}
        	IlfService.BlockStringList.Add(new BlockStringItem(krl, Module.LineCursorWasOnOpening));
			IlfFunctions.ReplaceBlockChanges(blockEnd,krl,Module,IlfService,XEditor);
		}
		#region Base Class Overrides
		/// <summary>
		/// On accept, the variable is redeclared before the KRL is generated and written. The
		/// logged changes leave out the keepposition flag.
		/// </summary>
		protected override void OnCloseInlineForm(bool accept)
		{
			base.OnCloseInlineForm(accept);
			if (accept)
			{
				// edit inlineform (form is open)
				SetChangedParameters();
				List<string> triggers;
				string foldKrl, resultFold;
				resultFold = GenerateKrl(out foldKrl, out triggers);
				WriteKrl(resultFold);
				LogChanges(IlfFunctions.RemoveKeeppositionParam(InlineFormGenerator.GetChangedValues()), Parameters, InlineFormBehavior);
			}
		}
		/// <summary>
		/// When CanDelete reported that the marked lines were already deleted, only the log is
		/// written. The FoldHelper is created before the delete call.
		/// </summary>
		protected override void OnDelete(InlineFormParameters parameters)
		{
			FoldHelper foldHelper = new FoldHelper(Module, Variables, true);
			if (_canDeleteEditAnswers == EditAnswers.MarkedLinesDeleted)
			{
				MessageHelper.LogDelete(Module, foldHelper ,Variables);
				return;
			}
			IlfFunctions.OnDeleteInlineform(Variables, Module, XEditor, KrlCodeGenerator);
			MessageHelper.LogDelete(Module, foldHelper, Variables);
		}
		/// <summary>
		/// TouchUp is created here because CanCloseInlineForm and CheckDoKeepPosition rely on it.
		/// </summary>
		protected override Control OnDisplayInlineForm(InlineFormParameters parameters, object[] transferParameters)
		{
			Control inlineForm = base.OnDisplayInlineForm(parameters, transferParameters);
			TouchUp = new TouchUpBlock(this);
			return inlineForm;
		}
		protected override void GenerateFold()
		{
			// Fields are rebuilt from the "SplineBlock" configuration. While the program is
			// selected, the "const" field is disabled and shows a help text.
			Fields = new Fields.Fields(InlineFormGenerator, Parameters, GlobalCache);
			Fields.AddConfiguredFields(GetConfigurationName);
			if (Fields.ContainsKey("const") && Module.IsProgramSelected)
			{
				Fields["const"].IsEnabled = false;
				Fields["const"].DisabledHelpTextKey = Resources.GetString("VwInlineForms#DisableConstantVelocity");
			}
			SetMaxToolAndBase();
		}
		/// <summary>
		/// Rebuilds the form state without showing it, applies only the tool and base changes to
		/// the fields, and then writes the KRL as in OnCloseInlineForm.
		/// </summary>
		protected override void OnBlockChange(InlineFormParameters parametersOfChangedPoint, InlineFormParameters parameters, InlineFormParameters changedParameters, bool isStart=false, bool isEnde=false)
		{
			blockStart = isStart;
			blockEnd = isEnde;
			InlineFormGenerator.SuspendRefreshInlineForm();
			MapParameters(parameters);
			GenerateFold();
			Fields.SetInlineFormParameter();
			SetBehavior();
			TouchUp = new TouchUpBlock(this);
			InlineFormParameters newParameters = CheckChangedValues(changedParameters);
			SetChangedFieldParameters(newParameters);
			bool blockHasChildren = IlfFunctions.HasSplineBlockChildren(Module, Module.LineCursorWasOnOpening);
			if ( (changedParameters.ContainsKey("robwzg") || changedParameters.ContainsKey("base")) && blockHasChildren) {
				// Reads back the keepposition flag that GetChangedValues added during the first
				// edit, so each block repeats that choice without a dialog.
				KeepPositionActive = changedParameters.ContainsKey("keepposition") && Functions.ConvertToBool(changedParameters["keepposition"]);
			   	bool doKeepPosition;
			   	CheckDoKeepPosition(out doKeepPosition, true, KeepPositionActive);
			   	TouchUp.CheckImplicitTouchUpCondition();
			}
			RedeclareMparams(InlineFormBehavior.PointName.GetName);
			List<string> triggers;
			string foldKrl, resultFold;
			resultFold = GenerateKrl(out foldKrl, out triggers);
			WriteKrl(resultFold);
			LogChanges(IlfFunctions.RemoveKeeppositionParam(InlineFormGenerator.GetChangedValues()), Parameters, InlineFormBehavior);
		}
		/// <summary>
		/// Nothing is written to the module here. The generated KRL is queued in
		/// IlfService.MovementInlineformList as a one-item list, and the method returns the current
		/// cursor line.
		/// </summary>
		protected override int OnPaste(InlineFormParameters parameters, IPasteBuffer pasteBuffer, int lineToPasteAfter)
		{
			MapParameters(parameters);
			GenerateFold();
			Fields.SetInlineFormParameter();
			SetBehavior();
			RedeclareMparams(InlineFormBehavior.PointName.GetName);
			List<string> triggers;
			string
				foldKrl,
				resultFold;
			resultFold = GenerateKrl(out foldKrl, out triggers);
			List<string> krls = new List<string>();
			krls.Add(resultFold);
			IlfService.MovementInlineformList.Add(krls);
			SetNextFreeVariable();
			LogChanges(IlfFunctions.RemoveKeeppositionParam(InlineFormGenerator.GetChangedValues()), Parameters, InlineFormBehavior);
			return Module.LineCursorIsOn;
		}
		#endregion
	}
}
