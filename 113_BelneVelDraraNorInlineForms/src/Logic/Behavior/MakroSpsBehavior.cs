namespace BelneVel.DraraNor.InlineForms.Logic.Behavior
{
	using System;
	using System.Collections.Generic;
	using System.Windows;

	using BelneVel.DraraNor.InlineForms.Configuration;
	using BelneVel.DraraNor.InlineForms.Configuration.Logic;
	using BelneVel.DraraNor.InlineForms.Helper;
	using BelneVel.DraraNor.InlineForms.Interfaces;
	using BelneVel.DraraNor.InlineForms.Parser.Params;

	using BelneVel.Common.Technology.TechHandler2.FileWork;
	using BelneVel.Common.Technology.TechHandler2;


	/// <summary>
	/// Instruction behavior for macro files: instructions are inserted as parent folds, and the log
	/// uses path line numbers.
	/// </summary>
	public class MakroSpsBehavior : LogicBehaviorBase, ISpsBehaviorBase
	{
		public MakroSpsBehavior(ILogicBase parentbase)
		{
			this.Parent = parentbase;
		}

		#region ISpsParent Members

		public bool NotfiyParentOnChange
		{
			get { return true; }
		}


		/// <summary>
		/// Macro trigger files use the "SE" key like ordinary programs; other macro files use "E".
		/// </summary>
		public string AttributeKey
		{
			get
			{
				if (this.Parent.Module != null && this.Parent.Module.FileName.IndexOf("makrotrigger", StringComparison.InvariantCultureIgnoreCase) >= 0)
				{
					return "SE";
				}
				else
				{
					return "E";
				}
			}
		}

		public void WriteKrl(string krl)
		{
			FoldHelper fh = new FoldHelper(this.Parent.Module, this.Parent.Variables);

			FoldParams foldParams = new FoldParams();
			foldParams.Parse(krl);

			string expression = foldParams["2"];

			int absVwLineNumber, relPathLineNumber, absPathLineNumber;
			IlfFunctions.TryGetVwLineNumber(this.Parent.Module, out relPathLineNumber, out absVwLineNumber, out absPathLineNumber);

			if (this.Parent.OpenReason.OpenAction == OpenActions.Change)
			{
				fh.ChangeFold(krl);
				
				// A positive path line number means the edit belongs to a macro trigger and is
				// logged as such.
				if (absPathLineNumber > 0)
				{
					this.Parent.MessageHelper.LogChangeMacroTriggerCommand(this.Parent.Module.FileName, absPathLineNumber, this.Parent.Expression, this.Parent.IlfGenerator.GetExpressionCode(this.Parent.IlfGenerator.FieldList));
				}
				else
				{
					this.Parent.MessageHelper.LogChangeSpsCommand(this.Parent.Module.FileName, absVwLineNumber, relPathLineNumber, this.Parent.Expression, this.Parent.IlfGenerator.GetExpressionCode(this.Parent.IlfGenerator.FieldList));
				}
			}
			else if (this.Parent.OpenReason.OpenAction == OpenActions.Paste)
			{
				if (IlfFunctions.IsIlfInsertedAsParent(this.Parent.Module, this.Parent.Variables, this.Parent.Module.LineCursorWasOnOpening))
				{
					// Wrapped in its own list so the fold is handled as a parent, with children
					// added after it.
					List<string> parentList = new List<string>();
					parentList.Add(krl);
					this.Parent.IlfService.MovementInlineformList.Add(parentList);
				}
				else
				{
					this.Parent.IlfService.AddFold(krl);
				}

				if (absPathLineNumber > 0)
				{
					this.Parent.MessageHelper.LogPasteMacroTrigger(this.Parent.Module.FileName, absPathLineNumber, expression);
				}
				else
				{
					// Paste is called on each line of Sps (parent) after paste of own children.
					// Variable BlockCopySpsLineNumber is introduced:
					// 1. Each child is pasted after previouse children and positions (LineCursorIsAt) 
					//    of children are complete described by Line-difference to the parent position (which is Makro_befor - ;1_FOLD) 
					// 2. The Paste of the parent is at the end. The Position of the parent is already known. After paste 
					//    of children all of the properties of the parent can be set. This is implemented by a 
					//    reverse LINE-Counting (in IlfRelativeLineMap).
					//
					// +1 because reference of offset is relative to VW-Line; but the AddFold function adds to last known position (which is not VW-Line) -1
					this.Parent.MessageHelper.LogPasteSpsCommand(this.Parent.Module.FileName, absVwLineNumber, relPathLineNumber + 1 + this.Parent.IlfService.BlockCopySpsLineNumber, expression);
					this.Parent.IlfService.BlockCopySpsLineNumber++;
				}
			}
			else
			{
				// Relative line + 1 in the log follows the same VW-line offset as the paste
				// branch.
				fh.InsertAsParent(krl, this.Parent.Module.LineCursorWasOnOpening, this.Parent.Module.CursorWasOnClosedFoldOnOpening);
				if (absPathLineNumber > 0)
				{
					this.Parent.MessageHelper.LogInsertMacroTrigger(this.Parent.Module.FileName, absPathLineNumber, expression);
				}
				else
				{
					this.Parent.MessageHelper.LogInsertSpsCommand(this.Parent.Module.FileName, absVwLineNumber, relPathLineNumber + 1, expression);
				}
			}
		}

		public bool CanOpenInlineForm(string ilfVariant)
		{
			LogicFoldInfo lfi = new LogicFoldInfo(this.Parent);

			// ILF for SPS instructions are not allowed in:
			// variable declaration part
			// or before first makroTrigger
			// or before or after make tbegin and mend
			// or in a hidden fold or behind a hidden fold
			// or on empty line in make trigger
			if (lfi.IsSPSBeforeFirstTrigger)
			{
				this.Parent.Messages.ShowMessageFromModule("TPVW", "VwInlineForms#InstructionOnThisPositionNotAllowed");
				return false;
			}
			if (lfi.IsSPSBeforeMakroBegin)
			{
				this.Parent.Messages.ShowMessageFromModule("TPVW", "VwInlineForms#InstructionOnThisPositionNotAllowed");
				return false;
			}
			if (lfi.IsCursorOnHiddenFold)
			{
				this.Parent.Messages.ShowMessageFromModule("TPVW", "VwInlineForms#InstructionOnThisPositionNotAllowed");
				return false;

			}
			if (lfi.IsSPSInMakroAfterHiddenFold)
			{
				this.Parent.Messages.ShowMessageFromModule("TPVW", "VwInlineForms#InstructionOnThisPositionNotAllowed");
				return false;
			}
			if (this.Parent.Module.FileName.IndexOf("makrotrigger", StringComparison.InvariantCultureIgnoreCase) >= 0 && !lfi.IsSPSInMakroTriggerOnEmptyLineAllowed)
			{
				this.Parent.Messages.ShowMessageFromModule("TPVW", "VwInlineForms#InstructionOnThisPositionNotAllowed");
				return false;
			}

			return true;
		}

		public bool CanCloseInlineForm(string ilfVariant, ref string expression)
		{
			LogicFoldInfo lfi = new LogicFoldInfo(this.Parent);

			if (!this.CheckCycUpAndBoasg(ilfVariant, expression))
			{
				return false;
			}

			// May adjust the expression through ref for analog delay rules.
			if (!lfi.IsAnaVropDelayAllowed(ilfVariant, ref expression))
			{
				return false;
			}

			return true;
		}


		#endregion

	}
}
