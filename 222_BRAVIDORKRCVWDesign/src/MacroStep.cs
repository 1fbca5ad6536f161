using System.Collections;
using System.Collections.Specialized;

namespace BRAVIDOR.KRC.VW.Design
{
	/// <summary>
	/// MacroStep is a base class for all fold types (macro, skip, ...)
	/// </summary>
	public class MacroStep : TreeNode
	{
		/// <summary>
		/// The step number
		/// </summary>
		public readonly int StepNumber;
		/// <summary>
		/// The smallest allowed step number
		/// </summary>
		public const short MinStepNumber = 1;
		/// <summary>
		/// The largest allowed step number
		/// </summary>
		public const short MaxStepNumber = 32000;
		/// <summary>
		/// True if this instance of MacroStep is actually 
		/// a comment statement
		/// </summary>
		public readonly bool IsDefinition;
		/// <summary>
		/// The expression for the step definition
		/// </summary>
		public readonly Expression StepExpression;
		/// <summary>
		/// Comment text, valid only for comments
		/// </summary>
		public readonly string CommentText="";
		/// <summary>
		/// Shared by both kinds of step, definition and comment; callbacks must check IsDefinition
		/// to tell them apart.
		/// </summary>
		private static ArrayList MyCallbacks=new ArrayList(2);

		/// <summary>
		/// The class constructor for a step definition
		/// </summary>
		/// <param name="theStepNumber">The step number</param>
		/// <param name="theStepExpression">The expression for the step definition</param>
		/// <param name="theSourceString">A string containing the source line</param> 
		/// <param name="theLineNumber">A number identifying the source line</param> 
		public MacroStep
			(
			short theStepNumber,
			Expression theStepExpression,
			string theSourceString,
			int theLineNumber
			)
			: base
			(
			theSourceString,
			theLineNumber
			)
		{
			// Check step number
			if
				(
				(theStepNumber < MinStepNumber)
				|| (theStepNumber > MaxStepNumber)
				)
			{
				// The step number is a short, so at most 32767 can arrive; values above 32000 and
				// at or below zero are rejected here.
				StringCollection errorInfo=new StringCollection();
				errorInfo.Add("Step Number");
				errorInfo.Add(theStepNumber.ToString());
				errorInfo.Add(MinStepNumber.ToString());
				errorInfo.Add(MaxStepNumber.ToString());
				// Same error code and detail order as MacroTrigger: name, value, min, max.
				throw new VWProgramException
					(VWProgramError.InvalidXXIndex,errorInfo);
			}

			// Assign values
			StepNumber=theStepNumber;
			// Marks an expression step; CommentText keeps its initial empty string.
			IsDefinition=false;
			// StepExpression is stored as passed.
			StepExpression=theStepExpression;

			return;
		}

		/// <summary>
		/// The class constructor for a step comment
		/// </summary>
		/// <param name="theStepNumber">The step number</param>
		/// <param name="theComment">The macro comment</param>
		/// <param name="theSourceString">A string containing the source line</param> 
		/// <param name="theLineNumber">A number identifying the source line</param> 
		public MacroStep
			(
			short theStepNumber,
			string theComment,
			string theSourceString,
			int theLineNumber
			)
			: base
			(
			theSourceString,
			theLineNumber
			)
		{
			// Check step number
			if
				(
				(theStepNumber < MinStepNumber)
				|| (theStepNumber > MaxStepNumber)
				)
			{
				// Same range as the expression constructor, so both kinds share one numbering
				// range.
				StringCollection errorInfo=new StringCollection();
				errorInfo.Add("Step Number");
				errorInfo.Add(theStepNumber.ToString());
				errorInfo.Add(MinStepNumber.ToString());
				errorInfo.Add(MaxStepNumber.ToString());
				// The comment text is added as a fifth detail, after the range values, so
				// consumers reading the first four stay compatible.
				errorInfo.Add(theComment);
				throw new VWProgramException
					(VWProgramError.InvalidXXIndex,errorInfo);
			}

			// Assign values
			StepNumber=theStepNumber;
			// StepExpression stays null for comment steps.
			CommentText=theComment;
			// True here means comment step, despite the name; callbacks should read CommentText
			// only when this is true.
			IsDefinition=true;

			return;
		}

		/// <summary>
		/// Reset the ProcessStatement callback
		/// </summary>
		/// <param name="callback">The callback function to call</param>
		/// <param name="callbackSet">A number defining the set to 
		/// use for callbacks</param>
		public static new void SetProcessStatementCallback
			(
			ProcessStatementDelegate callback, int callbackSet
			)
		{
			// Hides the TreeNode registration; this is the only list MacroStep nodes use.
			TreeNode.SetProcessStatementCallback
				(callback, callbackSet, MyCallbacks);
			return;
		}

		/// <summary>
		/// Process this statement
		/// </summary>
		/// <param name="callbackSet">A nummer that identifies the 
		/// set of callback functions to use</param>
		public override void ProcessStatement(int callbackSet)
		{
			// Dispatches through the MacroStep list for the given set.
			ProcessStatement(callbackSet, MyCallbacks);
			return;
		}
	}
}
