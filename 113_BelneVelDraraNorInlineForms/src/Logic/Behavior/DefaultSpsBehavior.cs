/*
 * Checks, writes and logs the inline form for a standard SPS instruction inside the fold structure
 * of a module. CanOpenInlineForm runs before the form opens and rejects cursor positions or
 * variants that clash with the surrounding fold. CanCloseInlineForm validates, and may rewrite,
 * the expression before closing. WriteKrl then applies the KRL text according to how the form was
 * opened, which is change, paste or insert. All state comes from Parent, including the open
 * reason, the module cursor, the paste counters on IlfService and the message helpers.
 */
namespace BelneVel.DraraNor.InlineForms.Logic.Behavior
{
	using System;
	using System.Linq;
	
	using BelneVel.DraraNor.InlineForms.Configuration;
	using BelneVel.DraraNor.InlineForms.Helper;
	using BelneVel.DraraNor.InlineForms.Configuration.Logic;
	using BelneVel.DraraNor.InlineForms.Parser.Params;
	using BelneVel.DraraNor.InlineForms.Interfaces;
	using BelneVel.Common.Technology.TechHandler2.FileWork;
	using BelneVel.Common.Technology.TechHandler2;

	public class DefaultSpsBehavior : LogicBehaviorBase, ISpsBehaviorBase
	{
		public DefaultSpsBehavior(ILogicBase parentbase)
		{
			this.Parent = parentbase;
		}

		#region ISpsParent Members

		/// <summary>
		/// Only a paste suppresses parent notification. Every other open action returns true.
		/// </summary>
		public virtual bool NotfiyParentOnChange
		{
			get 
			{
				if (this.Parent.OpenReason.OpenAction == OpenActions.Paste)
				{
					return false;
				}
				else
				{
					return true;
				}
			}
		}

		/// <summary>
		/// Virtual, so derived behaviors can supply a different key than the constant "SE".
		/// </summary>
		public virtual string AttributeKey
		{
			get
			{
				return "SE";
			}
		}

		/// <summary>
		/// Parameter "2" of the parsed KRL is taken as the instruction expression for logging. Only
		/// the absolute VW line number from TryGetVwLineNumber is used in the log calls below, and
		/// the relative column is always passed as -1.
		/// </summary>
		public void WriteKrl(string krl)
		{
			FoldParams foldParams = new FoldParams();
			foldParams.Parse(krl);

			string expression = foldParams["2"];

			FoldHelper fh = new FoldHelper(this.Parent.Module, this.Parent.Variables);

			int absVwLineNumber, relPathLineNumber, absPathLineNumber;
			IlfFunctions.TryGetVwLineNumber(this.Parent.Module, out relPathLineNumber, out absVwLineNumber, out absPathLineNumber);

			if (this.Parent.OpenReason.OpenAction == OpenActions.Change)
			{
				// Uses the cursor line from when the form was opened, not the current one, to find
				// the fold being edited.
				FoldModelFold currentFold = this.Parent.Module.FoldModel.GetFoldByLineNumber(this.Parent.Module.LineCursorWasOnOpening);

				string initalExpression;
				// The old expression comes from the fold's start line when a fold is found.
				// Otherwise it falls back to the expression captured on opening, so the change log
				// always gets a before value.
				if (currentFold != null)
				{
					string currentFoldText = currentFold.StartLine.Text;
					foldParams.ParseCurrentLine(currentFoldText);

					initalExpression = foldParams["2"];
				}
				else
				{
					// take expression from opening :
					initalExpression = this.Parent.Expression;
				}

				fh.ChangeFold(krl);
				this.Parent.MessageHelper.LogChangeSpsCommand(this.Parent.Module.FileName, absVwLineNumber, -1, initalExpression, expression);
			}
			else if (this.Parent.OpenReason.OpenAction == OpenActions.Paste)
			{
				// Once the pasted block has finished, the fold goes straight into the module as a
				// child at the current cursor. While a block is still being pasted, it is queued
				// on IlfService instead.
				if (this.Parent.IlfService.IsBlockFinished)
				{
					fh.InsertAsChild(krl, this.Parent.Module.LineCursorIsOn, this.Parent.Module.IsCursorOnClosedFold);
					
					this.Parent.MessageHelper.LogPasteSpsCommand(this.Parent.Module.FileName, absVwLineNumber, -1, expression);
				}
				else
				{
					this.Parent.IlfService.AddFold(krl);

					// The counter offsets each queued instruction's logged line. For example, with
					// a VW line of 10, the first queued paste logs 10 and the second logs 11,
					// because of the increment that follows.
					this.Parent.MessageHelper.LogPasteSpsCommand(this.Parent.Module.FileName, absVwLineNumber + this.Parent.IlfService.BlockCopySpsLineNumber, -1 , expression);
					this.Parent.IlfService.BlockCopySpsLineNumber++;
				}
			}
			else
			{
				// Insert uses the cursor line and closed-fold state captured at opening.
				fh.InsertAsChild(krl, this.Parent.Module.LineCursorWasOnOpening, this.Parent.Module.CursorWasOnClosedFoldOnOpening);
				this.Parent.MessageHelper.LogInsertSpsCommand(this.Parent.Module.FileName, absVwLineNumber, -1, expression);
			}
		}

