/*
 * Provides the shared base for the SPS behaviors. It holds the owning logic object as Parent and
 * offers two helpers. One counts folds to find a position number for SPS logging. The other checks
 * whether CYCUP, AMF or WAIT inline forms are allowed in the module's file type.
 */
namespace BelneVel.DraraNor.InlineForms.Logic.Behavior
{
	using System;
	using System.Windows.Controls;
	using System.Linq;

	using VwFunctions = BelneVel.VWCodeGenerator.Functions;

	using BelneVel.DraraNor.InlineForms.Configuration;
	using BelneVel.DraraNor.InlineForms.Parser.Params;
	using BelneVel.DraraNor.InlineForms.Helper;
	using BelneVel.DraraNor.InlineForms.Interfaces;
	using BelneVel.DraraNor.InlineForms.Configuration.Logic;
	using BelneVel.Common.Technology.TechHandler2.FileWork;
	using BelneVel.Common.Technology.TechHandler2;

	public class LogicBehaviorBase
	{
		/// <summary>
		/// Set by the derived constructors, and every helper reads all of its module, cursor and
		/// service state through this property.
		/// </summary>
		public ILogicBase Parent { get; set; }

		#region protected methods

		/// <summary>
		/// When no point index is found, lineCountForLog is the number of top-level folds before
		/// the one opened on. For example, opening on the third top-level fold gives 2. Otherwise
		/// each top-level fold resets the count to 1, and each non-matching direct child adds one.
		/// For example, a match on the third child gives 3, and 4 if it was an InsertUp on a child
		/// without the marker text.
		/// </summary>
		internal void LineCountForLog(out int lineCountForLog, out int pointIndex)
		{
			lineCountForLog = 0;
			pointIndex = FoldHelper.GetPointIndexForSpsLog(this.Parent);
			if (pointIndex < 0)
			{
				// Inline and open, Standard Sps
				foreach (FoldModelFold tlfold in this.Parent.Module.FoldModel.TopLevelFolds)
				{
					if (tlfold.StartLine.LineNumber == this.Parent.Module.LineCursorWasOnOpening)
					{
						break;
					}
					else
					{
						lineCountForLog++;
					}
				}
			}
			else
			{
				// Inline and open and inline is somewhere under max. top level folds
				bool lineIsFound = false;
				foreach (FoldModelFold tlfold in this.Parent.Module.FoldModel.TopLevelFolds)
				{
					lineCountForLog = 1; // top level folds count 1

					if (tlfold.StartLine.LineNumber == this.Parent.Module.LineCursorWasOnOpening)
					{
						// inline is opened
						break;
					}
					else
					{
						foreach (FoldModelFold childFold in tlfold.DirectChildFolds)
						{
							if (childFold.StartLine.LineNumber == this.Parent.Module.LineCursorWasOnOpening)
							{
								lineIsFound = true;
								if (!(this.Parent.OpenReason.OpenAction == OpenActions.InsertUp &&
									!childFold.StartLine.Text.Contains(";FOLD 1: ;%{SE}%MKUKATPVW")))
								{
									// inline is opened in children
									break;
								}
								else
								{
									// count the childFolds, to find the point index
									lineCountForLog++;
									break;
								}
							}
							lineCountForLog++;
						}
						if (lineIsFound)
						{
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Checks run only for a non-empty expression, in the order CYCUP, then AMF, then WAIT, and
		/// the first failure returns false. On an AMF failure, an info message specific to the file
		/// type is added for the five known types. False is still returned for any other type,
		/// without a message.
		/// </summary>
		protected bool CheckCycUpAndBoasg(string ilfVariant, string expression)
		{
			// CYCUP and CYCUP2 are not allowed in MAKRO, but everywhere else.
			// CYCUP2 is implemented as "Repeat of UP"
			if (!string.IsNullOrEmpty(expression))
			{
				if (!IlfFunctions.CanCycUpBePasted(ilfVariant, this.Parent.Module.FileName, expression))
				{
					this.Parent.Messages.ShowMessageFromModule("TPVW", "VwInlineForms#RepeatUpNotAllowedInMakro");
					return false;
				}
				else if (!IlfFunctions.CanAMFInlineformBePasted(ilfVariant, this.Parent.Module.FileName, expression))
				{
					VwFunctions.KnownTypes knownType = VwFunctions.GetVWType(this.Parent.Module.FileName);

					if (knownType == VwFunctions.KnownTypes.BackwardDirectoryRestart)
					{
						this.Parent.IlfService.AddInfoMessage("CommandNotAllowedInMakroSAW", 48, Functions.GetTranslationKeyOfInlineForm(ilfVariant));
					}

					if (knownType == VwFunctions.KnownTypes.DirectorySafetyFile)
					{
						this.Parent.IlfService.AddInfoMessage("CommandNotAllowedInMakroNeustart", 81, Functions.GetTranslationKeyOfInlineForm(ilfVariant));
					}

					if (knownType == VwFunctions.KnownTypes.Sps)
					{
						this.Parent.IlfService.AddInfoMessage("CommandNotAllowedInMakroSps", 49, Functions.GetTranslationKeyOfInlineForm(ilfVariant));
					}

					if (knownType == VwFunctions.KnownTypes.DirectorySingularityModule)
					{
						this.Parent.IlfService.AddInfoMessage("CommandNotAllowedInMakroStep", 50, Functions.GetTranslationKeyOfInlineForm(ilfVariant));
					}

					if (knownType == VwFunctions.KnownTypes.MacroTrigger)
					{
						this.Parent.IlfService.AddInfoMessage("CommandNotAllowedInMakroTrigger", 51, Functions.GetTranslationKeyOfInlineForm(ilfVariant));
					}

					return false;
				}
				else if (!IlfFunctions.CanWaitOnlBePasted(ilfVariant, this.Parent.Module.FileName, expression))
				{
					this.Parent.IlfService.AddInfoMessage("CommandNotAllowedInMakro", 47, Functions.GetTranslationKeyOfInlineForm(ilfVariant));
					return false;
				}
			}

			return true;
		}


		#endregion

	}
}
