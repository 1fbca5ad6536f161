using System;
using System.Collections;

namespace BRAVIDOR.KRC.VW.Design
	{
	/// <summary>
	/// Defines a statement that sets the state of a flag from a position comparison.
	/// </summary>
	public class PositionFlag : TreeNode
		{
		/************************************************
		 * Constructor
		 ************************************************/

		/// <summary>
		/// Initializes a new instance of <c>PositionFlag</c> class.
		/// </summary>
		/// <param name="theTheFlag">The flag set by position.</param>
		/// <param name="theComparison">The Comparison Relation.</param>
		/// <param name="theSourceString">The source string of the statement.</param>
		/// <param name="theLineNumber">The line number of the source string.</param>
		public PositionFlag (Flag theTheFlag, RelationalExpression theComparison, string theSourceString, int theLineNumber) : 
			base (theSourceString, theLineNumber)
			{
			// Neither argument is checked; any relational expression, including null, is stored as
			// given.
			TheFlag = theTheFlag;
			Comparison = theComparison;
			}
		#region Accessors

		/// <summary>
		/// Gets the flag whose state will be set by the positon flag.
		/// </summary>
		public readonly Flag TheFlag;

		/// <summary>
		/// Gets the comparison of position to assign flag state.
		/// </summary>
		public readonly RelationalExpression Comparison;

		#endregion


		/************************************************
		 * Static Evaluation Callback Methods
		 ************************************************/
		/// <summary>
		/// Sets the Process Statement Callback for a Virtual Methodologies Callback Set.
		/// </summary>
		/// <param name="callback">The callback to Process Statements.</param>
		/// <param name="callbackSet">The Virtual Methodologies Processing Set for the callback.</param>
		public static void SetProcessStatementCallback (ProcessStatementDelegate callback, int callbackSet)
			{
			// Registration affects only PositionFlag nodes in the given set.
			TreeNode.SetProcessStatementCallback (callback, callbackSet, MyCallbacks);
			}

		/// <summary>
		/// Processes the statement through the callback of the given set.
		/// </summary>
		public override void ProcessStatement (int callbackSet)
			{
			// The callback receives the node and decides how the comparison sets the flag.
			ProcessStatement (callbackSet, MyCallbacks);
			}

		// Arraylist to Hold Processing Callbacks.
		private static ArrayList MyCallbacks = new ArrayList (2);
		}
		
	}