		/// <summary>
		/// The checks run in a fixed order, and the first failing check shows its message and
		/// returns false, so the order decides which message the user sees. Variants are compared
		/// after trimming and upper-casing, so " servogun" matches SERVOGUN.
		/// </summary>
		public bool CanOpenInlineForm(string ilfVariant)
		{
			LogicFoldInfo lfi = new LogicFoldInfo(this.Parent);

			// check if up and ibgn is allowed
			if ((ilfVariant.Trim().ToUpper() == LogicTypes.UP.ToString().ToUpper()) && !lfi.IsUpAndIbgnAllowed)
			{
				this.Parent.Messages.ShowMessageFromModule("TPVW", "VwInlineForms#NoUPAndIBGNInstructionAllowed");
				return  false;
			}
			if ((ilfVariant.Trim().ToUpper() == LogicTypes.IBGN.ToString().ToUpper()) && !lfi.IsIbgnAndUpAllowed)
			{
				this.Parent.Messages.ShowMessageFromModule("TPVW", "VwInlineForms#NoIBGNAndUPInstructionAllowed");
				return false;
			}
			if ((ilfVariant.Trim().ToUpper() == LogicTypes.IBGN.ToString().ToUpper()) && !lfi.IsUpAndIbgnAllowed)
			{
				this.Parent.Messages.ShowMessageFromModule("TPVW", "VwInlineForms#IBGNExistsAlreadyInFold");
				return false;
			}
			if ((ilfVariant.Trim().ToUpper() == LogicTypes.ANAVPROP.ToString().ToUpper()) && lfi.ExistServoGun)
			{
				this.Parent.Messages.ShowMessageFromModule("TPVW", "VwInlineForms#AnaVpropNotCompatibleWithServoGun");
				return false;
			}
			if (ilfVariant.Trim().ToUpper().Equals(LogicTypes.SERVOGUN.ToString().ToUpper()) && lfi.IsFoldInFolgeOrUp && !lfi.IsServoGunWithServoGunAllowed)
			{
				this.Parent.Messages.ShowMessageFromModule("TPVW", "VwInlineForms#CommandNotAllowed");
				this.Parent.Messages.ShowMessageFromModule("TPVW", "VwInlineForms#NoSecondServoGunInstructionAllowed");
				return false;
			}
			if ((ilfVariant.Trim().ToUpper() == LogicTypes.SERVOGUN.ToString().ToUpper()) && lfi.ExistAnaVprop)
			{
				this.Parent.Messages.ShowMessageFromModule("TPVW", "VwInlineForms#ServoGunNotCompatibleWithAnaVprop");
				return false;
			}

			if (ilfVariant.Trim().ToUpper() == LogicTypes.FB.ToString().ToUpper()
				&& !lfi.IsFBAllowed)
			{
				this.Parent.Messages.ShowMessageFromModule("TPVW", "VwInlineForms#NoSecondFB_ONLallowed");
				return false;
			}

			// an instruction which includes a ServoGun is only allowed at PTP or LIN commands
			if (ilfVariant.Trim().ToUpper().Equals(LogicTypes.SERVOGUN.ToString().ToUpper()))
			{
				// The servo-gun movement check applies only when the parent fold has a "variant"
				// parameter that converts to a movement type. Without one, this check passes.
				InlineFormParameters foldParameters = lfi.GetParentParameters;
				if (foldParameters.ContainsKey("variant") &&
					Functions.CanConvertToMovementType(foldParameters["variant"]))
				{
					MovementTypes movementType = Functions.ConvertToMovementType(foldParameters["variant"]);

					switch (movementType)
					{
						case MovementTypes.PTP:
						case MovementTypes.LIN:
							break;
						default:
							{
								this.Parent.Messages.ShowMessageFromModule("TPVW", "VwInlineForms#ServoGunIsAllowedWithPtpOrLin");
								
								return false;
							}
					}
				}
			}

			// InlineForm addition and opening is not allowed on closed fold.
			if (this.Parent.Module.FoldModel.GetFoldByLineNumber(this.Parent.Module.LineCursorIsOn) != null &&
				this.Parent.Module.IsCursorOnClosedFold)
			{
				this.Parent.Messages.ShowMessageFromModule("TPVW", "VwInlineForms#OpenOrInsertNotAllowed");
				return false;
			}

			// Inside a Folge or UP fold, the cursor must be on a movement fold that is neither an
			// end fold nor a hidden fold.
			if (lfi.IsFoldInFolgeOrUp)
			{
				if (!lfi.IsCurrentFoldMovementFold || lfi.IsCursorOnEndFold || lfi.IsCursorOnHiddenFold)
				{
					this.Parent.Messages.ShowMessageFromModule("TPVW", "VwInlineForms#InstructionOnThisPositionNotAllowed");
					return false;
				}
			}

			// ServpGun not allowed with WEAVE
			if (ilfVariant.Trim().ToUpper().Equals(LogicTypes.SERVOGUN.ToString().ToUpper()) && lfi.IsFoldInFolgeOrUp && !lfi.IsServoGunWithWeavAllowed)
			{
				this.Parent.Messages.ShowMessageFromModule("TPVW", "VwInlineForms#CommandNotAllowed");
				this.Parent.Messages.ShowMessageFromModule("TPVW", "VwInlineForms#ServoGunIsNotAllowedWithWeave");
				return false;
			}
			if (ilfVariant.Trim().ToUpper().Equals(LogicTypes.SERVOGUN.ToString().ToUpper()) && lfi.IsFoldInFolgeOrUp && !lfi.IsServoGunWithBsAllowed)
			{
				this.Parent.Messages.ShowMessageFromModule("TPVW", "VwInlineForms#CommandNotAllowed");
				this.Parent.Messages.ShowMessageFromModule("TPVW", "VwInlineForms#NoBSwithServoGun");
				return false;
			}
			if (ilfVariant.Trim().ToUpper().Equals(LogicTypes.SERVOGUN.ToString().ToUpper()) && lfi.IsFoldInFolgeOrUp && lfi.IsCurrentFoldSingleSplineFold)
			{
				this.Parent.Messages.ShowMessageFromModule("TPVW", "VwInlineForms#CommandNotAllowed");
				this.Parent.Messages.ShowMessageFromModule("TPVW", "VwInlineForms#NoServoGunAtSplineSingleMovement");
				return false;
			}
			if (ilfVariant.Trim().ToUpper().Equals(LogicTypes.WEAV.ToString().ToUpper()) && lfi.IsFoldInFolgeOrUp && lfi.IsCurrentFoldSingleSplineFold)
			{
				this.Parent.Messages.ShowMessageFromModule("TPVW", "VwInlineForms#CommandNotAllowed");
				this.Parent.Messages.ShowMessageFromModule("TPVW", "VwInlineForms#NoWeavAtSplineSingleMovement");
				return false;
			}
			if (ilfVariant.Trim().ToUpper().Equals(LogicTypes.WEAV.ToString().ToUpper()) && lfi.IsFoldInFolgeOrUp && !lfi.IsWeaveAllowed)
			{
				this.Parent.Messages.ShowMessageFromModule("TPVW", "VwInlineForms#CommandNotAllowed");
				this.Parent.Messages.ShowMessageFromModule("TPVW", "VwInlineForms#WeaveIsNotAllowedWithServoGun");
				return false;
			}
			if ((ilfVariant.Trim().ToUpper() == LogicTypes.BSBO.ToString().ToUpper() || ilfVariant.Trim().ToUpper() == LogicTypes.BSARI.ToString().ToUpper()) &&
				(lfi.IsFoldInFolgeOrUp && !lfi.IsBsAllowed))
			{
				this.Parent.Messages.ShowMessageFromModule("TPVW", "VwInlineForms#CommandNotAllowed");
				this.Parent.Messages.ShowMessageFromModule("TPVW", "VwInlineForms#NoBSwithServoGun");
				return false;
			}

			return true;
		}

