/*
 * Jump variant that adds no data of its own; as a separate type, its statements can be given
 * callbacks apart from those of plain jumps.
 */
using System.Collections;

namespace BRAVIDOR.KRC.VW.Design
{
	/// <summary>
	/// Summary description for SPSJump.
	/// </summary>
	public class SPSJump : Jump
	{
		/// <summary>
		/// Own static list: a callback registered on Jump does not reach SPSJump nodes, because
		/// ProcessStatement here reads only this list.
		/// </summary>
		private static ArrayList MyCallbacks=new ArrayList(2);

		public SPSJump
			(
			int theLabelNumber,
			Expression theJumpTest,
			string theSourceString,
			int theLineNumber
			)
			: base
			(theLabelNumber,
			theJumpTest,
			theSourceString,
			theLineNumber
			)
		{}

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
