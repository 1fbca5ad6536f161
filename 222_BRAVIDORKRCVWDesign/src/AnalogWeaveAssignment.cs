using System;
using System.Collections;
using System.Collections.Specialized;

namespace BRAVIDOR.KRC.VW.Design
	{
	/// <summary>
	/// Defines a weave-dependent analog assignment to an analog output.
	/// </summary>
	public class AnalogWeaveAssignment : TreeNode
		{
		/************************************************
		 * Constructor
		 ************************************************/
		/// <summary>
		/// Initializes a new instance of <c>AnalogWeaveAssignment</c> class.
		/// </summary>
		/// <param name="theTargetIndex">The Target Analog Output Index.</param>
		/// <param name="theCondition">The Condition of the VWL statement.</param>
		/// <param name="theKSTValue">The KST Value Expression.</param>
		/// <param name="theWeaveValue">The Weave Value Expression.</param>
		/// <param name="theSourceString">The source string of the statement.</param>
		/// <param name="theLineNumber">The line number of the source string.</param>
		public AnalogWeaveAssignment (short theTargetIndex, Expression theCondition, Expression theKSTValue, Expression theWeaveValue, string theSourceString, int theLineNumber) : base (theSourceString, theLineNumber)
			{
			// The index is checked first, so an out-of-range output is reported ahead of any
			// expression errors. For 20 the parameters read "Analog Output number", "20", "1",
			// "16".
			if (theTargetIndex < MinIndex || theTargetIndex > MaxIndex)
				{
				StringCollection scErr = new StringCollection();
				scErr.Add("Analog Output number");
				scErr.Add(theTargetIndex.ToString());
				scErr.Add(MinIndex.ToString());
				scErr.Add(MaxIndex.ToString());
				throw new VWProgramException (VWProgramError.XXOutOfRange, scErr);
				}

			// Only the exact types BooleanExpression or BooleanOperandExpression pass. A null
			// condition throws NullReferenceException instead of a program error.
			if (! ((theCondition.GetType() == typeof (BooleanExpression)) || ((theCondition.GetType() == typeof (BooleanOperandExpression)))) )
				{
				throw new VWProgramException (VWProgramError.ExpressionNotBoolean);
				}

			// KST is checked before the weave value, so when both are wrong only "KST" is
			// reported.
			if (theKSTValue.GetType() != typeof (IntegerExpression))
				{
				StringCollection scErr = new StringCollection();
				scErr.Add("KST");
				throw new VWProgramException (VWProgramError.XXNotArithmetic, scErr);
				}

			if (theWeaveValue.GetType() != typeof (IntegerExpression))
				{
				StringCollection scErr = new StringCollection();
				scErr.Add("Weave Value");
				throw new VWProgramException (VWProgramError.XXNotArithmetic, scErr);
				}

			// The cast is lossless because the index has already been checked against 1..16.
			Target = new AnalogOutput ((ushort)theTargetIndex);
			Condition = theCondition;
			KSTValue = theKSTValue;
			WeaveValue = theWeaveValue;
			}
		#region Accessors

		/// <summary>
		/// Gets the target analog output.
		/// </summary>
		public readonly AnalogOutput Target;

		/// <summary>
		/// Gets the Condition of the vwl statement.
		/// </summary>
		public readonly Expression Condition;

		/// <summary>
		/// Gets the KST value expression.
		/// </summary>
		public readonly Expression KSTValue;

		/// <summary>
		/// Gets the weave value expression.
		/// </summary>
		public readonly Expression WeaveValue;

		#endregion
		/// <summary>
		/// The smallest value that can be used for an analog index.
		/// </summary>
		public const short MinIndex = 1;

		/// <summary>
		/// The largest value that can be used for an analog index.
		/// </summary>
		public const short MaxIndex = 16;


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
			// Each node class has its own callback list, so this affects only
			// AnalogWeaveAssignment nodes.
			TreeNode.SetProcessStatementCallback (callback, callbackSet, MyCallbacks);
			}

		/// <summary>
		/// Processes the statement through the callback of the given set.
		/// </summary>
		public override void ProcessStatement (int callbackSet)
			{
			// Uses the callback registered for this set in this class's static list.
			ProcessStatement (callbackSet, MyCallbacks);
			}

		// Arraylist to Hold Processing Callbacks.
		private static ArrayList MyCallbacks = new ArrayList (2);
		}
		
	}