		/// <summary>
		/// The expression is passed by reference because the switch-point checks may rewrite it,
		/// and an empty expression is replaced by generated code. The caller receives the final
		/// value.
		/// </summary>
		public bool CanCloseInlineForm(string ilfVariant, ref string expression)
		{
			LogicFoldInfo lfi = new LogicFoldInfo(this.Parent);
			MessageHelper messageHelper = new MessageHelper(this.Parent.Messages);

			FoldModelFold movementFold = lfi.LogicMovementFold;

			// expression can not be used for up and ibgn under current circumstances
			if (!lfi.IsIbgnAndCycUpAllowed(expression))
			{
				this.Parent.Messages.ShowMessageFromModule("TPVW", "VwInlineForms#NoUPAndIBGNInstructionAllowed");
				return false;
			}

			if (!lfi.IsBsSwitchPointInPtpAllowed(ref expression, ilfVariant))
			{
				return false;
			}

			// switch points of functions wich are not in a search movement fold, 
			// can not have negative values for their switch point
			if (movementFold != null && movementFold.StartLine.Text.IndexOf("Suchen", StringComparison.InvariantCultureIgnoreCase) <= 0)
			{
				if (!lfi.IsBsPositiveDistanceAllowed(ref expression, ilfVariant))
				{
					return false;
				}
			}

			// This runs before an empty expression is filled in, so an empty expression skips the
			// CYCUP, AMF and WAIT checks in the base class.
			if (!this.CheckCycUpAndBoasg(ilfVariant, expression))
			{
				return false;
			}

			if (string.IsNullOrEmpty(expression))
			{
				expression = this.Parent.IlfGenerator.GetExpressionCode(this.Parent.IlfGenerator.FieldList);
			}

			// No use of Ve while BS existing in PTP or LIN fold or while Inline forms are used for immediately after PTP or LIN movements
			// because these instructions do not work togehter.
			if (movementFold != null && movementFold.StartLine != null)
			{
				string text = movementFold.StartLine.Text;
				// This path applies only when the movement start line contains CMOVE8 or
				// CENDSPLINE and contains none of "Suchen", "VE=0" or "Genau=0", ignoring case.
				if (System.Text.RegularExpressions.Regex.IsMatch(text, "CMOVE8|CENDSPLINE", System.Text.RegularExpressions.RegexOptions.IgnoreCase) &&
					!System.Text.RegularExpressions.Regex.IsMatch(text, "Suchen|VE=0|Genau=0", System.Text.RegularExpressions.RegexOptions.IgnoreCase))
				{
					// The condition is true for any of the following: a SERVOGUN variant whose
					// expression contains "Asynchron"; any expression containing "Synchron",
					// "Abdocken" or "Andocken"; an IBGN, IBG or WTASG variant; or a WBOASG variant
					// whose expression contains "BIS".
					if ((ilfVariant.ToUpper().Equals(LogicTypes.SERVOGUN.ToString().ToUpper()) &&
						expression.IndexOf("Asynchron", StringComparison.InvariantCultureIgnoreCase) > 0) ||
						expression.IndexOf("Synchron", StringComparison.InvariantCultureIgnoreCase) > 0 ||
						expression.IndexOf("Abdocken", StringComparison.InvariantCultureIgnoreCase) > 0 ||
						expression.IndexOf("Andocken", StringComparison.InvariantCultureIgnoreCase) > 0 ||
						ilfVariant.ToUpper().Equals(LogicTypes.IBGN.ToString().ToUpper()) ||
						ilfVariant.ToUpper().Equals(LogicTypes.IBG.ToString().ToUpper()) ||
						ilfVariant.ToUpper().Equals(LogicTypes.WTASG.ToString().ToUpper()) ||
						(ilfVariant.ToUpper().Equals(LogicTypes.WBOASG.ToString().ToUpper()) && expression.IndexOf("BIS", StringComparison.InvariantCultureIgnoreCase) > 0))
					{
						string ve = string.Empty;
						if (text.IndexOf("VE=", StringComparison.InvariantCultureIgnoreCase) > 0)
						{
							ve = "VE";
						}
						// When both "VE=" and "Genau=" appear, "Genau" wins because it is assigned
						// last. The chosen text is passed to the confirmation dialog.
						if (text.IndexOf("Genau=", StringComparison.InvariantCultureIgnoreCase) > 0)
						{
							ve = "Genau";
						}
						FoldParams paramsList = new FoldParams();
						paramsList.Parse(movementFold.Text);

						// Defaults to PTP when the movement fold text has no "variant" parameter.
						MovementTypes movementType = MovementTypes.PTP;
						if (paramsList.ContainsKey("variant"))
						{
							movementType = Functions.ConvertToMovementType(paramsList["variant"]);
						}

						lfi.GetListOfTheChilds();
						if (IlfFunctions.ChildsContainInvalidBsSwitchPointValue(movementFold.Text, movementType))
						{
							// The user is asked only once per IlfService. After a Yes, the flag is
							// set and later closes skip the dialog, while any other answer blocks
							// closing.
							if (this.Parent.IlfService.IsVeSetToZeroRequested == false)
							{
								if (messageHelper.DlgWaitCommandWithVeNotNullAndInvalidBs(ve) != BelneVel.Common.Technology.TechHandler2.MessageBoxButtons.Yes)
								{
									return false;
								}
								this.Parent.IlfService.IsVeSetToZeroRequested = true;
							}

						}
						else
						{
							if (this.Parent.IlfService.IsVeSetToZeroRequested == false)
							{
								if (messageHelper.DlgWaitCommandWithVeNotNullInvalid(ve) != BelneVel.Common.Technology.TechHandler2.MessageBoxButtons.Yes)
									return false;
								this.Parent.IlfService.IsVeSetToZeroRequested = true;
							}
						}
					}
				}
			}

			return true;
		}


		#endregion
	}
}
