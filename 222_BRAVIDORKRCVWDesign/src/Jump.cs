/*
 * Jump statement: the label number handed to Label plus a test expression, processed through a
 * callback list of its own.
 */
using System.Collections;

namespace BRAVIDOR.KRC.VW.Design
{
	/// <summary>
	/// Summary description for Jump.
	/// </summary>
	public class Jump : Label
	{
		public readonly Expression JumpTest;
		/// <summary>
		/// Static and separate from Label's list, so callbacks registered through Jump are looked
		/// up only when a Jump node is processed.
		/// </summary>
		private static ArrayList MyCallbacks=new ArrayList(2);

		public Jump
			(
			int theLabelNumber,
			Expression theJumpTest,
			string theSourceString,
			int theLineNumber
			)
			: base
			(theLabelNumber,
			theSourceString,
			theLineNumber
			)
		{
			JumpTest=theJumpTest;
		}

		public static new void SetProcessStatementCallback
			(
			ProcessStatementDelegate callback, int callbackSet
			)
		{
			TreeNode.SetProcessStatementCallback
				(callback, callbackSet, MyCallbacks);
			return;
		}
		
		public override void ProcessStatement(int callbackSet)
		{
			ProcessStatement(callbackSet, MyCallbacks);
			return;
		}
	}
}
