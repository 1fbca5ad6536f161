/*
 * Label variant with no extra data, kept as its own type so that processing can call different
 * callbacks than for plain labels.
 */
using System.Collections;

namespace BRAVIDOR.KRC.VW.Design
{
	/// <summary>
	/// Summary description for SPSLabel.
	/// </summary>
	public class SPSLabel : Label
	{
		private static ArrayList MyCallbacks=new ArrayList(2);

		public SPSLabel
			(
			int theLabelNumber,
			string theSourceString,
			int theLineNumber
			)
			: base
			(theLabelNumber,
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
			// Passes this class's list, so a callback registered on Label alone is not used for an
			// SPSLabel.
			ProcessStatement(callbackSet, MyCallbacks);
			return;
		}
	}
}
