using System.Collections;
using System.Collections.Specialized;

namespace BRAVIDOR.KRC.VW.Design
{
	/// <summary>
	/// Summary description for MacroTrigger.
	/// </summary>
	public class MacroTrigger : TreeNode
	{
		/// <summary>
		/// The trigger number
		/// </summary>
		public readonly int TriggerNumber;
		/// <summary>
		/// The smallest allowed step number
		/// </summary>
		public const short MinTriggerNumber = 1;
		/// <summary>
		/// The largest allowed step number
		/// </summary>
		public const short MaxTriggerNumber = 8;
		/// <summary>
		/// The expression for the trigger definition
		/// </summary>
		public readonly Expression TriggerExpression;
		/// <summary>
		/// Static and shared by every MacroTrigger, indexed by callback set number.
		/// </summary>
		private static ArrayList MyCallbacks=new ArrayList(2);

		/// <summary>
		/// The class constructor
		/// </summary>
		/// <param name="theTriggerNumber">The trigger number</param>
		/// <param name="theTriggerExpression">The expression for the trigger definition</param>
		/// <param name="theSourceString">A string containing the source line</param> 
		/// <param name="theLineNumber">A number identifying the source line</param> 
		public MacroTrigger
			(
			short theTriggerNumber,
			Expression theTriggerExpression,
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
				(theTriggerNumber < MinTriggerNumber)
				|| (theTriggerNumber > MaxTriggerNumber)
				)
			{
				// The error details follow a fixed order: field name, rejected value, minimum,
				// maximum.
				StringCollection errorInfo=new StringCollection();
				errorInfo.Add("Trigger Number");
				errorInfo.Add(theTriggerNumber.ToString());
				errorInfo.Add(MinTriggerNumber.ToString());
				errorInfo.Add(MaxTriggerNumber.ToString());
				// The check runs before any field is assigned, so a trigger outside 1 to 8 never
				// yields a partly built node.
				throw new VWProgramException
					(VWProgramError.InvalidXXIndex,errorInfo);
			}

			// Assign values
			TriggerNumber=theTriggerNumber;
			// The expression is stored as passed.
			TriggerExpression=theTriggerExpression;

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
			// Hides the TreeNode registration so trigger callbacks stay in this class's list.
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
			// Dispatches through the MacroTrigger list for the given set.
			ProcessStatement(callbackSet, MyCallbacks);
			return;
		}
	}
}
